/*
 * Shows a three-page help banner that the player pages through with left and right buttons. Start
 * fills the banner texts before Init, which measures one banner and resets to the first page; each
 * button press moves the index and UpdateView slides the strip and, once the slide ends, updates
 * the toggle and texts. Closing the panel opens the Guide panel only until a PlayerPrefs key
 * records it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public struct BannerData
{
	public string m_Content;
	public string m_Title;
	public BannerData(string content ,string title)
	{
		m_Content = content;
		m_Title = title;
	}
}

public class TipPanel : UIPanelBase
{
	public RectTransform m_BannerParentRect;
	public List<RectTransform> m_BannerRectList;

	public List<Toggle> m_ToggleList;

	public Button m_LeftButton;
	public Button m_RightButton;

	public Text m_ContentTxt;
	public Text m_TitleTxt;

	BannerData[] m_BannerData;
	int m_Index;
	Vector2 m_BannerSize;

	/// <summary>
	/// 引导面板
	/// </summary>
	public override void Start()
	{
		base.Start();
		// Built here, before Init, because Init reads entry 0.
		m_BannerData = new BannerData[]
		{
			new BannerData(
			"\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0玩家可以点击主界面中的木牌或是木牌上方的种子商店按钮，进入到种子商店页面！\n" +
			"\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0随后选择一个想要种植的种子，点击种植！\n" +
			"\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0在种植前，要保证满足种植条件，点击种植后，方可种植成功，随后，就可以养成啦!","种植"),

			new BannerData("\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0在种植后，玩家可以在主界面的右下角找到水壶进行浇水。\n" +
			"\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0水滴的获取方式有多钟，每隔一段时间都会在自己种植的树木上方形成水滴，玩家可以点击收取。\n" +
			"\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0也可以在各类运营活动中获得大量水滴，可以访问好友家园，偷取他们的水滴哟！但是小心！他们也会偷取你的水滴！","养成"),

			new BannerData("\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0当果树处于可收获期的时候，玩家可以点击果树收取果实，果实会存储在果实商店当中。\n" +
			"\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0玩家可以在主界面点击果实商店进入商店界面，同时选择要卖出的果实点击卖出即可一键卖出全部果实。" +
			"卖出的果实会以红包币的形式给予玩家，玩家可以在主界面左上角的提现按钮处进行提现哟~","收获"),
		};

		Init();
	}

	public override void AddListener()
	{
		base.AddListener();
		m_LeftButton.onClick.AddListener(delegate
		{
			SwitchBanner(1);
		});
		m_RightButton.onClick.AddListener(delegate
		{
			SwitchBanner(2);
		});
	}
	public override void Init()
	{
		m_ContentTxt.text = m_BannerData[0].m_Content;
		m_TitleTxt.text = m_BannerData[0].m_Title;
		// All banners are taken to be as wide as the first; UpdateView multiplies this width by
		// the index.
		m_BannerSize.x = m_BannerRectList[0].rect.width;
		m_BannerSize.y = m_BannerRectList[0].rect.height;
		m_Index = 0;
		UpdateView();
	}


    /// <summary>
    /// 切换横幅
    /// </summary>
    /// <param name="dir">dir代表左右</param>
    void SwitchBanner(int dir)
	{
		switch (dir)
		{
			case 1:
				// Step then clamp, so pressing left on page 0 stays at 0 and right on the last
				// page stays there.
				m_Index = Mathf.Clamp(--m_Index, 0, m_BannerRectList.Count - 1);
				break;
			case 2:
				m_Index = Mathf.Clamp(++m_Index, 0, m_BannerRectList.Count - 1);
				break;
			default:
				break;
		}

		UpdateView();
	}

	
	/// <summary>
	/// 切换横幅
	/// </summary>
	void UpdateView()
	{
		// Slides the strip left by index times width: with 800-wide banners, page 2 goes to -1600.
		// Toggle and texts change only when the 0.2 s tween completes.
		Tween tween = m_BannerParentRect.DOAnchorPosX(m_Index * -m_BannerSize.x, 0.2f);
		tween.onComplete = delegate ()
		{
			m_ToggleList[m_Index].isOn = true;

			m_ContentTxt.text = m_BannerData[m_Index].m_Content;
			m_TitleTxt.text = m_BannerData[m_Index].m_Title;
		};
	}
	/// <summary>
	/// 关闭面板的时候，如果没有读取过PlayerPrefs的FirstLogin键，则打开引导并写入，避免出现打开多个引导面板的现象
	/// </summary>
	public override void OnClose()
	{
		base.OnClose();
		// The key is set to 1 after opening Guide, so later closes skip it.
		if (!PlayerPrefs.HasKey("FirstLogin") || PlayerPrefs.GetInt("FirstLogin") != 1)
		{
			SingletonBase<UIManager>.Instance.OpenPanel<Guide>(2000);
			PlayerPrefs.SetInt("FirstLogin", 1);
		}
	}
}
