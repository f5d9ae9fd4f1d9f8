/*
 * Keeps the main screen's counters in step with PlayerData through static methods other panels can
 * call, such as StealAIPanel after a steal. Awake finds the text and image objects by name and
 * stores them in static fields, so RefreshCoin and AllUpdate work only after an instance has
 * woken. AllUpdate animates the water and red packet coin counts, updates the billboard,
 * per-watering cost, gift countdown and growth bar, then notifies red-dot listeners.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ViewUpdate : MonoBehaviour
{
    private static Text waterCountTxt;
    private static Text oneNeedCount;
    private static Text countGiftTxt;
    private static Image progressFilled;
    private static Text progressTxt;
    private static Text redpocketCoinCount;
    private static Text billboardTxt;

    private void Awake()
    {
        waterCountTxt = GameObject.Find("WaterCountTxt").GetComponent<Text>();
        oneNeedCount = GameObject.Find("OneNeedCount").GetComponent<Text>();
        countGiftTxt = GameObject.Find("CountGiftTxt").GetComponent<Text>();
        progressFilled = GameObject.Find("ProgressFilled").GetComponent<Image>();
        // Unlike the others, this one is searched under this object's transform and may stay null.
        progressTxt = Misc.findChild(transform, "ProgressText")?.GetComponent<Text>();
        redpocketCoinCount = GameObject.Find("RedpocketCoinCount").GetComponent<Text>();
        billboardTxt = GameObject.Find("BillboardTxt").GetComponent<Text>();
    }
    void Start()
    {
        redpocketCoinCount.text = "x" + SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin;
        AllUpdate();
    }

    /// <summary>
    /// 刷新红包币显示
    /// </summary>
    public static void RefreshCoin()
    {
        redpocketCoinCount.text = "x" + SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin;
    }

    /// <summary>
    /// 一大堆需要在主面板需要刷新的变量
    /// </summary>
    public static void AllUpdate()
    {
        //水滴
        Utils.DOFloat(waterCountTxt, SingletonBase<DataManager>.Instance.PlayerData.WaterCoin, 0.5f, "", "g");
        //公告板
        billboardTxt.text = SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.BoardContent;
        //每浇水需要的红包币
        if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID != 0)
        {
            // Skipped with no seed (id 0), leaving the last shown cost in place.
            oneNeedCount.text = StringPool.Format("浇{0}g",
                SingletonBase<DataManager>.Instance.GetConfig<PlantConfig>(SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID).OneNum);
        }
        //每日浇水十杯礼包领取次数
        if (SingletonBase<DataManager>.Instance.PlayerData.WateringCount < PlayerData.BoxWateringCount)
        {
            // Shows the waterings still needed for the gift; if BoxWateringCount were 10 and
            // WateringCount 7, it reads 3.
            countGiftTxt.text = StringPool.Format("还差<color=#FF2E4A>{0}</color>次可以领取",
                PlayerData.BoxWateringCount - SingletonBase<DataManager>.Instance.PlayerData.WateringCount);
        }
        else
        {
            countGiftTxt.text = "可领取";
        }

        //树成长进度条
        progressFilled.DOFillAmount(SingletonBase<DataManager>.Instance.PlayerData.CalculateProgress() * 0.01f, 0.2f).OnComplete(() =>
        {
            progressTxt.text = GetProgressTip();
        });

        //红包币
        Utils.DOFloat(redpocketCoinCount, SingletonBase<DataManager>.Instance.PlayerData.RedPacketCoin, 0.5f, "x");

        UpdateRedDot();
    }
    //红点
    static void UpdateRedDot()
    {
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.StealWatering);
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.StealDynamic);
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.HaveFruit);
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.CountBox);
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.DaliyGift);
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.BigTurnTable);
    }
    private static string GetProgressTip()
    {
        // The whole bar's parent is hidden at zero progress and shown otherwise.
        if (progressFilled.fillAmount == 0)
        {
            progressFilled.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            progressFilled.transform.parent.gameObject.SetActive(true);
        }
        // Two decimals: a fill of 0.4567 shows 45.67%.
        return string.Format("{0}%", (progressFilled.fillAmount * 100).ToString("f2"));//  f后面跟的数字是小数点后保留几位
    }
}
