/*
 * Clickable water-drop entry. Show enables the button and stores its index, size and callback, and
 * a click passes the index to that callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 雨露面板元素
/// </summary>
public class WaterDropItem : UIItemBase
{
    public Button m_ClickButton;

    public Text m_WaterDropSizeLabel; // 雨露多少克
    public Text m_StateLabel; // 状态：未开启，可开启
    public int m_WaterDropSize; // 雨露大小
    public int m_Index;

    public UnityEngine.Events.UnityAction<int> m_ClickCallback;

    //注册按钮监听事件
    public override void AddListener()
    {
        base.AddListener();
        m_ClickButton.onClick.AddListener(()=>{
            // Disabling the button first stops repeat clicks from firing the callback again until
            // the next Show.
            m_ClickButton.interactable = false;
            // 生成雨露AI
            m_ClickCallback?.Invoke(m_Index);
        });
    }
    /// <summary>
    /// 显示点击按钮
    /// </summary>
    /// <param name="callback">点击按钮 回调</param>
    /// <param name="index">元素序号</param>
    /// <param name="size">雨露大小</param>
    public void Show( UnityEngine.Events.UnityAction<int> callback,int index,int size)
    {
        m_ClickButton.interactable = true;
        m_Index = index;
        m_ClickCallback = callback;
        m_WaterDropSize = size;
        // A size of 20 shows "20g".
        m_WaterDropSizeLabel.text = m_WaterDropSize + "g";
    }

    public void Hide()
    {
        // Only deactivates the object; it is not returned to a pool.
        this.gameObject.SetActive(false);
    }
}
