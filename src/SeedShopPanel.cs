/*
 * Lets the player plant a tree when none is planted (seed ID 0). Seed 1 costs 500 red packet
 * coins; seed 2 costs one golden apple or, when the player has none, one of the day's ad plantings
 * through WelfarePanel. Most click paths set closeState to true before closing, so OnClose only
 * deactivates the panel instead of running the base close. The golden ad path returns early
 * instead and lets the welfare confirm callback close the shop while closeState is still false.
 */
using UnityEngine;
using UnityEngine.UI;
public class SeedShopPanel : UIPanelBase
{
    public Button redButton;
    public Button goldButton;
    public Text goldTxt;
    public bool closeState;
    public override void AddListener()
    {
        base.AddListener();
        redButton.onClick.AddListener(RedButtonClick);
        goldButton.onClick.AddListener(GoldButtonClick);
    }
    public override void OnOpen()
    {
        closeState = false;
        base.OnOpen();
        // The last SetInteractable argument follows whether a seed is planted: false with none,
        // true with one.
        if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 0)
        {
            Utils.SetInteractable(redButton,true,Color.white,false);
            Utils.SetInteractable(goldButton, true, Color.white, false);
        }else
        {
            Utils.SetInteractable(redButton, true, Color.white, true);
            Utils.SetInteractable(goldButton, true, Color.white, true);
        }
        // The golden apple count is read on every open, so the label shows the current stock.
        goldTxt.text =string.Format("金苹果x{0}",SingletonBase<DataManager>.Instance.PlayerData.GoldenApple.Count);
    }
    public override void OnClose()
    {
        if (!closeState)
        {
             base.OnClose();
        }else
        {
            gameObject.SetActive(false);
        }
    }

    private void RedButtonClick()
    {
        SingletonBase<AudioManager>.Instance.PlayMusic(AudioEnum.ui点击音效);
        //种植红包树
        if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 0)
        {
            Utils.SetInteractable(redButton, true, Color.white, false);
            // With 500 or more coins, the order is payment report, plant, then spend, followed by
            // a redraw; with fewer, a tip appears and nothing is planted.
            if (SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin >= 500)
            {
                TSingleton<GartaLioCallback>.Instance.tryFullVideo(104);
                TSingleton<GartaLioCallback>.Instance.Payment(0,500);
                SingletonBase<DataManager>.Instance.PlayerData.Plant(1);
                SingletonBase<DataManager>.Instance.PlayerData.ConsumeRedPacketCoin(500);
                ViewUpdate.AllUpdate();
            }
            else
            {
                UIManager.UITip.PopTip("红包币不足哦！");
            }
        }
        else
        {
            Utils.SetInteractable(redButton, true, Color.white, true);
            UIManager.UITip.PopTip("专一一些，让当前种植的小树长大结果吧！");
        }
        // The panel closes after every outcome of this click, including the shortage and
        // already-planted tips.
        closeState = true;
        SingletonBase<UIManager>.Instance.ClosePanel(GetType());
    }

    private void GoldButtonClick()
    {
        SingletonBase<AudioManager>.Instance.PlayMusic(AudioEnum.ui点击音效);
        //种植金果树
        if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 0)
        {
            Utils.SetInteractable(goldButton,true,Color.white,false);
            // A golden apple in stock is spent before the ad offer is considered.
            if (SingletonBase<DataManager>.Instance.PlayerData.GoldenApple.Count > 0)
            {
                SingletonBase<DataManager>.Instance.PlayerData.Plant(2);
                 SingletonBase<DataManager>.Instance.PlayerData.GoldenApple.Reduce(1);
                 goldTxt.text = string.Format("金苹果x{0}", SingletonBase<DataManager>.Instance.PlayerData.GoldenApple.Count);
                 ViewUpdate.AllUpdate();
            }
            else
            {
                // The ad offer needs GoldenAppleADCount above zero; at zero a tip says today's
                // chances are used up.
                if (SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.GoldenAppleADCount > 0)
                {                  
                    SingletonBase<UIManager>.Instance.OpenPanel<WelfarePanel>(5);
                    SingletonBase<UIManager>.Instance.GetScript<WelfarePanel>().Init("观看广告免费种植1颗金种子！",
                        (WelfarePanel panel) =>
                        {
                          
                            TSingleton<GartaLioCallback>.Instance.showAd(AD_ID.JinPinGuo,()=>{
                                  // A tree planted from an ad consumes no golden apple, but one of the day's ad plantings.
                                  SingletonBase<DataManager>.Instance.PlayerData.Plant(2);
                                  SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ReduceGoldenAppleADCount(1);
                             goldTxt.text = string.Format("金苹果x{0}", SingletonBase<DataManager>.Instance.PlayerData.GoldenApple.Count);
                             ViewUpdate.AllUpdate();
                             SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
                            }, () => {
                                UIManager.UITip.PopTip("视频出错，检查网络");
                                SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
                            });
                            // The shop closes as soon as the ad is requested, before the success
                            // or failure callback runs.
                            SingletonBase<UIManager>.Instance.ClosePanel(GetType());
                        },
                        (WelfarePanel panel) =>
                        {
                            
                        });
                    // Returning skips the closeState close below, so on this path the shop closes
                    // through the normal OnClose.
                    return;
                }
                else
                {
                    UIManager.UITip.PopTip("今日获取次数不足！");
                }
            }
        }else
        {
            Utils.SetInteractable(goldButton, true, Color.white, true);
            UIManager.UITip.PopTip("专一一些，让当前种植的小树长大结果吧！");
        }
        closeState = true;
        SingletonBase<UIManager>.Instance.ClosePanel(GetType());
    }
}
