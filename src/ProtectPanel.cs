/*
 * Shows the shield count and lets the player turn a shield on. The use button checks the count and
 * the active state first, then opens the defense, broadcasts the tree's current state and
 * refreshes the count text.
 */
using UnityEngine;
using UnityEngine.UI;
public class ProtectPanel : UIPanelBase
{
    public Text m_ShieldCount;
    public Button m_UseButton;
    public override void OnOpen()
    {
        base.OnOpen();
        m_ShieldCount.text ="x"+ SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.DefenseCount;
    }
    public override void AddListener()
    {
        base.AddListener();
        //使用按钮
        m_UseButton.onClick.AddListener( () =>
        {
            Utils.PlayAudio(this, AudioEnum.ui点击音效);
            // Having no shields, or having one already active, stops the click before any data
            // changes.
            if (SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.DefenseCount <= 0)
            {
                UIManager.UITip.PopTip("当前没有护盾！看广告或领取礼包可增加护盾数！");
                return;
            }
            if (SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ShieldActiveState)
            {
                UIManager.UITip.PopTip("您已经开启防护！无需重复开启！");
                return;
            }
            SingletonBase<DataManager>.Instance.PlayerData.OpenDefense(OpenDefenseCallback);
            // The event carries the CurrentTreeState read right after OpenDefense.
            SingletonBase<EventCenter>.Instance.BroadCastEvent<TreeState>("Event_TreeSwitchState",SingletonBase<DataManager>.Instance.PlayerData.CurrentTreeState);
            m_ShieldCount.text = "x"+SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.DefenseCount;
        } );

    }

    private void OpenDefenseCallback(bool isOpen)
    {
        ViewUpdate.AllUpdate();
    }
}
