/*
 * Windows use the same UIManager hooks as panels, but OnClose hides the object immediately, and
 * their open and close animations are empty methods that are not virtual.
 */
using UnityEngine;
public class UIWindowBase : UIBase, IPanelEvent
{
    public override void Start()
    {
        AddListener();
    }

    public void OnOpen()
    {
        OpenAni();
        Debug.Log($"OnEnter For {GetType()}");
    }

    public void OnClose()
    {
        CloseAni();
        gameObject.SetActive(false);
        Debug.Log($"OnExit For {GetType()}");
    }

    public void OpenAni()
    {

    }

    public void CloseAni()
    {

    }

    public override void OnDestroy()
    {
        SingletonBase<UIManager>.Instance.ClearPanel(GetType());
    }
}
