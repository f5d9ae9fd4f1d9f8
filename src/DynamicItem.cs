/*
 * List entry for one steal record. Init fills the head icon, name and stolen grams from a
 * TreeDynamic. The button opens the steal panel for that target, removes the record from player
 * data, returns this item to the pool and refreshes red dots.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动态消息元素脚本
/// </summary>
public class DynamicItem : UIItemBase
{

    public int m_ID;
    public int m_DataIndex;

    public Image m_HeadIcon;
    public Text m_NameLabel;
    public Text m_StealSize;
    public Button m_GotoAIButton;

    public override void Start()
    {
        AddListener();
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void AddListener()
    {
        // Start adds this handler once per component, and it reads m_ID and m_DataIndex at click
        // time, so a pooled item that gets a new Init acts on its newest record.
        m_GotoAIButton.onClick.AddListener(()=> {
            (SingletonBase<UIManager>.Instance.OpenPanel<StealAIPanel>() as StealAIPanel).RefreshData(m_ID);
            SingletonBase<DataManager>.Instance.PlayerData.RemoveTreeDynamic(m_DataIndex);
            SingletonBase<GameObjectPool>.Instance.Release(gameObject);
            SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.StealDynamic, null);
        });
    }

    public void Init(PlayerData.TreeDynamic dynamicData) {
        m_ID = dynamicData.TargetID;
        m_DataIndex = dynamicData.ID;
        // The AI dictionary is indexed by TargetID and throws if that AI is not present; the icon
        // path is "UIIcon/HeadIcon/" plus its picture name.
        m_HeadIcon.sprite = SingletonBase<ResourcesManager>.Instance.LoadAsset<Sprite>("UIIcon/HeadIcon/" + SingletonBase<DataManager>.Instance.AIDataDic[dynamicData.TargetID].AIUserConfig.ResPicture);
        m_NameLabel.text = dynamicData.TargetName;
        m_StealSize.text = dynamicData.TargetStealSize.ToString() + "g";
    }
}
