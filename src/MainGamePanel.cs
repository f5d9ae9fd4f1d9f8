/*
 * Drives the main farm screen: AddListener wires each button to a panel opened through UIManager
 * or to an action on the PlayerData held by DataManager, and most actions end with
 * ViewUpdate.AllUpdate to redraw. Watering, harvesting and water-drop collection also start fly or
 * particle effects, with Utils.Delay putting off the data change or refresh by a fixed time. Start
 * runs Init and a coroutine that polls every half second to show or hide the treasure button. The
 * isClick flag is kept between calls to guard watering against repeated clicks.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class MainGamePanel : UIPanelBase
{
    //音效开关
    public Toggle m_AudioSwitch;
    //公告按钮
    public Button m_NoticeButton;
    //种子商店按钮
    public Button m_SeedShopButton;
    //偷水按钮
    public Button m_StealWaterButton;
    //树祭坛按钮
    public Button m_TreeAltarButton;
    //种植按钮
    public Button m_PlantButton;
    //果商店按钮
    public Button m_FruitShopButton;
    //浇水按钮
    public Button m_WateringButton;
    /// <summary>
    /// DragonBones armature shown and played once for each accepted watering.
    /// </summary>
    public UnityArmatureComponent wateringAni;
    //大转盘按钮
    public Button m_BigTurnTableButton;
    //防护按钮
    public Button m_ProtectButton;
    //每日礼包按钮
    public Button m_EveryDayGiftButton;
    //神秘宝箱按钮
    public Button m_MySteriousBoxButton;
    //收获按钮
    public Button m_HavestButton;

    public Button m_UpgrowthButton;
    public UnityArmatureComponent m_UpgrowthAni;
    public Button m_BranchGrowthButton;
    public UnityArmatureComponent m_BranchGrowthAni;
    

    public Button m_leafGrowthButton;
    public UnityArmatureComponent m_leafGrowthAni;

    public Button m_fruitButton;
    public UnityArmatureComponent m_fruitAni;
    public UnityArmatureComponent m_GoldfruitAni;

    //浇水按钮列表（1，50，150，500）
    public List<Button> m_WaterBttonList;
    //浇水粒子特效
    public ParticleSystem waterEffect;
    public override void Start()
    {
        base.Start();
        Init();
        // The coroutine loops without end, so it stops only when Unity stops this component's
        // coroutines, such as when the object is disabled or destroyed.
        StartCoroutine(TreasureEvent());
    }

    public override void AddListener()
    {
        base.AddListener();
        m_TipsButton.onClick.AddListener(() => { SingletonBase<UIManager>.Instance.OpenPanel<TipPanel>(4); });
        //种植
        m_PlantButton.onClick.AddListener(() =>
        {
            // Seed ID 0 means nothing is planted; only then does this button open the seed shop,
            // otherwise the click does nothing.
            if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 0)
            {
                SingletonBase<UIManager>.Instance.OpenPanel<SeedShopPanel>(1);
            }
        });
        m_WithDrawButton.onClick.AddListener(()=>
        {
           SingletonBase<UIManager>.Instance.OpenPanel<WithDrawPanel>(1);
        });
        m_TreasureButton.onClick.AddListener(()=>{
            SingletonBase<AudioManager>.Instance.PlayMusic(AudioEnum.ui点击音效);
            // The golden apple total is reported both before and after the local page is started.
            TSingleton<GartaLioCallback>.Instance.reportLevel(SingletonBase<DataManager>.Instance.PlayerData.m_AllGoldenApple);
            TSingleton<GartaLioCallback>.Instance.startLocalPage("com.xstone.android.sdk.DailyBonusActivity");
            TSingleton<GartaLioCallback>.Instance.reportLevel(SingletonBase<DataManager>.Instance.PlayerData.m_AllGoldenApple);
            Debug.LogError("??????????????????????????");

        });
        //是否关闭音效
        m_AudioSwitch.onValueChanged.AddListener((bool isOn) =>
        {
            //关闭
            if (isOn)
            {
                // The toggle works as a mute switch: on sets the volume to 0, and off sets it to
                // 1.
                SingletonBase<AudioManager>.Instance.SetVolume(0);
            }
            else
            {
                SingletonBase<AudioManager>.Instance.SetVolume(1);
            }
        });
        //动态面板
        m_NoticeButton.onClick.AddListener(() => { SingletonBase<UIManager>.Instance.OpenPanel<DynamicPanel>(2); });
        //种子商店按钮
        m_SeedShopButton.onClick.AddListener(() =>
        {
            SingletonBase<UIManager>.Instance.OpenPanel<SeedShopPanel>(1);
        });

        //偷水按钮
        m_StealWaterButton.onClick.AddListener(() =>
        {
            // Disabling the button before the steal panel opens blocks a second click from this
            // listener.
            m_StealWaterButton.interactable = false;
            SingletonBase<UIManager>.Instance.OpenPanel<StealAIPanel>(2);
        });
        //树祭坛
        m_TreeAltarButton.onClick.AddListener(() =>
        {
            if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID==0)
            {
                SingletonBase<UIManager>.Instance.OpenPanel<SeedShopPanel>(1);
            }
        });
        //果商店
        m_FruitShopButton.onClick.AddListener(() =>
        {
            SingletonBase<UIManager>.Instance.OpenPanel<FruitShopPanel>(1);
        });
        //浇水
        m_WateringButton.onClick.AddListener(WateringFunc);
        //打开大转盘
        m_BigTurnTableButton.onClick.AddListener(() =>
        {
            SingletonBase<UIManager>.Instance.OpenPanel<BigTurnTablePanel>(1);
        });
        //防护按钮
        m_ProtectButton.onClick.AddListener(() =>
        {
            SingletonBase<UIManager>.Instance.OpenPanel<ProtectPanel>(1);
        });
        //打开每日礼包界面
        m_EveryDayGiftButton.onClick.AddListener(() =>
        {
            // Opens the daily gift only while DailyGiftCount is above zero; at zero a tip asks the
            // player to come back tomorrow.
            if (SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.DailyGiftCount > 0)
            {
                SingletonBase<UIManager>.Instance.OpenPanel<EveryDayGiftPanel>(1);
            }
            else
            {
                UIManager.UITip.PopTip("请明天再来领取！");
            }
        });
        //打开我的神秘宝箱界面
        m_MySteriousBoxButton.onClick.AddListener(() =>
        {
            // The mystery box opens only once WateringCount has reached
            // PlayerData.BoxWateringCount; below that the click does nothing.
            if (SingletonBase<DataManager>.Instance.PlayerData.WateringCount >= PlayerData.BoxWateringCount)
            {
                SingletonBase<UIManager>.Instance.OpenPanel<MysteriousBoxPanel>(1);
            }
        });
        //收获按钮
        m_HavestButton.onClick.AddListener(HavestFunc);
        //升级事件
        m_UpgrowthButton.onClick.AddListener(UpGrowthClick);
        m_BranchGrowthButton.onClick.AddListener(BranchGrowthClick);
        m_leafGrowthButton.onClick.AddListener(LeafGrowthClick);
        m_fruitButton.onClick.AddListener(FruitClick);
        //浇水按钮加监听
        for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
        {
            // Copying i into index gives each lambda its own slot number; capturing the shared
            // loop variable would leave every button reading its final value.
            int index = i;
            // One listener is added per water-drop slot, so m_WaterBttonList needs at least
            // WaterDropSlotCount buttons.
            m_WaterBttonList[index].onClick.AddListener(() =>
            {
                SingletonBase<AudioManager>.Instance.PlayMusic(AudioEnum.ui点击音效);
                GameObject obj = Resources.Load<GameObject>("Prefabs/UIPrefabs/Water");
                // The label shows the slot's drop amount followed by "g"; for example, 50 gives
                // "50g".
                obj.transform.GetChild(0).GetComponent<Text>().text =
                SingletonBase<DataManager>.Instance.PlayerData.GetWaterDropData[index] + "g";
                // The button hides at once, and the flying item starts from its position and heads
                // for the watering button.
                m_WaterBttonList[index].gameObject.SetActive(false);
                //飞行特效
                StartCoroutine(
                TSingleton<TipControl>.Instance.CreateObjectToMove(obj, transform, 1,
                    m_WateringButton.transform, m_WaterBttonList[index].transform));
                // The drop is collected right away, but the screen refresh waits one second.
                SingletonBase<DataManager>.Instance.PlayerData.GetWaterDrop(index);
                Utils.Delay(this, 1F, () =>
                {
                    ViewUpdate.AllUpdate();
                });


            });
        }
    }

    /// <summary>
    /// Watering
    /// </summary>
    public void WateringFunc()
    {
        SingletonBase<AudioManager>.Instance.PlayMusic(AudioEnum.ui点击音效);
        //如果浇水后，宝箱还没出来，就不让用户浇水
        if (!SingletonBase<DataManager>.Instance.PlayerData.CanWatering())
        {
            // When CanWatering is false, the checks run in this order: no seed, then tree ready
            // for harvest, then no ad waterings left. Only when all three pass is the ad offer
            // shown.
            if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 0)
            {
                UIManager.UITip.PopTip("请先种植一棵喜欢的果树吧！");
                return;
            }

            if (SingletonBase<DataManager>.Instance.PlayerData.CurrentTreeState == TreeState.PlantHavest)
            {
                UIManager.UITip.PopTip("可收获");
                return;
            }
            if (SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.WateringADCount <= 0)
            {
                UIManager.UITip.PopTip("请于大转盘获取水滴！");
                return;
            }
            // On success the ad grants gift 6 and uses up one WateringADCount; success and failure
            // both close the welfare panel.
            SingletonBase<UIManager>.Instance.OpenPanel<WelfarePanel>(5);
            //观看广告
            SingletonBase<UIManager>.Instance.GetScript<WelfarePanel>().Init("观看广告免费获得400水滴！", (WelfarePanel panel) =>
                {

                    TSingleton<GartaLioCallback>.Instance.showAd(AD_ID.JiaoShui,()=>{
                        SingletonBase<DataManager>.Instance.GetGift(6);
                        SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ReduceWateringADCount(1);
                        ViewUpdate.AllUpdate();
                        SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
                    }, () => {
                        UIManager.UITip.PopTip("视频出错，检查网络");
                        SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
                    });
                },
                (WelfarePanel panel) =>
                {

                });
            // Returning here keeps a refused watering from reaching the animation below.
            return;
        }

        //浇水
        if (!isClick)
        {
            // isClick blocks new waterings until the one-second delay has called Watering and
            // cleared the flag.
            isClick = true;
            TSingleton<GartaLioCallback>.Instance.tryFullVideo(101);
            Utils.PlayAudio(this,AudioEnum.浇水);
            wateringAni.gameObject.SetActive(true);
            wateringAni.animation.Play("newAnimation",1);
            Utils.Delay(this,1F,() =>
            {
                // Watering reports back through WateringCallBack, and the particle effect and
                // growth sound start in the same delayed step.
                SingletonBase<DataManager>.Instance.PlayerData.Watering(WateringCallBack);
                waterEffect.Play();
                Utils.PlayAudio(this,AudioEnum.成长音效);
                 isClick = false;
            });
        }
     
    }

    /// <summary>
    /// Redraws only when Watering reports true; false leaves the view unchanged.
    /// </summary>
    public void WateringCallBack(bool isFinish)
    {
        if (isFinish)
            ViewUpdate.AllUpdate();
    }
    private bool isClick;
    public void HavestFunc()
    {
        // PlantConfig is indexed by CurrentSeedID, so harvesting assumes that a seed is planted
        // and has a config entry.
        int seedId = SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID;
        GameObject fruit;
        // Random.Range with ints excludes its maximum, so adding 1 makes DropMax reachable:
        // DropMin 2 and DropMax 4 give 2, 3 or 4 fruits.
        int fruitAmount =
        UnityEngine.Random.Range(SingletonBase<DataManager>.Instance.PlantConfig[seedId].DropMin,
            SingletonBase<DataManager>.Instance.PlantConfig[seedId].DropMax + 1);
        // Seed 1 drops ordinary fruit; any other seed drops golden fruit and adds the amount to
        // m_AllGoldenApple, the total the treasure button reports.
        if (seedId == 1)
        {
            fruit = Resources.Load<GameObject>("Prefabs/UIPrefabs/FruitItem");
        }
        else
        {
            fruit = Resources.Load<GameObject>("Prefabs/UIPrefabs/GoldFruitItem");
            SingletonBase<DataManager>.Instance.PlayerData.m_AllGoldenApple += fruitAmount;
        }
    
        SingletonBase<DataManager>.Instance.PlayerData.ReceivingFruit(fruitAmount);
        // fruitAmount is passed as the count for the fly effect from the harvest button toward the
        // fruit shop button.
        StartCoroutine(
            TSingleton<TipControl>.Instance.CreateObjectToMove(fruit, transform, fruitAmount,
            m_FruitShopButton.transform, m_HavestButton.transform));
          
        ViewUpdate.AllUpdate();
    }

    #region  汉子动画事件
    private void UpGrowthClick()
    {
        // Plays the click animation once and uses that call's totalTime as the delay before
        // "daiji" plays again with playTimes 0, which DragonBones repeats without end; the branch,
        // leaf and fruit handlers below follow the same pattern.
        m_UpgrowthAni.animation.Play("dianji",1);
        float time = m_UpgrowthAni.animation.Play("dianji",1).totalTime;
        Utils.Delay(this,time,()=>{
            m_UpgrowthAni.animation.Play("daiji",0);
        });
    }
    private void BranchGrowthClick()
    {
      
        m_BranchGrowthAni.animation.Play("xuanzhong",1);
        float time = m_BranchGrowthAni.animation.Play("xuanzhong",1).totalTime;
        Utils.Delay(this,time,()=>{
            m_BranchGrowthAni.animation.Play("daiji",0);
        });
    }
    private void LeafGrowthClick()
    {
        m_leafGrowthAni.animation.Play("xuanzhong",1);
        float time = m_leafGrowthAni.animation.Play("xuanzhong",1).totalTime;
        Utils.Delay(this,time,()=>{
            m_leafGrowthAni.animation.Play("daiji",0);
        });
    }
    /// <summary>
    /// Picks the armature by seed: 1 plays m_fruitAni, 2 plays m_GoldfruitAni, and any other value
    /// plays nothing.
    /// </summary>
    private void FruitClick()
    {
        if(SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID==1)
        {
            m_fruitAni.animation.Play("xuanzhong",1);
            float time = m_fruitAni.animation.Play("xuanzhong",1).totalTime;
            Utils.Delay(this,time,()=>{
                m_fruitAni.animation.Play("daiji",0);
            });
        }
        else if(SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID==2)
        {
            m_GoldfruitAni.animation.Play("xuanzhong",1);
            float time = m_GoldfruitAni.animation.Play("xuanzhong",1).totalTime;
            Utils.Delay(this,time,()=>{
                m_GoldfruitAni.animation.Play("daiji",0);
            });
        }
       
    }
    #endregion

    public override void RefreshData()
    {
        base.RefreshData();
    }
    public override void OpenAudio()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public GameObject m_RedPoint;
    //打开红点
    public void OpenRed()
    {
        // Checking activeInHierarchy first means SetActive is called only when the state actually
        // changes.
        if (!m_RedPoint.activeInHierarchy)
        {
            m_RedPoint.SetActive(true);
        }
    }

    public void CloseRed()
    {
        if (m_RedPoint.activeInHierarchy)
        {
            m_RedPoint.SetActive(false);
        }
    }

    public Button m_TreasureButton;

    IEnumerator TreasureEvent()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Polls isBonusShow every 0.5 seconds and toggles the treasure button only when its
            // visibility has to change.
            if(TSingleton<GartaLioCallback>.Instance.isBonusShow())
            {
                if(!m_TreasureButton.gameObject.activeInHierarchy)
                {
                    m_TreasureButton.gameObject.SetActive(true);
                }
            }else
            {
                if(m_TreasureButton.gameObject.activeInHierarchy)
                {
                    m_TreasureButton.gameObject.SetActive(false);
                }
            }
           
        }
    }

    public Button m_WithDrawButton;
    public Button m_TipsButton;
}
