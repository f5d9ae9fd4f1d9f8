/*
 * Shop row for one crop. Awake finds its child widgets by name and wires the sell button.
 * RefreshData shows a PlantConfig's name, icon, minimum price and the player's fruit count. A
 * click sells every fruit of that crop, redraws the row, starts the RedEnvelopes animation and
 * updates all views one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 作物商店Item
/// </summary>
public class FruitShopItem : MonoBehaviour
{
    //数据
    [SerializeField]
    private PlantConfig m_config;
    //显示
    private Text m_name;
    private Image m_icon;
    private Text m_price;
    private Text m_have;
    // 出售 按钮
    private Button m_sellButton;


    private string loadIconPath = "UIIcon/";

    /// <summary>
    /// Each lookup uses the recursive Misc.findChild, so a missing child name gives null and the
    /// following GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        //找组件
        m_name = Misc.findChild(transform, "NameLabel").GetComponent<Text>();
        m_icon = Misc.findChild(transform, "Icon").GetComponent<Image>();
        m_price = Misc.findChild(transform, "Price").GetComponent<Text>();
        m_have = Misc.findChild(transform, "HaveCount").GetComponent<Text>();
        m_sellButton = Misc.findChild(transform, "Button").GetComponent<Button>();
        // 添加监听
        AddListener();
    }

    public void RefreshData(PlantConfig config)
    {

        // The sell handler reads m_config, so this must run before the first click.
        m_config = config;
        m_name.text = config.Name;
        m_icon.sprite = SingletonBase<ResourcesManager>.Instance.LoadAsset<Sprite>(loadIconPath + config.ResPicture);
        m_price.text = config.PriceMin.ToString();
        m_have.text = SingletonBase<DataManager>.Instance.PlayerData.GetFruitCount(config.Id).ToString();
    }

    private void AddListener()
    {
        m_sellButton.onClick.AddListener(()=>{
            // 播放音效
            SingletonBase<AudioManager>.Instance.PlayMusic(AudioEnum.ui点击音效);


            // 调用售卖果实
            if (SingletonBase<DataManager>.Instance.PlayerData.GetFruitCount(m_config.Id) > 0)
            {
                // Passes the whole current count, so one sale empties the row; the count is read
                // again for display afterwards.
                SingletonBase<DataManager>.Instance.PlayerData.SellFruit(m_config.Id, SingletonBase<DataManager>.Instance.PlayerData.GetFruitCount(m_config.Id));
                // Fetches the config again from the PlantConfig table by Id instead of reusing
                // m_config.
                RefreshData(SingletonBase<DataManager>.Instance.GetConfig<PlantConfig>()[m_config.Id]);

                // 播放动画
                PlayAnimation();
                
                TSingleton<GartaLioCallback>.Instance.tryFullVideo(105);
                Utils.Delay(this, 1f, ()=>{
                    ViewUpdate.AllUpdate();
                });
                
            }
            else
            {
                UIManager.UITip.PopTip("没有果实啦~快去种植吧！");
            }
        });
    }

    private void PlayAnimation()
    {
        // 钱袋实例
        GameObject redEnvelopes = Resources.Load<GameObject>("Prefabs/UIPrefabs/RedEnvelopes");

        // The coroutine runs on this row, so it stops if the row is disabled or destroyed. It
        // moves from this row toward the RedIcon node found under the CanvasManager's transform.
        StartCoroutine(TSingleton<TipControl>.Instance.CreateObjectToMove(redEnvelopes, Misc.findChild(TSingleton<CanvasManager>.Instance.transform, "TipNode").transform, 5, Misc.findChild(TSingleton<CanvasManager>.Instance.transform, "RedIcon").transform, transform));
        
    }
}
