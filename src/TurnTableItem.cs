/*
 * Binds one wheel slot. The constructor looks up its Title, Count and Img children. InitConfig
 * writes the config name, writes the count as "x" plus Number (5 gives "x5") and sets the icon
 * loaded from "UIIcon/" plus ResPicture at native size, with the icon's local rotation reset.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TurnTableItem
{
    private Transform m_tf;
    private Text m_name;
    private Text m_count;
    private Image m_icon;

    LuckDrawConfig config;

    public TurnTableItem(Transform tf)
    {
        m_tf = tf;

        m_name = tf.Find("Title").GetComponent<Text>();
        m_count = tf.Find("Count").GetComponent<Text>();
        m_icon = tf.Find("Img").GetComponent<Image>();
    }

    public void InitConfig(LuckDrawConfig config)
    {
        m_name.text = config.Name;
        m_count.text = $"x{config.Number}";
        m_icon.sprite = SingletonBase<ResourcesManager>.Instance.LoadAsset<Sprite>("UIIcon/"+config.ResPicture);
        m_icon.SetNativeSize();

        Utils.ResetLocalRotation(m_icon.transform);
    }
}
