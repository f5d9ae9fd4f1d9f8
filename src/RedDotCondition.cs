/*
 * Most methods are conditions that read counters from the player data held by the DataManager
 * singleton and return true when a counter is positive or has reached a threshold. RedDotManager
 * stores them by RedDotType and calls them with its object array, which none of them read.
 */
using UnityEngine;

/// <summary>
/// 红点条件
/// </summary>
public static class RedDotCondition
{
    /// <summary>
    /// No condition objects argument is read. NewChat is not registered in Initialize, so Check
    /// never consults it.
    /// </summary>
    public static bool NewChat(object[] objects)
    {
        return true;
    }

    public static bool StealWatering(object[] objects)
    {
        return SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.StealCount > 0;
    }

    public static bool StealDynamic(object[] objects)
    {
        return SingletonBase<DataManager>.Instance.PlayerData.GetTreeDynamicData.Count > 0;
    }

    public static bool HaveFruit(object[] objects)
    {
        // Only fruit ids 1 and 2 are counted; fruit under any other id does not light this dot.
        if (SingletonBase<DataManager>.Instance.PlayerData.GetFruitCount(1) > 0 || SingletonBase<DataManager>.Instance.PlayerData.GetFruitCount(2) > 0)
        {
            return true;
        }
        return false;
    }

    public static bool CountBox(object[] objects)
    {
        // The box is ready once the watering count reaches the shared threshold, so equal values
        // already return true.
        return SingletonBase<DataManager>.Instance.PlayerData.WateringCount >= PlayerData.BoxWateringCount;
    }

    public static bool DaliyGift(object[] objects)
    {
        return SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.DailyGiftCount > 0;
    }

    public static bool BigTurnTable(object[] objects)
    {
        return SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.TurntableCount > 0;
    }
}
