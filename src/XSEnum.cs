/// <summary>
/// Shared enumerations: tree growth stages, ad and source ids, panel kinds, gradient direction,
/// audio ids and red-dot kinds.
/// </summary>
public enum TreeState
{
    /// <summary>
    /// Stages run in growth order from 0 to 6.
    /// </summary>
    PlantEmpty = 0,
    PlantSprout,
    PlantUpgrowth,
    PlantBranchGrowth,
    PlantLeafGrowth,
    PlantFruit,
    PlantHavest,
}
public enum AD_ID
{
    JiaoShui = 1,
    DaZhuanPan,
    MeiRiLiBao,
    JinPinGuo,
    BaoXiang
}
public enum Source
{
    /// <summary>
    /// Two ranges: 1 to 5, then 101 to 106 by implicit increment.
    /// </summary>
    NoWater = 1,
    BigT,
    EveryDay,
    JinApple,
    BaoXiang,

    JiaoWater = 101,
    CloseBigT,
    Backhome,
    Apple,
    MaiApple,
    CloseShop,
   
}
public enum TaskCoroutineType
{
    TrainPanel1 = 0
}
public enum UIType
{
    Window,
    Panel,
    Item,
}

public enum GradientDir
{
    Horizontal,
    Vertical,
}


public enum AudioEnum
{
    /// <summary>
    /// Each member carries an explicit id from 1 to 10.
    /// </summary>
    ui点击音效 = 1,

    主界面配乐 = 2,

    可收获状态切换音效 = 3,

    奖励音效 = 4,

    成长音效 = 5,

    果实收获 = 6,

    浇水音效 = 7,

    红包币获得 = 8,

    大转盘启动音效 = 9,

    浇水 = 10,
}

public enum RedDotType 
{
	None,

	StealWatering,

	StealDynamic,

	HaveFruit,

	CountBox,

	DaliyGift,

	BigTurnTable,

}
