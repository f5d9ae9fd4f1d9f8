/*
 * Fills a bar from empty to full over two seconds and then closes itself; closing fades the panel
 * through Utils.DoFades and deactivates it when the first returned tween completes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingPanel : UIPanelBase
{
    public Image m_FillImage;
    public override void OnOpen()
    {
        base.OnOpen();
        m_FillImage.fillAmount = 0;
        m_FillImage.DOFillAmount(1,2).onComplete = () =>
        {
            SingletonBase<UIManager>.Instance.ClosePanel(GetType());
        };
    }
    public override void OpenAudio()
    {
        
    }
    public override void CloseAudio()
    {
        
    }
    public override void OpenAni()
    {
       
    }

    public override void CloseAni()
    {
        Utils.DoFades(gameObject,0,1)[0].onComplete = () =>
        {
            gameObject.SetActive(false);
        };
    }
}
