/*
 * Panels are opened and closed through the UIManager singleton, keyed by each panel's runtime
 * type. Start wires every close button to UIManager.ClosePanel, and OnDestroy asks UIManager to
 * clear that type's entry. OnOpen and OnClose each play a sound and then animate m_TweenRect's
 * vertical scale. Closing deactivates the object when the shrink finishes, or at once when there
 * is no tween rect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 界面UI类型(格式：打开方式_UI类型)
/// prefab、panel及panelbase名字都为该类型名字
/// 需要在UICenter的OnSceneLoaded赋值到cal值
/// </summary>
public class UIPanelBase : UIBase, IPanelEvent
{
    [Header("关闭按钮")]
    public Button[] closes;
    public RectTransform m_TweenRect;
    public override void Start()
    {
        AddListener();
    }

    /// <summary>
    /// 监听方法
    /// </summary>
    public override void AddListener()
    {
        if (closes == null || closes.Length == 0)
        {
            return;
        }
        for (int i = 0; i < closes.Length; i++)
        {
            closes[i].onClick.AddListener(()=> {
                // GetType gives the concrete subclass, so UIManager closes the entry of the actual
                // panel type.
                SingletonBase<UIManager>.Instance.ClosePanel(GetType());
            });
        }
    }

    public override void OnDestroy()
    {
        SingletonBase<UIManager>.Instance.ClearPanel(GetType());
    }

    public virtual void OnOpen()
    {
        OpenAudio();
        OpenAni();
    }

    public virtual void OnClose()
    {
        CloseAudio();
        CloseAni();
    }

    public virtual void OpenAudio()
    {
        this.PlayAudio(AudioEnum.ui点击音效);
    }
    public virtual void CloseAudio()
    {
        this.PlayAudio(AudioEnum.ui点击音效);
    }
    public virtual void OpenAni()
    {
        if(m_TweenRect == null) return;

        // A close tween still running from a close just before would hide the reopened panel.
        DOTween.Kill(m_TweenRect);
        // The panel starts collapsed vertically and grows to full height over 0.3 seconds.
        m_TweenRect.localScale = new Vector3(1,0,1);
        m_TweenRect.DOScaleY(1,0.3f);
    }
    public virtual void CloseAni()
    {
        if(m_TweenRect == null){
            gameObject.SetActive(false);
            return;
        }

        // Deactivation waits for the shrink to complete, so the panel stays active while it
        // animates closed.
        m_TweenRect.DOScaleY(0,0.3f).onComplete += () =>
        {
            gameObject.SetActive(false);
        };
    }
}
