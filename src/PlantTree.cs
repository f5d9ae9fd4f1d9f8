/*
 * Displays the planting tree for the saved growth state. One object per state in treeStateObj is
 * active, the planting button and tips switch between the empty and growing stages, and the shield
 * overlay follows ShieldActiveState. The water drop slots move to positions set for that stage.
 * Start draws the saved state and drops, then subscribes to EventCenter so that state changes and
 * water drop refreshes redraw it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 种植场景的树
/// </summary>
public class PlantTree : MonoBehaviour
{

    private TreeState treeState;
    public List<GameObject> treeStateObj;

    public ParticleSystem changeEffect;//树变化的时候播放的粒子
    /// <summary>
    /// The last state shown; a change from it triggers the effect and sound in PlantIconSwitch.
    /// </summary>
    private TreeState lastState;

    public List<GameObject> waterCreateList;//水滴的位置

    public GameObject redAppleAni;
    public GameObject goldAppleAni;

    public GameObject redAppleHavestAni;
    public GameObject goldAppleHavestAni;

    private List<Vector3> waterListPosition;

    public GameObject plantGo;
    public GameObject plantTips;
    void Start()
    {
        Init();

        // Seven groups of four slot positions, in state order from PlantEmpty to PlantHavest. The
        // switch below adds 4 × stage, so PlantUpgrowth slot 2 reads entry 10, (-70,220,0). The
        // empty and sprout groups hold the same points, as do the last three groups.
        waterListPosition = new List<Vector3>() {
            new Vector3(200,-100,0),
            new Vector3(70,0,0),
            new Vector3(-70,0,0),
            new Vector3(-200,-100,0),
            new Vector3(200,-100,0),
            new Vector3(70,0,0),
            new Vector3(-70,0,0),
            new Vector3(-200,-100,0),
            new Vector3(200,140,0),
            new Vector3(70,220,0),
            new Vector3(-70,220,0),
            new Vector3(-200,140,0),
            new Vector3(200,400,0),
            new Vector3(70,450,0),
            new Vector3(-70,500,0),
            new Vector3(-200,450,0),
            new Vector3(240,440,0),
            new Vector3(90,500,0),
            new Vector3(-70,520,0),
            new Vector3(-230,470,0),
            new Vector3(240,440,0),
            new Vector3(90,500,0),
            new Vector3(-70,520,0),
            new Vector3(-230,470,0),
            new Vector3(240,440,0),
            new Vector3(90,500,0),
            new Vector3(-70,520,0),
            new Vector3(-230,470,0),
        };
        

        // Must run after the table is built, since PlantIconSwitch reads it. Init already set
        // lastState equal to the saved state, so this first draw plays no effect.
        PlantIconSwitch(treeState);

        WaterCreateRandom(SingletonBase<DataManager>.Instance.PlayerData.GetWaterDropData.Count);

        // The handlers receive the event payloads: the new TreeState, and the water drop count
        // that WaterCreateRandom uses as the number of slots to check.
        SingletonBase<EventCenter>.Instance.AddListener<TreeState>("Event_TreeSwitchState", PlantIconSwitch);


        SingletonBase<EventCenter>.Instance.AddListener<int>("Event_RefreshWaterDrop", WaterCreateRandom);
    }
    /// <summary>
    /// 初始化状态，根据存储的状态，设置当前该场景的状态
    /// </summary>
    private void Init()
    {
        treeState = SingletonBase<DataManager>.Instance.PlayerData.CurrentTreeState;
        lastState = SingletonBase<DataManager>.Instance.PlayerData.CurrentTreeState;
    }

    /// <summary>
    /// 根据不同的状态，展示不同的建筑
    /// </summary>
    /// <param name="treeState"></param>
    private void PlantIconSwitch(TreeState treeState)
    {
        if (treeState != lastState)
        {
            changeEffect.Play();
            lastState = treeState;
            Utils.PlayAudio(this, AudioEnum.可收获状态切换音效);
        }
        // ObjSetActive indexes treeStateObj by the enum's integer value, while the cases below use
        // fixed indices 0 to 6; both pick the same object only if the enum runs in that order from
        // 0.
        ObjSetActive((int)treeState);
        switch (treeState)
        {
            case TreeState.PlantEmpty:
                // plantGo is shown only in PlantEmpty; every other state shows plantTips instead.
                plantGo.SetActive(true);
                plantTips.SetActive(false);
                // The "Protected" child of each state object is shown while the shield is active.
                treeStateObj[0].transform.Find("Protected").gameObject.SetActive(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState);
                // With the offset i + 4 × stage, the table covers at most four slots per state:
                // for PlantHavest, i + 24 must stay below 28. waterCreateList needs
                // WaterDropSlotCount entries.
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i];
                }
                break;
            case TreeState.PlantSprout:
                plantGo.SetActive(false);
                plantTips.SetActive(true);
                treeStateObj[1].transform.Find("Protected").gameObject.SetActive(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 4];
                }
                break;
            case TreeState.PlantUpgrowth:
                plantGo.SetActive(false);
                plantTips.SetActive(true);
                treeStateObj[2].transform.Find("Protected").gameObject.SetActive(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 8];
                }
                break;
            case TreeState.PlantBranchGrowth:
                plantGo.SetActive(false);
                plantTips.SetActive(true);
                treeStateObj[3].transform.Find("Protected").gameObject.SetActive(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 12];
                }
                break;
            case TreeState.PlantLeafGrowth:
                plantGo.SetActive(false);
                plantTips.SetActive(true);
                treeStateObj[4].transform.Find("Protected").gameObject.SetActive(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 16];
                }
                break;
            case TreeState.PlantFruit:
                plantGo.SetActive(false);
                plantTips.SetActive(true);
                treeStateObj[5].transform.Find("Protected").gameObject.SetActive(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 20];
                }
                // Seed 1 shows the red apple and seed 2 the gold apple; any other seed id leaves
                // both as they were. PlantHavest applies the same rule to the harvest animations.
                if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 1)
                {
                    redAppleAni.SetActive(true);
                    goldAppleAni.SetActive(false);
                }
                else if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 2)
                {
                    redAppleAni.SetActive(false);
                    goldAppleAni.SetActive(true);
                }
                break;
            case TreeState.PlantHavest:
                plantGo.SetActive(false);
                plantTips.SetActive(true);
                treeStateObj[6].transform.Find("Protected").gameObject.SetActive(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 24];
                }
                if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 1)
                {
                    redAppleHavestAni.SetActive(true);
                    goldAppleHavestAni.SetActive(false);
                }
                else if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 2)
                {
                    redAppleHavestAni.SetActive(false);
                    goldAppleHavestAni.SetActive(true);
                }
                break;
        }

    }

    /// <summary>
    /// Hides every state object, then shows the one at id; an id outside the list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void ObjSetActive(int id)
    {
        for (int i = 0; i < treeStateObj.Count; i++)
        {
            treeStateObj[i].SetActive(false);
        }
        treeStateObj[id].SetActive(true);
    }

    /// <summary>
    /// Places nothing at random. For each stored amount by index, a nonzero value activates that
    /// slot, writes the amount with "g" into its first text child and writes a label into its
    /// second. For example, data [0, 15] leaves slot 0 untouched and shows "15g" on slot 1. Zero
    /// amounts do not hide a slot that is already shown.
    /// </summary>
    private void WaterCreateRandom(int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (SingletonBase<DataManager>.Instance.PlayerData.GetWaterDropData[i] != 0)
            {
                waterCreateList[i].gameObject.SetActive(true);
                waterCreateList[i].gameObject.transform.GetChild(0).GetComponent<Text>().text = SingletonBase<DataManager>.Instance.PlayerData.GetWaterDropData[i] + "g";
                waterCreateList[i].gameObject.transform.GetChild(1).GetComponent<Text>().text = "可收取";
            }
        }
    }
}
