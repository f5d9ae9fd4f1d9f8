/*
 * Offers the mystery box reward either directly or after an ad. closeState records whether a
 * reward path closed the panel, so OnClose can skip the base close and simply deactivate it.
 */
using UnityEngine;
using UnityEngine.UI;
public class MysteriousBoxPanel : UIPanelBase
{
    public Button yesBtn;
    public Button noBtn;
    public bool closeState;
    public override void AddListener()
    {
        base.AddListener();
        yesBtn.onClick.AddListener(MultiReward);
        noBtn.onClick.AddListener(OneReward);
    }
    public override void OnOpen()
    {
        // Each open resets both values, because an earlier ad attempt leaves yesBtn disabled.
        yesBtn.interactable = true;
        closeState = false;
        base.OnOpen();
    }

    public override void OnClose()
    {
        if(!closeState)
        {
            base.OnClose();
        }else
        {
            gameObject.SetActive(false);
        }
    }

    private void OneReward()
    {
        //打开神秘宝箱
        SingletonBase<DataManager>.Instance.PlayerData.GetTreasureBox();
        // The plain path grants gift 3, while the ad path below grants gift 4.
        SingletonBase<DataManager>.Instance.GetGift(3);
        ViewUpdate.AllUpdate();
        closeState = true;
        SingletonBase<UIManager>.Instance.ClosePanel(GetType());
    }
    ///<summary>
    ///红包币双倍
    ///</summary>
    private void MultiReward()
    {
        //互动
        yesBtn.interactable = false;
        // With yesBtn already disabled, a second press cannot request another ad. On failure
        // closeState stays false, so the base close runs.
        TSingleton<GartaLioCallback>.Instance.showAd(AD_ID.BaoXiang,()=>{
            //打开神秘宝箱
            SingletonBase<DataManager>.Instance.PlayerData.GetTreasureBox();
            SingletonBase<DataManager>.Instance.GetGift(4);
            ViewUpdate.AllUpdate();
            closeState = true;
            SingletonBase<UIManager>.Instance.ClosePanel(GetType());
        }, () => {
            UIManager.UITip.PopTip("视频出错，检查网络");
            SingletonBase<UIManager>.Instance.ClosePanel(GetType());
        });
    }
}
