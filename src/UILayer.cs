/// <summary>
/// 界面层级（Canvas的sortingOrder）
/// Panels open at 0-5 and the guide at 2000.
/// </summary>
public static class UILayer
{
    /// <summary>
    /// 提示层：奖励、提现记录等弹窗，在所有面板之上，新手引导之下
    /// </summary>
    public const int TipLayer = 100;
}
