/*
 * Shows another player's farm, drawn from AI data, and lets the local player steal water drops
 * from it. OnOpen picks a random entry from DataManager's AIDataList (RefreshData picks one by id)
 * and then runs Init, which draws the tree stage, shield, drops, billboard, avatar and the local
 * player's remaining steal count. Each drop button's click handler, registered in AddListener,
 * spends one steal count and either breaks the target's shield or moves part of the drop into the
 * player's WaterCoin. OpenAni and CloseAni slide this panel over the main game panel and back,
 * keeping GoHomeBtn disabled until the slide-in finishes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StealAIPanel : UIPanelBase
{
    /// <summary>
    /// Looked up in OpenAni while still null and reused by CloseAni; the dynamic panel stays null
    /// if UIManager has no DynamicPanel at that point.
    /// </summary>
    private RectTransform m_MainGamePanel;
    private RectTransform m_DynamicPanel;

    /// <summary>
    /// The target player whose farm is shown; set by OnOpen or RefreshData before Init reads it,
    /// and changed in place when drops are stolen or the shield is broken.
    /// </summary>
    AIData m_AIData;

    /// <summary>
    /// Stage captured in Init; the shield branch of the click handler passes this copy to
    /// EffectPlay.
    /// </summary>
    TreeState treeState;

    /// <summary>
    /// One object per growth stage; ObjSetActive shows only the one at the stage's index, and each
    /// has a child named Protected that shows the shield.
    /// </summary>
    public List<GameObject> treeStateObj;

    /// <summary>
    /// 可被别人偷取的水滴
    /// </summary>
    public List<GameObject> waterCreateList;
    /// <summary>
    /// Click targets per drop slot, indexed like waterCreateList; the click handler rewrites their
    /// first child (grams) and second child (status) texts.
    /// </summary>
    public List<Button> waterButtonList;

    public Text billboardTxt;

    public Image m_UserHead;
    public Text m_UserName;
    public Button GoHomeBtn;

    public Text remainStealCount;
    /// <summary>
    /// Fraction of a drop taken per steal, from MixedTypeConfig's UserSneak read as a percent, so
    /// 50 gives 0.5.
    /// </summary>
    float stealRate;
    /// <summary>
    /// Drop positions for seven stages in groups of four; PlantIconSwitch picks the group for the
    /// current stage by adding a multiple of four to the slot index.
    /// </summary>
    List<Vector3> waterListPosition = new List<Vector3>()
    {
        //生长阶段
        new Vector3(200f,-100f,0f),//地块
        new Vector3(70,0,0),
        new Vector3(-70,0,0),
        new Vector3(-200,-100,0),

        //生长阶段2
        new Vector3(200f,-100f,0f),//地块
        new Vector3(70,0,0),
        new Vector3(-70,0,0),
        new Vector3(-200,-100,0),

        //嫩芽生长阶段
        new Vector3(200f,140f,0f),//地块
        new Vector3(70,220,0),
        new Vector3(-70,220,0),
        new Vector3(-200,140,0),

        //幼树
        new Vector3(200f,400f,0f),//地块
        new Vector3(70,450,0),
        new Vector3(-70,500,0),
        new Vector3(-200,450,0),

        //初树
        new Vector3(240f,440f,0f),//地块
        new Vector3(90,500,0),
        new Vector3(-70,520,0),
        new Vector3(-230,470,0),

        //茂盛
        new Vector3(240f,440f,0f),//地块
        new Vector3(90,500,0),
        new Vector3(-70,520,0),
        new Vector3(-230,470,0),

        //结果
        new Vector3(240f,440f,0f),//地块
        new Vector3(90,500,0),
        new Vector3(-70,520,0),
        new Vector3(-230,470,0),
    };

    public GameObject redAppleAni;
    public GameObject goldAppleAni;
    public GameObject redAppleHavestAni;
    public GameObject goldAppleHavestAni;

    /// <summary>
    /// Shield-break effects indexed by stage in the same order as treeStateObj; EffectPlay plays
    /// one of them.
    /// </summary>
    public List<ParticleSystem> protectEffectList;

    /// <summary>
    /// 打开时已经随机AIUser了
    /// </summary>
    public override void Init()
    {
        // Needs m_AIData to be set first, which is why OnOpen and RefreshData assign it before
        // calling Init.
        treeState = m_AIData.CurrentTreeState;
        PlantIconSwitch(treeState);

        // Only the first count slots can be shown; the rest stay hidden by WaterCreateRandom's
        // first loop.
        WaterCreateRandom(m_AIData.GetWaterDropData.Count);
        billboardTxt.text = m_AIData.GetInteractionData.BoardContent;

        m_UserHead.sprite = SingletonBase<ResourcesManager>.Instance.LoadAsset<Sprite>("UIIcon/HeadIcon/" + m_AIData.AIUserConfig.ResPicture);
        m_UserName.text = m_AIData.PlayerName;

        // Shows the local player's steal count, not the target's, as rich text with colour tags.
        remainStealCount.text = string.Format("<color=#FFFACD>剩余偷取次数:\u00A0</color><color=#F23C44>{0}</color>", SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.StealCount);
        stealRate = SingletonBase<DataManager>.Instance.GetConfig<MixedTypeConfig>(0).UserSneak / 100f;
    }
    /// <summary>
    /// 显示该玩家的水滴
    /// 水滴量不为0的显示出来，并标记是否已被偷取
    /// </summary>
    /// <param name="count">水滴数量</param>
    void WaterCreateRandom(int count)
    {
        // Every slot is hidden first so slots from a previously shown player don't linger when the
        // new one has fewer or empty drops.
        for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
            waterCreateList[i].gameObject.SetActive(false);
        for (int i = 0; i < count; i++)
        {
            // Zero-gram drops stay hidden; the others show their grams and whether they have been
            // stolen.
            if (m_AIData.GetWaterDropData[i] != 0)
            {
                waterCreateList[i].gameObject.SetActive(true);
                waterCreateList[i].gameObject.transform.GetChild(0).GetComponent<Text>().text = m_AIData.GetWaterDropData[i] + "g";
                if (!m_AIData.IsWaterBeSteal(i))
                    waterCreateList[i].gameObject.transform.GetChild(1).GetComponent<Text>().text = "可偷取";
                else
                    waterCreateList[i].gameObject.transform.GetChild(1).GetComponent<Text>().text = "已偷取";
            }
        }
    }
    /// <summary>
    /// Plays the shield-break effect for the given stage; a value outside the seven cases plays
    /// nothing.
    /// </summary>
    void EffectPlay(TreeState treeState)
    {
        switch (treeState)
        {
            case TreeState.PlantEmpty: protectEffectList[0].Play(); break;
            case TreeState.PlantSprout: protectEffectList[1].Play(); break;
            case TreeState.PlantUpgrowth: protectEffectList[2].Play(); break;
            case TreeState.PlantBranchGrowth: protectEffectList[3].Play(); break;
            case TreeState.PlantLeafGrowth: protectEffectList[4].Play(); break;
            case TreeState.PlantFruit: protectEffectList[5].Play(); break;
            case TreeState.PlantHavest: protectEffectList[6].Play(); break;
        }
    }
    /// <summary>
    /// 种子资源图切换
    /// </summary>
    /// <param name="treeState"></param>
    void PlantIconSwitch(TreeState treeState)
    {
        // Hides all stage objects and shows the one at the enum's integer value; the switch below
        // then places drops and the shield for the same stage.
        ObjSetActive((int)treeState);
        switch (treeState)
        {
            case TreeState.PlantEmpty:
                // Shield visibility follows the target's ShieldActiveState, so calling this again
                // after the shield is cleared hides it.
                treeStateObj[0].transform.Find("Protected").gameObject.SetActive(m_AIData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i];
                }
                break;
            case TreeState.PlantSprout:
                treeStateObj[1].transform.Find("Protected").gameObject.SetActive(m_AIData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 4];
                }
                break;
            case TreeState.PlantUpgrowth:
                treeStateObj[2].transform.Find("Protected").gameObject.SetActive(m_AIData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 8];
                }
                break;
            case TreeState.PlantBranchGrowth:
                treeStateObj[3].transform.Find("Protected").gameObject.SetActive(m_AIData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 12];
                }
                break;
            case TreeState.PlantLeafGrowth:
                treeStateObj[4].transform.Find("Protected").gameObject.SetActive(m_AIData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 16];
                }
                break;
            case TreeState.PlantFruit:
                treeStateObj[5].transform.Find("Protected").gameObject.SetActive(m_AIData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 20];
                }
                // Seed 1 shows the red apple animation and seed 2 the gold one; any other seed id
                // leaves both as they were.
                if (m_AIData.CurrentSeedID == 1)
                {
                    redAppleAni.SetActive(true);
                    goldAppleAni.SetActive(false);
                }
                else if (m_AIData.CurrentSeedID == 2)
                {
                    redAppleAni.SetActive(false);
                    goldAppleAni.SetActive(true);
                }
                break;
            case TreeState.PlantHavest:
                treeStateObj[6].transform.Find("Protected").gameObject.SetActive(m_AIData.GetInteractionData.ShieldActiveState);
                for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
                {
                    waterCreateList[i].transform.localPosition = waterListPosition[i + 24];
                }
                if (m_AIData.CurrentSeedID == 1)
                {
                    redAppleHavestAni.SetActive(true);
                    goldAppleHavestAni.SetActive(false);
                }
                else if (m_AIData.CurrentSeedID == 2)
                {
                    redAppleHavestAni.SetActive(false);
                    goldAppleHavestAni.SetActive(true);
                }
                break;
        }

    }
    /// <summary>
    /// An id outside treeStateObj's range throws ArgumentOutOfRangeException after every stage
    /// object has already been hidden.
    /// </summary>
    private void ObjSetActive(int id)
    {
        for (int i = 0; i < treeStateObj.Count; i++)
        {
            treeStateObj[i].SetActive(false);
        }
        treeStateObj[id].SetActive(true);
    }
    public override void AddListener()
    {
        base.AddListener();
        for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
        {
            // Copy of the loop index so each closure keeps its own slot; capturing i would leave
            // every handler on the loop's final value.
            int j = i;
            // Declared per iteration, so each button's handler has its own variable; it only holds
            // the grams of that slot's latest steal.
            int stealCount = 0;
            waterButtonList[j].onClick.AddListener(() =>
            {
                SingletonBase<AudioManager>.Instance.PlayMusic(AudioEnum.ui点击音效);
                //偷取次数足够
                if (SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.StealCount > 0)
                {
                    //被防护罩阻挡
                    if (m_AIData.GetInteractionData.ShieldActiveState)
                    {
                        Utils.Delay(this, 0.5f, delegate
                        {
                            UIManager.UITip.PopTip("被该玩家防护罩阻挡！偷取水滴失败！");
                        });
                        // A shielded target costs one steal count and loses its shield without
                        // giving water; PlantIconSwitch then hides the Protected object and
                        // EffectPlay shows the break.
                        m_AIData.GetInteractionData.ShieldActiveState = false;
                        PlantIconSwitch(m_AIData.CurrentTreeState);
                        EffectPlay(treeState);
                        SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ReduceStealCount();
                        // The steal count changed, so the steal red dot is refreshed along with
                        // the label below.
                        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.StealWatering);
                        remainStealCount.text = string.Format("<color=#FFFACD>剩余偷取次数:</color><color=#F23C44>{0}</color>", SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.StealCount);
                        return;
                    }
                    //能偷取
                    else if (!m_AIData.IsWaterBeSteal(j))
                    {
                        // The thief's share is the drop minus the truncated remainder, so rounding
                        // favours the thief: with a 15 g drop and stealRate 0.5, the remainder is
                        // (int)7.5 = 7 and the thief gets 8.
                        stealCount = m_AIData.GetWaterDropData[j] - (int)((1 - stealRate) * m_AIData.GetWaterDropData[j]);

                        // The stolen grams are written into the loaded prefab's first child before
                        // it is handed to CreateObjectToMove, with GoHomeBtn and the clicked
                        // button as the other transforms.
                        Transform waterPrefab = Resources.Load<GameObject>("Prefabs/UIPrefabs/Water").transform;
                        waterPrefab.GetChild(0).GetComponent<Text>().text = stealCount + "g";
                        StartCoroutine(TSingleton<TipControl>.Instance.CreateObjectToMove(waterPrefab.gameObject, transform, 1, GoHomeBtn.transform, waterButtonList[j].transform));

                        // Same truncated remainder as above, so the new drop plus the stolen grams
                        // equals the old drop.
                        m_AIData.GetWaterDropData[j] = (int)((1 - stealRate) * m_AIData.GetWaterDropData[j]);
                        SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ReduceStealCount();


                        waterButtonList[j].transform.GetChild(0).GetComponent<Text>().text = m_AIData.GetWaterDropData[j] + "g";
                        waterButtonList[j].transform.GetChild(1).GetComponent<Text>().text = "已偷取";
                        // Stolen grams go to the local player's WaterCoin; ViewUpdate.AllUpdate
                        // then refreshes the main panel's counters and red dots.
                        SingletonBase<DataManager>.Instance.PlayerData.AddWaterCoin(stealCount);

                        remainStealCount.text = string.Format("<color=#FFFACD>剩余偷取次数:\u00A0</color><color=#F23C44>{0}</color>", SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.StealCount);
                        ViewUpdate.AllUpdate();
                    }

                    else
                    {
                        // Already stolen: no steal count is spent and the drop is left unchanged.
                        waterButtonList[j].transform.GetChild(1).GetComponent<Text>().text = "已偷取";
                        UIManager.UITip.PopTip("今天拿的太多了！明天再来吧！");
                    }



                }
                else
                {
                    // Checked before the shield, so with no steal count left neither the shield
                    // nor the drop changes.
                    UIManager.UITip.PopTip("剩余偷取次数不足！看广告或领取礼包可增加次数！");
                }
            });
        }

    }
    /// <summary>
    /// Duration in seconds of every slide in OpenAni and CloseAni.
    /// </summary>
    float m_DurationTime = 0.3f;
    public override void OnOpen()
    {
        // Random.Range with ints excludes the upper bound, so any index of AIDataList can come up.
        m_AIData = SingletonBase<DataManager>.Instance.AIDataList[Random.Range(0, SingletonBase<DataManager>.Instance.AIDataList.Count)];
        // Kept off until the slide-in tween completes in OpenAni.
        GoHomeBtn.interactable = false;
        Init();
        base.OnOpen();
    }
    /// <summary>
    /// Switches to the AI with this key in AIDataDic and redraws without calling base.OnOpen or the
    /// open animation.
    /// </summary>
    public void RefreshData(int id)
    {
        m_AIData = SingletonBase<DataManager>.Instance.AIDataDic[id];
        GoHomeBtn.interactable = false;
        Init();
    }
    public override void OpenAni()
    {
        if (m_MainGamePanel == null)
            m_MainGamePanel = SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().transform as RectTransform;

        if (m_DynamicPanel == null && SingletonBase<UIManager>.Instance.HasPanel<DynamicPanel>())
            m_DynamicPanel = SingletonBase<UIManager>.Instance.GetScript<DynamicPanel>().transform as RectTransform;

        // The main panel moves 1080 units left while this panel enters from 1080 to 0, so the two
        // slide together.
        m_MainGamePanel.DOAnchorPosX(-1080, m_DurationTime);
        if (m_DynamicPanel != null)
            m_DynamicPanel.DOAnchorPosX(-1080, m_DurationTime);

        m_TweenRect.anchoredPosition = new Vector2(1080, 0);
        Tween tween = m_TweenRect.DOAnchorPosX(0, m_DurationTime);
        tween.onComplete = delegate ()
        {
            GoHomeBtn.interactable = true;
        };
    }

    public override void CloseAni()
    {
        // Reverse of OpenAni: this panel leaves to the right while the dynamic and main panels
        // return to 0.
        m_TweenRect.DOAnchorPosX(1080, m_DurationTime);
        if (m_DynamicPanel != null)
            m_DynamicPanel.DOAnchorPosX(0, m_DurationTime);

        // Closing work waits on the main panel's tween: its steal button is re-enabled,
        // tryFullVideo is called, and only then is this object deactivated.
        Tween tween = m_MainGamePanel.DOAnchorPosX(0, m_DurationTime);
        tween.onComplete = delegate ()
        {
            SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().m_StealWaterButton.interactable = true;

            TSingleton<GartaLioCallback>.Instance.tryFullVideo(103);
            gameObject.SetActive(false);
        };

    }
}
