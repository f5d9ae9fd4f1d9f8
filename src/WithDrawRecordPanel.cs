/*
 * Lists withdrawal records. On open, Init takes one pooled WithDrawItem per entry in the
 * callback's record data, parents it under m_ItemParent and fills it. Appending each item as the
 * last sibling keeps the records in data order. On close, each child is released back to the
 * GameObjectPool so the next open starts from an empty list.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithDrawRecordPanel : UIPanelBase
{
    public RectTransform m_ItemParent;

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
        Debug.LogError("++++++GartaLioCallback.Instance.withdrawalCallBack.jsonData.data.Count+++++" + TSingleton<GartaLioCallback>.Instance.withdrawalCallBack.jsonData.data.Count);
        if (TSingleton<GartaLioCallback>.Instance.withdrawalCallBack.jsonData.data.Count > 0)
        {
            for (int i = 0; i < TSingleton<GartaLioCallback>.Instance.withdrawalCallBack.jsonData.data.Count; i++)
            {
                // Only the first record's date is logged.
                if (i == 0)
                {
                    Debug.Log("????????????????==>" + TSingleton<GartaLioCallback>.Instance.withdrawalCallBack.jsonData.data[i].date);
                }
                var item = SingletonBase<GameObjectPool>.Instance.Get("Prefabs/UIPrefabs/WithDrawItem", m_ItemParent).GetComponent<WithDrawItem>();
                item.Init(TSingleton<GartaLioCallback>.Instance.withdrawalCallBack.jsonData.data[i]);
                item.transform.SetAsLastSibling();
            }
        }
    }
}
