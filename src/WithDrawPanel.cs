/*
 * Runs a withdrawal panel with two tabs, newcomer tiers and no-threshold tiers, each backed by a
 * config list on the GartaLioCallback singleton. Choosing a tab or a tier toggle copies that
 * config's card cost, red-packet cost, id and remaining count into shared fields. The two withdraw
 * handlers check those fields against PlayerData before calling withdraw. RefreshTxt redraws
 * balances and re-applies the active tab, and is also handed to withdraw as a callback along with
 * RefreshJB. The closeState flag is reset on open and set by withdraw attempts that pass the
 * WeChat check, and it decides how OnClose shuts the panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WithDrawPanel : UIPanelBase {
  /// <summary>
  /// Index of the first newcomer tier that still has a remaining count, recorded by NewComeIsOn.
  /// </summary>
  private int minId = -1;
  public Text m_RedPacketCoin;
  public Text m_ConvertCoin;
  public Button m_WithDrawHistory;
  public Button m_BindWeChat;
  public Toggle m_NewComeToggle;
  public Toggle m_PrimaryToggle;
  public Image m_BindWeChatImg;


  [Header("新人专享")]
  public List<Toggle> m_NewComeList;

  public List<Text> m_NewComeCountList;
  public List<Button> m_NewComeButtonList;
  private int[] JiaresidueCounts = new int[] { 0, 1, 1, 1, 1, 1 };
  [Header("无门槛提现")]
  public List<Toggle> m_PrimaryList;
  public Text m_RemainingCardStock;
  public Button m_NewComeWithDrawButton;
  public Button m_PrimaryWithDrawButton;
  /// <summary>
  /// This field and the three private ones after it hold the selected tier's config;
  /// NewComeToggleClick, NewComeIsOn and PrimaryIsOn write them, and the withdraw handlers read
  /// them.
  /// </summary>
  private int needCardCount;
  private int needRedPocketCount;
  public Text needCardCountTxt;
  private int residueCount;
  private int id;
  /// <summary>
  /// When true, OnClose only deactivates this GameObject instead of running the base close.
  /// </summary>
  public bool closeState;
  public GameObject FuQuanObj;
  public Button showButton;
  Color grayC;
  public override void OnOpen() {
    // Cleared before anything else so a flag left by an earlier session's withdraw attempt does
    // not change how this session closes.
    closeState = false;
    base.OnOpen();
    Init();
    TSingleton<GartaLioCallback>.Instance.onEvent("cashPopOpen");

  }

  public override void OpenAni() {
    // Kills any running tween on the rect first, so reopening restarts the animation from a Y
    // scale of 0 up to 1.2 over 0.3 seconds.
    if (m_TweenRect == null) return;
    DOTween.Kill(m_TweenRect);
    m_TweenRect.localScale = new Vector3(1.2f, 0, 1.2f);
    m_TweenRect.DOScaleY(1.2f, 0.3f);
  }
  private void OnEnable() {
  }
  public override void OnClose() {
    // Syncs the red-packet balance from the SDK's beans amount before the panel shuts.
    SingletonBase<DataManager>.Instance.PlayerData.SdkInitRedPacketCoin(TSingleton<GartaLioCallback>.Instance.getBeansAmount());
    if (closeState) {
      this.gameObject.SetActive(false);
    }
    else {
      base.OnClose();
    }
    TSingleton<GartaLioCallback>.Instance.onEvent("cashPopClose");
  }
  public override void AddListener() {
    base.AddListener();

    m_WithDrawHistory.onClick.AddListener(() => { TSingleton<GartaLioCallback>.Instance.getWithdrawRecord(0); });
    for (int i = 0; i < m_NewComeButtonList.Count; i++) {
      // Copies the loop index so each lambda keeps its own value rather than the loop's final one.
      int l = i;
      m_NewComeButtonList[l].onClick.AddListener(() => {
        // The first available tier is looked up at click time, so the tip names whichever tier is
        // currently first with uses left.
        UIManager.UITip.PopTip(string.Format("请先提现{0}元！", TSingleton<GartaLioCallback>.Instance.newComeNeedList[ReturnStartId()].balance));
      });

    }
    for (int i = 0; i < m_NewComeList.Count; i++) {
      int index = i;
      // The isOn argument is ignored, so the handler runs on both check and uncheck; the shared
      // fields end up holding the config of whichever toggle fired last.
      m_NewComeList[index].onValueChanged.AddListener((bool isOn) => {
        NewComeToggleClick(TSingleton<GartaLioCallback>.Instance.newComeNeedList[index]);
        needCardCountTxt.text = string.Format("{0}", needCardCount);
      });

    }

    for (int i = 0; i < m_PrimaryList.Count; i++) {
      int index = i;
      m_PrimaryList[index].onValueChanged.AddListener((bool isOn) => {
        NewComeToggleClick(TSingleton<GartaLioCallback>.Instance.primaryNeedList[index]);
        needCardCountTxt.text = string.Format("{0}", needCardCount);
      });

    }
    m_BindWeChat.onClick.AddListener(() => {
      TSingleton<GartaLioCallback>.Instance.wxBind(() => {
        m_BindWeChat.interactable = false;
        m_BindWeChatImg.sprite = Resources.Load<Sprite>("UIIcon/BindWechat/已绑定");
      });
    });

    m_PrimaryWithDrawButton.onClick.AddListener(WithDrawClickPrimary);
    m_NewComeWithDrawButton.onClick.AddListener(WithDrawClick);
    m_NewComeToggle.onValueChanged.AddListener((bool isOn) => {
      NewComeIsOn();
    });
    m_PrimaryToggle.onValueChanged.AddListener((bool isOn) => {
      PrimaryIsOn();
    });
  }

  

  public void TiXianTip(ref int num) {
    if (m_NewComeList[num].isOn) {
      Debug.Log("点击按钮为：" + num);
      int clk = ReturnStartId();
      if (clk < num) {
        UIManager.UITip.PopTip("请先提现" + TSingleton<GartaLioCallback>.Instance.newComeNeedList[clk].balance + "元");
      }
    }
  }

  /// <summary>
  /// Returns the first of the first six newcomer tiers with a positive remaining count, else 5; for
  /// residues {0,0,3,1,1,1} it returns 2. Needs newComeNeedList to hold at least six entries.
  /// </summary>
  private int ReturnStartId() {
    for (int i = 0; i < 6; i++) {
      if (TSingleton<GartaLioCallback>.Instance.newComeNeedList[i].residue > 0) {
        return i;
      }
    }
    return 5;
  }
  private void WithDrawClick() {
    // Every path except the unbound one sets closeState and closes WelfarePanel.
    if (TSingleton<GartaLioCallback>.Instance.isWXBind()) {
      var cardStock = SingletonBase<DataManager>.Instance.PlayerData.CardStock;
      var redPacketCoin = SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin;
      if (cardStock < needCardCount || redPacketCoin < needRedPocketCount) {
        // The balance is checked before the card stock, so when both fall short only the balance
        // tip is shown.
        if (redPacketCoin < needRedPocketCount) {
          UIManager.UITip.PopTip("余额不足，无法提现！");
          closeState = true;
          SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
        }
        else {
          if (cardStock < needCardCount) {
            // The tip shows the shortfall; needing 30 cards with 12 in stock shows 18.
            UIManager.UITip.PopTip(StringPool.Format("还需{0}福券，可通过观看视频获得！", needCardCount - cardStock));
            closeState = true;
            SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
          }
        }
      }
      else {
        // A tier with no remaining uses is rejected even when the balance and cards are enough.
        if (residueCount > 0) {
          Debug.LogError("CurrentID++++++++++++++++" + id);
          // RefreshTxt and RefreshJB are handed to withdraw as callbacks.
          TSingleton<GartaLioCallback>.Instance.withdraw(id, RefreshTxt, RefreshJB);
          closeState = true;
          SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
          // Re-applies the selected tab so the shared fields and labels match the current config
          // lists.
          if (m_NewComeToggle.isOn) NewComeIsOn();
          else if (m_PrimaryToggle.isOn) PrimaryIsOn();
        }
        else {
          UIManager.UITip.PopTip("当前金额提现次数不足！");
          closeState = true;
          SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
        }
      }
    }
    else {
      UIManager.UITip.PopTip("请先绑定微信");
    }

  }

  private void WithDrawClickPrimary() {
    if (TSingleton<GartaLioCallback>.Instance.isWXBind()) {
      // Unlike WithDrawClick, this handler checks only the red-packet balance, not the card stock
      // or the remaining count.
      if (SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin < needRedPocketCount) {
        UIManager.UITip.PopTip("余额不足，无法提现！");
        closeState = true;
        SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
      }
      else {
        TSingleton<GartaLioCallback>.Instance.withdraw(id, RefreshTxt, RefreshJB);
        closeState = true;
        SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
        if (m_NewComeToggle.isOn) NewComeIsOn();
        else if (m_PrimaryToggle.isOn) PrimaryIsOn();
      }
    }
    else {
      UIManager.UITip.PopTip("请先绑定微信");
    }

  }
  private void NewComeToggleClick(WithdrawConfigs WConfig) {
    // A null config falls back to fixed cost, id and count values instead of leaving the previous
    // selection in place.
    if (WConfig != null) {
      Debug.LogError("+++++++++++++++++++++++++++++++++");
      Debug.LogError(WConfig.fjBeans);
      needCardCount = WConfig.fjBeans;
      needRedPocketCount = WConfig.redBeans;
      id = WConfig.id;
      residueCount = WConfig.residue;
    }
    else {
      needCardCount = 1000;
      needRedPocketCount = 1000;
      this.id = 1;
      this.residueCount = 10;
    }


  }

  public override void Init() {
    base.Init();
    // Clears the red mark on the main game panel, then redraws everything through RefreshTxt.
    SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().CloseRed();
    RefreshTxt();
  }

  public void RefreshJB(int num) {
    // Passes the amount to PlayerData, then redraws the balance label and the shared coin display.
    SingletonBase<DataManager>.Instance.PlayerData.SdkMakeRedPacketCoin(num);
    m_RedPacketCoin.text = string.Format("{0}", SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin);
    ViewUpdate.RefreshCoin();

  }
  public void RefreshTxt() {
    // Requests the withdrawal configs before reading PlayerData and redrawing the labels.
    TSingleton<GartaLioCallback>.Instance.getNewWithdrawConfig();
    m_RedPacketCoin.text = string.Format("{0}", SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin);
    // Shows the coin balance divided by 10000 to two decimals; 12345 coins shows 1.23.
    m_ConvertCoin.text = string.Format("约：{0}元", (SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin / 10000d).ToString("f2"));
    m_RemainingCardStock.text = string.Format("{0}", SingletonBase<DataManager>.Instance.PlayerData.CardStock);
    needCardCountTxt.text = string.Format("{0}", needCardCount);
    CheckWxState();
    for (int i = 0; i < m_NewComeButtonList.Count; i++) {
      // Tiers up to the first available one lose their lock button; with a start id of 2, buttons
      // 0 to 2 are hidden and 3 onward stay visible.
      if (i <= ReturnStartId()) m_NewComeButtonList[i].gameObject.SetActive(false);
      else m_NewComeButtonList[i].gameObject.SetActive(true);
    }
    // Only one tab is re-applied, and the newcomer tab takes precedence when both toggles are on.
    if (m_NewComeToggle.isOn) NewComeIsOn();
    else if (m_PrimaryToggle.isOn) PrimaryIsOn();
  }
  private void CheckWxState() {
    if (TSingleton<GartaLioCallback>.Instance.isWXBind()) {
      // When bound, the button is locked and shows the bound sprite; otherwise it stays clickable
      // with the bind sprite.
      m_BindWeChat.interactable = false;
      m_BindWeChatImg.sprite = Resources.Load<Sprite>("UIIcon/BindWechat/已绑定");
    }
    else {
      m_BindWeChat.interactable = true;
      m_BindWeChatImg.sprite = Resources.Load<Sprite>("UIIcon/BindWechat/绑定微信");
    }
  }

  private void NewComeIsOn() {
    // Walks the tiers in order, greying out each exhausted one with its toggle off, its count
    // hidden, its Mask child shown and the toggle made non-interactable, until it reaches the
    // first tier with uses left.
    for (int i = 0; i < m_NewComeList.Count; i++) {
      if (TSingleton<GartaLioCallback>.Instance.newComeNeedList[i].residue <= 0) {

        m_NewComeList[i].isOn = false;
        m_NewComeCountList[i].gameObject.SetActive(false);
        m_NewComeList[i].transform.Find("Mask").gameObject.SetActive(true);
        m_NewComeList[i].interactable = false;
      }
      else {
        // Setting isOn fires the toggle's onValueChanged listener when the value changes, so
        // NewComeToggleClick runs for this tier too.
        m_NewComeList[i].isOn = true;
        minId = i;
        break;
      }
    }

    // Loads the config of every toggle that is on; if several are on, the last one wins. Every
    // tier's remaining-count label is updated.
    for (int i = 0; i < m_NewComeList.Count; i++) {
      if (m_NewComeList[i].isOn) {
        needCardCount = TSingleton<GartaLioCallback>.Instance.newComeNeedList[i].fjBeans;
        needRedPocketCount = TSingleton<GartaLioCallback>.Instance.newComeNeedList[i].redBeans;
        id = TSingleton<GartaLioCallback>.Instance.newComeNeedList[i].id;
        residueCount = TSingleton<GartaLioCallback>.Instance.newComeNeedList[i].residue;
        needCardCountTxt.text = string.Format("{0}", needCardCount);
      }
      var residue = TSingleton<GartaLioCallback>.Instance.newComeNeedList[i].residue;
      // Once the sixth tier is used up, the newcomer withdraw UI is swapped for the inactive
      // button.
      if (i == 5 && residue == 0) TiXianHui();

      m_NewComeCountList[i].text = string.Format("剩余次数：{0}次", residue);
    }
  }

  private void PrimaryIsOn() {

    // The current toggle selection is left as it is; if no toggle is on, the shared fields keep
    // their previous values.
    for (int i = 0; i < m_PrimaryList.Count; i++) {
      if (m_PrimaryList[i].isOn) {
        needCardCount = TSingleton<GartaLioCallback>.Instance.primaryNeedList[i].fjBeans;
        needRedPocketCount = TSingleton<GartaLioCallback>.Instance.primaryNeedList[i].redBeans;
        id = TSingleton<GartaLioCallback>.Instance.primaryNeedList[i].id;
        residueCount = TSingleton<GartaLioCallback>.Instance.primaryNeedList[i].residue;
        needCardCountTxt.text = string.Format("{0}", needCardCount);
      }

    }
  }

  void TiXianHui() {
    // Hides FuQuanObj and the newcomer withdraw button, then shows showButton with false passed to
    // SetInteractable.
    FuQuanObj.SetActive(false);
    showButton.gameObject.SetActive(true);
    showButton.SetInteractable(false, Color.white, true);
    m_NewComeWithDrawButton.gameObject.SetActive(false);
  }
}
