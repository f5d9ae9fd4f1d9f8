/*
 * Shows the player's tree dynamics: each open fetches DynamicItem objects from GameObjectPool
 * under m_ItemParent, and each close hands the children back to the pool.
 */
using UnityEngine;



public class DynamicPanel : UIPanelBase
{
    public RectTransform m_ItemParent;

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        Init();
    }

    public override void OnClose()
    {
        base.OnClose();
        for (int i = 0; i < m_ItemParent.childCount; i++)
        {
            SingletonBase<GameObjectPool>.Instance.Release(m_ItemParent.GetChild(i).gameObject);
        }
    }

    public override void Init()
    {
        base.Init();
        PlayerData.TreeDynamic data;
        int length = 0;
        foreach (var item in SingletonBase<DataManager>.Instance.PlayerData.GetTreeDynamicData)
        {
            // The post-increment stops the loop at the 32nd entry, so at most 31 items are shown:
            // length is 30 on the 31st entry, which passes, and 31 on the next.
            if (length++ > 30)
            {
                break;
            }
            data = item.Value;

            SingletonBase<GameObjectPool>.Instance.Get("Prefabs/UIPrefabs/DynamicItem", m_ItemParent).GetComponent<DynamicItem>().Init(data);
        }
    }
}
