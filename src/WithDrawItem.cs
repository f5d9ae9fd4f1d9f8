/*
 * Withdrawal record row. Init shows the amount and date strings, and CheckState turns the status
 * code into one visible label with its info text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现记录元素
/// </summary>
public class WithDrawItem : UIItemBase
{
    public GameObject[] m_ReviewLabel;
    
    public Text m_WithDrawCoinLabel;
    public Text m_WithDrawTime;

    public void Init(WithdrawalRecord withdrawalRecord){
        CheckState(withdrawalRecord);
        m_WithDrawCoinLabel.text = withdrawalRecord.amount;
        m_WithDrawTime.text = withdrawalRecord.date;
    }

    private void CheckState(WithdrawalRecord wr){
        GameObject go = null;
        // Statuses 1, 2 and 6 show labels 0, 1 and 2 with success, failure and under-review text.
        // m_ReviewLabel needs at least three entries, each with a Text component and a child named
        // Text.
        switch (wr.status)
        {
            case 1:
                go = OpenGameObj(0);
                go.GetComponent<Text>().text = "提现成功";
            break;
            case 2:
                go = OpenGameObj(1);
                go.GetComponent<Text>().text = "提现失败";
            break;
            case 6:
                go = OpenGameObj(2);
                go.GetComponent<Text>().text = "审核中";                
            break;
            default:
                OpenGameObj(-1);
            break;
        }
        // Any other status hides every label and leaves go null, so there is no label for the info.
        if (go != null)
            go.transform.Find("Text").GetComponent<Text>().text = wr.info;
    }
    //遍历出当前状态
    public GameObject OpenGameObj(int num)
    {
        GameObject target = null;
        // Activates only the label at num and hides the rest; -1, or any index past the array,
        // hides them all and returns null.
        for (int i = 0; i < m_ReviewLabel.Length;i++)
        {
            if(i == num)
            {   
                target = m_ReviewLabel[i];
                m_ReviewLabel[i].SetActive(true);
                Text info = m_ReviewLabel[i].transform.Find("Text").GetComponent<Text>();
                // Long info text wraps within the label's width and grows downward instead of
                // being cut off.
                info.horizontalOverflow = HorizontalWrapMode.Wrap;
                info.verticalOverflow = VerticalWrapMode.Overflow;
            }else{
                m_ReviewLabel[i].SetActive(false);
            }
        }
        return target;
    }
}
