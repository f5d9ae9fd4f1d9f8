/*
 * Keyboard shortcuts checked each frame in Update. Holding O adds coins and interaction counts. P
 * plants once per press. LeftShift with W, C or X shows a tip, logs the current hour or opens
 * TipPanel. L grants two items and shows them in GetGoodsPanel. Shortcuts that change player data
 * call ViewUpdate.AllUpdate afterward.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    void Update()
    {
        //金币加100
        if (Input.GetKey(KeyCode.O))
        {
            // GetKey is true on every frame the key is held, so these amounts are added again each
            // frame, not once per press.
            SingletonBase<DataManager>.Instance.PlayerData.AddWaterCoin(100);
            SingletonBase<DataManager>.Instance.PlayerData.AddRedPacketCoin(100);
            SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.AddDefenseCount(1);
            SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.AddTurntableCount(1);
            SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.AddStealCount(1);
            ViewUpdate.AllUpdate();
        }

        //种一棵树
        if (Input.GetKeyDown(KeyCode.P))
        {
            SingletonBase<DataManager>.Instance.PlayerData.Plant(1);
            ViewUpdate.AllUpdate();
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                UIManager.UITip.PopTip("hhhhhhhhh");
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                Debug.Log(System.DateTime.Now.Hour);
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                SingletonBase<UIManager>.Instance.OpenPanel<TipPanel>();
            }
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            List<string> names = new List<string>();
            List<string> icons = new List<string>();
            List<PlayerData.ItemData> items = new List<PlayerData.ItemData>();
            PlayerData.ItemData spins = new PlayerData.ItemData();
            spins.Id = 4;
            spins.Count = 2;
            items.Add(spins);
            PlayerData.ItemData goldenApple = new PlayerData.ItemData();
            goldenApple.Id = 5;
            goldenApple.Count = 1;
            items.Add(goldenApple);
            for (int i = 0; i < items.Count; i++)
            {
                SingletonBase<DataManager>.Instance.PlayerData.AddItem(items[i].Id, PlayerData.ItemType.Other, items[i].Count);
                ItemConfig config = SingletonBase<DataManager>.Instance.GetConfig<ItemConfig>(items[i].Id);
                // Each label is the config name followed by x and the count. For example, item 4
                // gives Namex2 and item 5 gives Namex1.
                names.Add(string.Format("{0}x{1}", config.Name, items[i].Count));
                icons.Add(config.ResIcon);
            }
            (SingletonBase<UIManager>.Instance.OpenPanel<GetGoodsPanel>(UILayer.TipLayer) as GetGoodsPanel).InitShowInfo(items.Count, names, icons);
        }
    }
}
