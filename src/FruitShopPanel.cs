/*
 * Fruit shop list, rebuilt each time the object is enabled. Old rows are destroyed, then one
 * FruitShopItem row is loaded per PlantConfig after the config's Id and PriceMin are overwritten
 * from the SDK fruit shop list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 水果商店面板
/// </summary>
public class FruitShopPanel : UIPanelBase
{
    public Transform parentTransform;

    private static string loadPath = "Prefabs/UIPrefabs/";
    int Current;


    public override void AddListener()
    {
        base.AddListener();
    }

    private void OnEnable()
    {
        // Starts at -1 so the first increment in Init reads flowerShopConfs[0].
        Current = -1;
        Init(SingletonBase<DataManager>.Instance.GetConfig<PlantConfig>());
    }

    public void Init(Dictionary<int, PlantConfig> config)
    {
        ClearOldLoad();

        foreach (var item in config.Values)
        {
            // Configs are matched to flowerShopConfs by enumeration position, not by key, so the
            // SDK list needs at least as many entries as the dictionary.
            Current++;
            item.Id = TSingleton<GartaLioCallback>.Instance.fruitsShop.flowerShopConfs[Current].id;
            item.PriceMin = TSingleton<GartaLioCallback>.Instance.fruitsShop.flowerShopConfs[Current].sellPrice;
            SingletonBase<ResourcesManager>.Instance.LoadAsset<GameObject>(loadPath + "FruitShopItem", parentTransform).GetComponent<FruitShopItem>().RefreshData(item);
        }
    }
    private void ClearOldLoad()
    {
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            Destroy(parentTransform.GetChild(i).gameObject);
        }

    }

    public override void OnClose()
    {
        base.OnClose();
        TSingleton<GartaLioCallback>.Instance.tryFullVideo(106);
        // A FirstSellFruit value of 1 opens the guide step; setting it to 2 keeps later closes
        // from reopening it.
        if(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.FirstSellFruit == 1)
        {
            SingletonBase<UIManager>.Instance.OpenPanel<Guide>(2000);
            SingletonBase<UIManager>.Instance.GetScript<Guide>().Guide4();
            SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.FirstSellFruit = 2;
        }
    }

}
