/*
 * Game entry point. Awake initializes the SDK callback, DataManager and RedDotManager before
 * caching PlayerData, then finds the two cameras and hands the root object to UIManager. It opens
 * the loading and main panels, loads the fruit shop config, sets the red packet coin from the SDK
 * beans amount and schedules a first-run tip. Player data is saved on destroy, pause, focus change
 * and quit.
 */
using DG.Tweening;
using HiDebugTree;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;


public class Main : MonoBehaviour
{
    public static Main Instance;
    private GameObject m_GameRoot;      // 游戏根节点
    private Camera m_MainCamera;        // 主摄像机
    private Camera m_UICamera;          // UI摄像机
    public GameObject GameRoot => m_GameRoot;   
    public Camera MainCamera => m_MainCamera;
    public Camera UICamera => m_UICamera;

    public PlayerData m_PlayerData;


    private void Awake()
    {       
        // With the Unity logger disabled, the Debug.Log calls below produce no output.
        Debug.unityLogger.logEnabled = false;


        TSingleton<GartaLioCallback>.Instance.Init();
        SingletonBase<DataManager>.Instance.Init();
        SingletonBase<RedDotManager>.Instance.Initialize();

        m_PlayerData = SingletonBase<DataManager>.Instance.PlayerData;


        // Only the first Main becomes Instance; a later one still runs the rest of Awake but does
        // not replace it.
        if (Instance == null)
        {
            Instance = this;
        }
        if (m_GameRoot == null)
        {
            m_GameRoot = gameObject;
        }
        if (m_MainCamera == null)
        {
            // Requires children at Cameras/MainCamera and Cameras/UICamera; Find returns null
            // otherwise, and GetComponent then throws.
            m_MainCamera = transform.Find("Cameras/MainCamera").GetComponent<Camera>();
        }
        if (m_UICamera == null)
        {
            m_UICamera = transform.Find("Cameras/UICamera").GetComponent<Camera>();
        }

        SingletonBase<UIManager>.Instance.Init(GameRoot);
        SingletonBase<TimeToRefreshManager>.Instance.Init();
        SingletonBase<UIManager>.Instance.OpenPanel<LoadingPanel>(1);
        SingletonBase<UIManager>.Instance.OpenPanel<MainGamePanel>(0);
        Application.targetFrameRate = 30;
        Application.runInBackground = true;

        for (int i = 0; i < 10; i++)
        {
            Debug.Log(i);
            if (i >= 5)
            {
                break;
            }
        }
        Debug.Log("???");

        // The fruit shop config is fetched here; FruitShopPanel later indexes
        // fruitsShop.flowerShopConfs by position.
        TSingleton<GartaLioCallback>.Instance.getFruitShopConfig();
        Debug.Log(TSingleton<GartaLioCallback>.Instance.fruitsShop.flowerShopConfs.Count);

        SingletonBase<DataManager>.Instance.PlayerData.SdkInitRedPacketCoin(TSingleton<GartaLioCallback>.Instance.getBeansAmount());

        Debug.Log(TSingleton<GartaLioCallback>.Instance.getBeansAmount());

        if (!TSingleton<GartaLioCallback>.Instance.isNetworkAvailable() || !TSingleton<GartaLioCallback>.Instance.isServiceReady())
        {
            UIManager.UITip.PopTip("时间网络服务连接失败！");
        }
        TSingleton<GartaLioCallback>.Instance.isWithdrawRedotShow();
        // The key is written right away, so the tip shown 3 s later is scheduled only on the first
        // run on this device.
        if (!PlayerPrefs.HasKey("FirstLogin"))
        {
            Utils.Delay(this, 3f, () =>
            {
                SingletonBase<UIManager>.Instance.OpenPanel<TipPanel>(5);
            });
            PlayerPrefs.SetInt("FirstLogin", 0);
        }
       
    }
    // Start is called before the first frame update
    void Start()
    {
        Utils.PlayAudio(this, AudioEnum.主界面配乐);
    }


    private void OnDestroy()
    {
        SingletonBase<DataManager>.Instance.SaveData();
    }

    private void OnApplicationPause(bool pause)
    {
        // Saves on both pause and resume, and likewise on focus gain and loss, because the flag is
        // not checked.
        SingletonBase<DataManager>.Instance.SaveData();
    }

    private void OnApplicationFocus(bool focus)
    {
        SingletonBase<DataManager>.Instance.SaveData();
    }

    private void OnApplicationQuit()
    {
        SingletonBase<DataManager>.Instance.SaveData();
    }

    private void OpenHiDebug()
    {
        Debuger.SetFontSize(25);
        Debuger.EnableOnScreen(true);



    }
}
