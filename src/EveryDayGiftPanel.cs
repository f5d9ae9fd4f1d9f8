/*
 * Daily gift dialog. noBtn grants gift 1 at once, and yesBtn plays an ad and grants gift 2 on
 * success. Both rewarded paths reduce the daily gift count and refresh the daily-gift red dot
 * after closing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日礼包面板
/// </summary>
public class EveryDayGiftPanel : UIPanelBase
{
    public Button yesBtn;
    public Button noBtn;
    /// <summary>
    /// Set just before a rewarded close so that OnClose only hides the object instead of running
    /// base.OnClose; OnOpen resets it.
    /// </summary>
    public bool closeState = false;
    public override void AddListener()
    {
        base.AddListener();
        yesBtn.onClick.AddListener(MultiReward);
        noBtn.onClick.AddListener(OneReward);
    }

    public override void OnOpen()
    {
        // MultiReward disables yesBtn while an ad is pending, and opening the panel again is the
        // only place it is turned back on.
        yesBtn.interactable = true;
        closeState = false;
        base.OnOpen();
    }
    public override void OnClose()
    {
        if (!closeState)
        {
            base.OnClose();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OneReward()
    {
        SingletonBase<DataManager>.Instance.GetGift(1);
        ViewUpdate.AllUpdate();
        closeState = true;
        SingletonBase<UIManager>.Instance.ClosePanel(GetType());
        SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ReduceDailyGiftCount(1);
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.DaliyGift, null);
    }

    private void MultiReward()
    {
        yesBtn.interactable = false;
        TSingleton<GartaLioCallback>.Instance.showAd(AD_ID.MeiRiLiBao,
            () =>
            {
                SingletonBase<DataManager>.Instance.GetGift(2);
                ViewUpdate.AllUpdate();
                closeState = true;
                SingletonBase<UIManager>.Instance.ClosePanel(GetType());
                SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ReduceDailyGiftCount(1);
                SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.DaliyGift, null);
            },
            ()=> {
                // On ad failure closeState stays false, so base.OnClose runs, and neither the gift
                // nor the daily count changes.
                UIManager.UITip.PopTip("视频出错，检查网络");
                SingletonBase<UIManager>.Instance.ClosePanel(GetType());
            }
            );
    }


}
