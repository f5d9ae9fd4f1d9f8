/*
 * Seed shop entry. Awake finds the child named "Button" and hooks its click once, and OnEnable
 * sets the button's state from CurrentSeedID.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopItem : MonoBehaviour
{
    private int ItemID;

     Button m_plantButton;

    private void Awake()
    {
        m_plantButton = Misc.findChild(transform, "Button").GetComponent<Button>();
        AddListener();
    }

    private void OnEnable()
    {
        // Ids 0 and -1 are treated alike; only the last Utils.SetInteractable argument differs
        // between the two branches.
        if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 0 || SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == -1)
        {
            Utils.SetInteractable(m_plantButton, true, Color.white, false);
        }
        else
        {
            Utils.SetInteractable(m_plantButton, true, Color.white, true);
        }
    }

    private void AddListener()
    {
        m_plantButton.onClick.AddListener(() =>
        {
            // With seed id 0 or -1 a click does nothing. Any other id pops a tip asking the player
            // to let the current tree grow and bear fruit.
            if (SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == 0 || SingletonBase<DataManager>.Instance.PlayerData.CurrentSeedID == -1)
            {
                return;
            }
            else
            {
                UIManager.UITip.PopTip("专一一些，让当前种植的小树长大结果吧");
            }
        });
    }
}
