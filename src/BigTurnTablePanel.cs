/*
 * Lucky-wheel panel. Awake binds each child of drawItem to a TurnTableItem filled from
 * LuckDrawConfig. The start button either offers an ad for more spins or starts a draw. When the
 * spin ends, RotationTest calls RefreshTurnCount back, which re-enables the button and shows the
 * remaining count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigTurnTablePanel : UIPanelBase
{
    public Button m_startButton;
    public Transform drawItem;
    public RotationTest rotationTest;
    List<TurnTableItem> itemList = new List<TurnTableItem>();
    public Text m_haveCount;

    /// <summary>
    /// Guards the start button against a second press while the wheel turns; it is cleared when a
    /// draw starts and set again by RefreshTurnCount.
    /// </summary>
    public bool m_CanStart = true;

    private void Awake()
    {     
        // Child i gets config id i + 1, so the first slot shows LuckDrawConfig 1. itemList starts
        // empty, which keeps itemList[i] aligned with the item just added.
        for (int i = 0; i < drawItem.childCount; i++)
        {
            itemList.Add(
                new TurnTableItem(drawItem.GetChild(i)));

            itemList[i].InitConfig(
                SingletonBase<DataManager>.Instance.GetConfig<LuckDrawConfig>(i + 1)
                );
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        RefreshTurnCount(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.TurntableCount);
    }

    public override void OnClose()
    {
        base.OnClose();
        TSingleton<GartaLioCallback>.Instance.tryFullVideo(102);
    }

    void RefreshTurnCount(int count)
    {
        m_CanStart = true;
        m_haveCount.text = StringPool.Format("剩余次数：{0}", count);
    }

    public override void AddListener()
    {
        base.AddListener();
        m_startButton.onClick.AddListener(() =>
        {
            if (!m_CanStart)
                return;
            // With no spins left, the button offers an ad, and the reward callback calls
            // GetGift(5) and refreshes the main screen and the count.
            if (SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.TurntableCount <= 0)
            {
                SingletonBase<UIManager>.Instance.OpenPanel<WelfarePanel>(5);
                SingletonBase<UIManager>.Instance.GetScript<WelfarePanel>().Init("观看广告免费获得2次机会！"
                    , (panel) =>
                    {
                        TSingleton<GartaLioCallback>.Instance.showAd(AD_ID.DaZhuanPan,
                        () =>
                        {
                            SingletonBase<DataManager>.Instance.GetGift(5);
                            ViewUpdate.AllUpdate();
                            RefreshTurnCount(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.TurntableCount);
                            SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
                        },
                        () =>
                        {
                            UIManager.UITip.PopTip("视频出错，检查网络");
                            SingletonBase<UIManager>.Instance.ClosePanel<WelfarePanel>();
                        }
                        );
                    },
                    (panel) =>
                    {
                        Debug.Log(((int)AD_ID.DaZhuanPan).ToString());
                    }
                    );
                return;
            }
            
            if (SingletonBase<TurnTableDataManager>.Instance.CanPlay())
            {
                Utils.PlayAudio(this, AudioEnum.大转盘启动音效);
                // Play() runs before StartLuckDraw, which reads GetPlayID() to choose the angle
                // the wheel stops at.
                SingletonBase<TurnTableDataManager>.Instance.Play();
                m_CanStart = false;
                // RefreshTurnCount is the finish callback. RotationTest reduces the turntable
                // count and passes the new value back, which also clears the m_CanStart lock.
                rotationTest.StartLuckDraw(RefreshTurnCount, closes);
                // Hides the close button and disables the second button for the spin; RotationTest
                // turns both back on once the result panel opens.
                closes[0].gameObject.SetActive(false);
                closes[1].interactable = false;
            }
        });
    }
}
