/*
 * List button for one fruit that hands the item itself to m_ClickCallback on click; with no
 * callback set, clicks do nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FruitItem : UIItemBase
{
    public Button m_FruitButton;


    public UnityAction<FruitItem> m_ClickCallback;
    public override void AddListener()
    {
        m_FruitButton.onClick.AddListener(() =>
        {
            m_ClickCallback?.Invoke(this);
        });
    }
}
