/*
 * Floating tip. Show resets it to y -100, because pooled objects come back where they stopped,
 * then raises it to y 300 over 1.3 seconds, after which Hide returns it to the pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UITipNode : MonoBehaviour
{
    public RectTransform m_Rect;
    public Text m_Content;

    public void Show(string content) {       
        m_Rect.anchoredPosition = new Vector2(0,-100);
        m_Content.text = content;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        DOTweenModuleUI.DOAnchorPosY(m_Rect,300,1.3f).onComplete = Hide;



    }

    public void Hide()
    {
        SingletonBase<GameObjectPool>.Instance.Release(gameObject);
    }
}
