/*
 * Confirmation dialog whose confirm and cancel buttons run callbacks passed to Init, each
 * receiving the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WelfarePanel : UIPanelBase
{
	public Text m_Content;

	public Button m_FalseButton;
	public Button m_TrueButton;

	UnityAction<WelfarePanel> m_TrueCallback;
	UnityAction<WelfarePanel> m_FalseCallback;

	public override void AddListener()
	{
		base.AddListener();
		m_FalseButton.onClick.AddListener(FalseButtonClick);
		m_TrueButton.onClick.AddListener(TrueButtonClick);
	}
	public void Init(string content, UnityAction<WelfarePanel> trueCallback = null, UnityAction<WelfarePanel> falseCallback = null)
	{
		// Re-enables confirm, which TrueButtonClick disables, so each Init allows one more
		// confirm.
		m_TrueButton.interactable = true;
		m_TrueCallback = trueCallback;
		m_FalseCallback = falseCallback;
		m_Content.text = content;
	}
	//点击取消按钮的代码
	void FalseButtonClick()
	{
		m_FalseCallback?.Invoke(this);
		// Cancel closes the panel after its callback; confirm does not close it.
		SingletonBase<UIManager>.Instance.ClosePanel(GetType());
	}

	//点击确认按钮的代码
	void TrueButtonClick()
	{
		m_TrueButton.interactable = false;
		m_TrueCallback?.Invoke(this);
	}
}
