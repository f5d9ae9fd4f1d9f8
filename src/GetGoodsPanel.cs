/*
 * Shows reward entries one at a time: the first entry's text and icon fill slot 0, and the rest
 * wait in m_strList and m_imagePathList, with m_count holding how many are left. OnClose reopens
 * this panel after 0.1 seconds with the waiting entries, so each close reveals the next one until
 * m_count reaches 0. InitWinLuckDrawInfo starts this path with one entry built from the turn-table
 * config, after granting the award.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 领取礼包界面
/// </summary>
public class GetGoodsPanel : UIPanelBase
{
    //文本
    public List<Text> textList;
    //图片
    public List<Image> imageList;
    //掉落的数量
    private int m_count;

    /// <summary>
    /// Entries held back for later opens; cleared and refilled on each InitShowInfo call.
    /// </summary>
    List<string> m_strList = new List<string>();
    List<string> m_imagePathList = new List<string>();
    public override void AddListener()
    {
        base.AddListener();
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }
    
    public override void OpenAudio()
    {
        Utils.PlayAudio(this, AudioEnum.奖励音效);
    }
    /// <summary>
    /// 初始化转盘信息
    /// </summary>
    public void InitWinLuckDrawInfo()
    {
        // A null config logs an error and returns before GiveAward, so no award is granted and
        // nothing is shown.
        LuckDrawConfig playConfig = SingletonBase<TurnTableDataManager>.Instance.GetPlayConfig();
        if (playConfig == null)
        {
            Debug.LogError("-----123-----------");
            return;
        }
        SingletonBase<TurnTableDataManager>.Instance.GiveAward();
        InitShowInfo(1, new string[] { playConfig.Name + " X " + playConfig.Number }, new string[] { playConfig.ResPicture });
       
    }

    /// <summary>
    /// 关闭显示所有的信息
    /// </summary>
    public void CloseAllInfo()
    {
        // Hides exactly three slots, so textList and imageList each need at least three elements.
        for (int i = 0; i < 3; i++)
        {
            textList[i].gameObject.SetActive(false);
            imageList[i].gameObject.SetActive(false);
        }
    }

    public override void OpenAni()
    {
        
    }
    /// <summary>
    /// 初始化显示信息
    /// </summary>
    /// <param name="count"></param>
    /// <param name="strList"></param>
    /// <param name="imagePathList"></param>
    public void InitShowInfo(int count, List<string> strList, List<string> imagePathList)
    {
        // ToArray copies the lists first. OnClose passes m_strList and m_imagePathList themselves,
        // and the array overload clears those before reading them.
        InitShowInfo(count,strList.ToArray(),imagePathList.ToArray());
    }

    public void InitShowInfo(int count, string[] strList, string[] imagePathList)
    {
        m_count = count;
        // A count of 0 only resets m_count and leaves whatever was shown before.
        if (count == 0)
        {
            return;
        }
        //先隐藏所有的显示
        CloseAllInfo();
        m_strList.Clear();
        m_imagePathList.Clear();
        // Example: count 3 with entries A, B, C shows A, queues B and C, and leaves m_count at 2.
        // The next close shows B and leaves 1, and the one after shows C and leaves 0.
        for (int i = 0; i < count; i++)
        {
            if (i == 0)
            {
                textList[i].gameObject.SetActive(true);
                imageList[i].gameObject.SetActive(true);
                textList[i].text = strList[i];
                imageList[i].sprite = SingletonBase<ResourcesManager>.Instance.LoadAsset<Sprite>("UIIcon/" + imagePathList[i]);
            }
            else
            {
                m_strList.Add(strList[i]);
                m_imagePathList.Add(imagePathList[i]);
            }
        }
        
        //减去已经展示的了
        m_count-= 1;
    }
    public override void OnClose()
    {
        base.OnClose();

        // The delay lets the close finish before the same panel is reopened; with m_count at 0
        // nothing reopens.
        Utils.Delay(this, 0.1f, () =>
        {
            if (m_count > 0)
            {
                SingletonBase<UIManager>.Instance.OpenPanel<GetGoodsPanel>(1);
                InitShowInfo(m_count, m_strList, m_imagePathList);
            }
        });
       
    }
    public override void CloseAni()
    {
        gameObject.SetActive(false);
    }
}
