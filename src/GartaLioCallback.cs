/*
 * Bridges the game to an Android SDK through four static Java classes. Outgoing requests such as
 * ads, withdrawals, binding, fruit selling and analytics go out through CallStatic. Replies come
 * back as JSON strings to callback, which switches on the action field. Requests that expect a
 * later reply first store their handlers in fields, and callback runs whatever handler is stored
 * at that moment, so a newer request replaces an older one's handlers. Parsed replies are kept in
 * fields and exposed through read-only properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GartaLioCallback : TSingleton<GartaLioCallback> {
    AndroidJavaClass androidJavaClass_GartaLio;
    AndroidJavaClass androidJavaClass_Storage;
    AndroidJavaClass androidJavaClass_AD;
    AndroidJavaClass androidJavaClass_BusiSdk;
    /// <summary>
    /// Set by showAd. Callback runs AdNoDo on ad_error and AdCanDo on ad_over, so only the pair
    /// from the most recent showAd is used.
    /// </summary>
    System.Action AdCanDo;
    System.Action AdNoDo;
    /// <summary>
    /// Set by wxBind and run by callback only when the wxbind reply message starts with the fixed
    /// success prefix.
    /// </summary>
    System.Action WxDo;
    /// <summary>
    /// Set by withdraw and run after every withdraw reply, whether it succeeded or failed.
    /// </summary>
    System.Action WithDrawDo;
    Action<int> beans_add_syncDo;
    NewWithdraw m_newWithdraw;
    public NewWithdraw newWithdraw { get { return m_newWithdraw; } }
    Packet<WithdrawalCallBack> m_withdrawalCallBack;
    public Packet<WithdrawalCallBack> withdrawalCallBack { get { return m_withdrawalCallBack; } }
    Packet<Withdrawal> m_withdrawal;
    public Packet<Withdrawal> withdrawal { get { return m_withdrawal; } }
    FruitsShop m_fruitsShop;
    public FruitsShop fruitsShop { get { return m_fruitsShop; } }
    Packet<FruitsSell> m_fruitsSell;
    public Packet<FruitsSell> fruitsSell { get { return m_fruitsSell; } }
    int m_beansAmount;
    public int beansAmount { get { return m_beansAmount; } }
    Packet<WXBind> m_wXBind;
    public Packet<WXBind> wXBind { get { return m_wXBind; } }
    Packet<QuotaEnvelopesCallBack> m_quotaEnvelopesCallBack;
    public Packet<QuotaEnvelopesCallBack> quotaEnvelopesCallBack { get { return m_quotaEnvelopesCallBack; } }
    /// <summary>
    /// Filled by getNewWithdrawConfig, which puts the first six configs here and any later ones in
    /// primaryNeedList. Both lists stay null until that method runs.
    /// </summary>
    List<WithdrawConfigs> m_newComeNeedList;
    public List<WithdrawConfigs> newComeNeedList { get { return m_newComeNeedList; } }
    List<WithdrawConfigs> m_primaryNeedList;
    public List<WithdrawConfigs> primaryNeedList { get { return m_primaryNeedList; } }


    /// <summary>
    /// Must run before any other member: every SDK call goes through the four Java class handles
    /// created here, and onGameLoadOver already uses the GartaLio handle.
    /// </summary>
    public void Init() {
        androidJavaClass_GartaLio = new AndroidJavaClass("com.xstone.android.xsbusi.GartaLio");
        androidJavaClass_Storage = new AndroidJavaClass("com.xstone.android.xsbusi.Storage");
        androidJavaClass_AD = new AndroidJavaClass("com.xstone.android.xsbusi.XSAdSdk");
        androidJavaClass_BusiSdk = new AndroidJavaClass("com.xstone.android.xsbusi.XSBusiSdk");

        // 初始化
        onGameLoadOver();
        Debug.Log("初始化sdk");
    }

    /// <summary>
    /// Parses the outer Package only to read action. Each branch hands the whole original string,
    /// not package.jsonData, to NetWorks for its own typed Packet parse. An action that matches no
    /// case does nothing.
    /// </summary>
    public void callback(string jsonCallbackData) {
        var package = JsonUtility.FromJson<Package>(jsonCallbackData);
        Debug.LogError("整包信息=>:" + jsonCallbackData);
        switch (package.action) {
            case "ad_play":
                Debug.LogError("视频播放=>ad_play");
                break;
            case "ad_error":
                Debug.LogError("视频播放错误=>ad_error");
                AdNoDo();
                break;
            case "ad_over":
                Debug.LogError("播放结束=>ad_over");
                AdCanDo();
                break;
            case "ad_cd":
                Debug.LogError("ad_cd=>无需处理，SDK会提示用户");
                break;
            case "beans_add_sync":
                Debug.LogError("账户红包币变化同步回调=>beans_add_sync");
                // Stores the parsed reply, so quotaEnvelopesCallBack exposes the latest
                // userAmount, and writes that amount into PlayerData before any handler runs.
                m_quotaEnvelopesCallBack = SingletonBase<NetWork>.Instance.NetWorks<Packet<QuotaEnvelopesCallBack>>(() => jsonCallbackData);
                Debug.LogError("同步玩家红包币：" + m_quotaEnvelopesCallBack.jsonData.userAmount);
                SingletonBase<DataManager>.Instance.PlayerData.SdkMakeRedPacketCoin(m_quotaEnvelopesCallBack.jsonData.userAmount);
                // This handler is stored only by withdraw, so a balance sync that arrives before any
                // withdraw call has no handler to run.
                beans_add_syncDo?.Invoke(m_quotaEnvelopesCallBack.jsonData.userAmount);
                break;
            case "sell":
                Debug.LogError("水果售卖回调=>sell");
                m_fruitsSell = SingletonBase<NetWork>.Instance.NetWorks<Packet<FruitsSell>>(() => jsonCallbackData);
                Debug.LogError(m_fruitsSell);
                // After a sale, asks the SDK whether the withdraw red dot should show.
                // isWithdrawRedotShow can only turn the dot on, never off.
                isWithdrawRedotShow();
                break;
            case "withdraw":
                Debug.LogError("提现回调=>withdraw");
                m_withdrawal = SingletonBase<NetWork>.Instance.NetWorks<Packet<Withdrawal>>(() => jsonCallbackData);
                // The message pops up for every reply. Only code 0 counts as success, and any
                // other code sends the failure event. WithDrawDo runs in both cases.
                UIManager.UITip.PopTip(m_withdrawal.jsonData.msg.ToString());
                if (m_withdrawal.jsonData.code == 0) {
                    onEvent("cashPopInBtnSucCli");
                    Debug.LogError("提现成功");
                }
                else {
                    onEvent("cashPopInBtnFailCli");
                    Debug.LogError("提现失败");
                }
                Debug.LogError(m_withdrawal);
                WithDrawDo();
                break;
            case "withdraw_record":
                Debug.LogError("提现记录回调=>withdraw_record");
                // The reply is stored before WithDrawRecordPanel opens, so withdrawalCallBack
                // already holds these records when the panel appears.
                m_withdrawalCallBack = SingletonBase<NetWork>.Instance.NetWorks<Packet<WithdrawalCallBack>>(() => jsonCallbackData);
                Debug.LogError(m_withdrawalCallBack);
                SingletonBase<UIManager>.Instance.OpenPanel<WithDrawRecordPanel>(UILayer.TipLayer);
                break;
            case "wxbind":
                Debug.LogError("微信绑定回调=>wxbind");
                m_wXBind = SingletonBase<NetWork>.Instance.NetWorks<Packet<WXBind>>(() => jsonCallbackData);
                Debug.LogError(m_wXBind);
                // Success is judged by the message's text prefix, not by a code. Any other message
                // is shown as a tip, and WxDo is not run.
                if (m_wXBind.jsonData.msg.StartsWith("微信绑定成功")) {
                    WxDo();
                }
                else {
                    UIManager.UITip.PopTip(m_wXBind.jsonData.msg);
                }
                break;
            case "toast":
                Debug.LogError("通用消息提示=>toast");
                // The toast payload is parsed and shown but not stored.
                UIManager.UITip.PopTip(SingletonBase<NetWork>.Instance.NetWorks<Packet<Toast>>(() => jsonCallbackData).jsonData.msg);
                isWithdrawRedotShow();
                break;
            case "withdraw_redot":
                Debug.LogError("提现按钮红点回调=>withdraw_redot");
                // Turns the main panel's red point on directly, without asking
                // isWithdrawRedotShow.
                SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().m_RedPoint.SetActive(true);
                break;
        }

    }



    /// <summary>
    /// 游戏Load完成
    /// </summary>
    public void onGameLoadOver() {
        androidJavaClass_GartaLio.CallStatic("onGameLoadOver");
    }

    /// <summary>
    /// 统计打点
    /// </summary>
    /// <param name="eventId">打点 ID</param>
    public void onEvent(string eventId) {
        androidJavaClass_GartaLio.CallStatic("onEvent", eventId);
        Debug.LogError($"发送打点==>action:{eventId}");
    }

    /// <summary>
    /// 统计打点
    /// </summary>
    /// <param name="eventId">打点 ID</param>
    /// <param name="jsonData">额外信息</param>
    public void onEvent(string eventId, string jsonData) {
        // Wraps jsonData as the string field source and serializes that, so jsonData travels
        // escaped inside another object. For example, jsonData a gives {"source":"a"}.
        EventSource eventSource = new EventSource() {
            source = jsonData,
        };
        androidJavaClass_GartaLio.CallStatic("onEvent", eventId, JsonUtility.ToJson(eventSource));
    }

    /// <summary>
    /// 打开一个本地界面
    /// </summary>
    /// <param name="pageName">页面名称</param>
    public void startLocalPage(string pageName) {
        androidJavaClass_GartaLio.CallStatic("startLocalPage", pageName);
    }

    /// <summary>
    /// 获取当前服务器时间
    /// </summary>
    public long currentTime() {
        long res = androidJavaClass_GartaLio.CallStatic<long>("currentTime");
        Debug.LogError("当前时间戳=>" + res);
        return res;
    }

    /// <summary>
    /// 判断网络是否正常连通
    /// </summary>
    public bool isNetworkAvailable() {
        bool res = androidJavaClass_GartaLio.CallStatic<bool>("isNetworkAvailable");
        Debug.LogError("网络是否正常连通=>" + res.ToString());
        return res;
    }

    /// <summary>
    /// 判断服务是否正常连通
    /// </summary>
    public bool isServiceReady() {
        bool res = androidJavaClass_GartaLio.CallStatic<bool>("isServiceReady");
        Debug.LogError("服务是否正常连通=>" + res.ToString());
        return res;
    }



    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="aD_ID"> 广告来源 默认为1 必须填写</param>
    /// <param name="canDo"> 观看有效回调 回调通知游戏发放奖励</param>
    /// <param name="noDo"> 无效回调 回调提示观看时间不够</param>
    public void showAd(AD_ID aD_ID, System.Action canDo, System.Action noDo) {
        // The handlers are replaced before the SDK call, so a reply to this request runs them. The
        // handlers from an earlier showAd are dropped.
        AdCanDo = canDo;
        AdNoDo = noDo;
        // Both ad_id and ad_source hold the enum's integer value as text. For a value of 1 the
        // JSON is {"ad_id":"1","ad_type":"reward_video","ad_source":"1"}.
        var json = JsonUtility.ToJson(new ADConfig() {
            ad_id = ((int)aD_ID).ToString(),
            ad_type = "reward_video",
            ad_source = ((int)aD_ID).ToString()
        });
        androidJavaClass_AD.CallStatic("showAd", json);
    }

    /// <summary>
    /// Banner广告的弹窗的开
    /// </summary>
    /// <param name="source"> 广告来源 默认为1 必须填写</param>
    /// <param name="mode"> 显示方式 默认为0 必须填写 
    /// 0：表示不算弹窗间隔和弹窗频控, 游戏自己调用时传0，
    /// 1：表示统计弹窗间隔和弹窗频控，原有弹窗逻辑不改必须填写</param>
    public void onGameWindowShow(int source, int mode) {
        androidJavaClass_AD.CallStatic("onGameWindowShow", source, mode);
        Debug.LogError($"Banner广告的弹窗的开=>{source},{mode}");
    }
    /// <summary>
    /// Banner广告的弹窗的关
    /// </summary>
    /// <param name="source"> 广告来源 默认为1 必须填写</param>
    /// <param name="mode"> 显示方式 默认为0 必须填写  
    /// 0：表示不算弹窗间隔和弹窗频控, 游戏自己调用时传0，
    /// 1：表示统计弹窗间隔和弹窗频控，原有弹窗逻辑不改必须填写</param>
    public void onGameWindowClose(int source, int mode) {
        androidJavaClass_AD.CallStatic("onGameWindowClose", source, mode);
        Debug.LogError($"Banner广告的弹窗的关=>{source},{mode}");
    }

    /// <summary>
    /// 全屏视频
    /// </summary>
    /// <param name="source"> 广告来源</param>
    public void tryFullVideo(int source) {
        androidJavaClass_AD.CallStatic("tryFullVideo", source);
    }



    /// <summary>
    /// 获取用户红包币
    /// </summary>
    public int getBeansAmount() {
        // Caches the SDK value so beansAmount returns the last fetched amount. The beans_add_sync
        // branch does not update this cache.
        m_beansAmount = androidJavaClass_BusiSdk.CallStatic<int>("getBeansAmount");
        Debug.LogError("获取红包豆数值=>" + m_beansAmount);
        return m_beansAmount;
    }
    /// <summary>
    /// 获取提现配置
    /// </summary>
    public NewWithdraw getNewWithdrawConfig() {
        // Any exception in this block goes to the catch branch. That includes a failing SDK call,
        // a failing parse, or an fjAccount that Int32.Parse cannot read as a number.
        try {
            var res = androidJavaClass_BusiSdk.CallStatic<string>("getNewWithdrawConfig");
            // The SDK string is captured in res first. The lambda only logs it and returns it to
            // NetWorks for parsing.
            m_newWithdraw = SingletonBase<NetWork>.Instance.NetWorks<NewWithdraw>(() => { Debug.LogError("提现配置接口=>" + res); return res; });
            SingletonBase<DataManager>.Instance.PlayerData.SetCardStock(Int32.Parse(m_newWithdraw.fjAccount));
            m_newComeNeedList = new List<WithdrawConfigs>();
            m_primaryNeedList = new List<WithdrawConfigs>();
            Debug.LogError("m_newWithdraw.withdrawConfigs.Count:" + m_newWithdraw.withdrawConfigs.Count);
            // The index decides the group: indices 0 to 5 go to newComeNeedList and 6 onward go to
            // primaryNeedList. Nine configs split into six and three. Four configs all land in
            // newComeNeedList, and primaryNeedList stays empty.
            for (int i = 0; i < m_newWithdraw.withdrawConfigs.Count; i++) {
                if (i >= 6) {
                    m_primaryNeedList.Add(m_newWithdraw.withdrawConfigs[i]);
                }
                else {
                    m_newComeNeedList.Add(m_newWithdraw.withdrawConfigs[i]);
                }
            }
            return m_newWithdraw;
        }
        catch {
            // Builds a local config of nine entries, sets card stock from its fjAccount of 0, and
            // passes 0 to SdkMakeRedPacketCoin. The fallback object is returned, but m_newWithdraw
            // is not assigned here, so newWithdraw keeps whatever value it held before.
            Debug.LogError("发生高危状况==>生成假数据");
            fallbackWithdraw = new NewWithdraw();
            fallbackWithdraw.fjAccount = "0";
            // Recreated here so that repeated catch runs do not pile up entries from earlier runs.
            fallbackConfigs = new List<WithdrawConfigs>();
            fallbackWithdraw.withdrawConfigs = new List<WithdrawConfigs>();
            // The six entries with residue 1 and type 1 take indices 0 to 5 and go to
            // newComeNeedList. The three with residue 0 and type 2 take indices 6 to 8 and go to
            // primaryNeedList.
            AddFallbackConfig("0.3", 0, 0, 0, 1, 1);
            AddFallbackConfig("0.5", 0, 0, 0, 1, 1);
            AddFallbackConfig("1", 0, 0, 0, 1, 1);
            AddFallbackConfig("1.5", 0, 0, 0, 1, 1);
            AddFallbackConfig("3", 0, 0, 0, 1, 1);
            AddFallbackConfig("15", 0, 0, 0, 1, 1);
            AddFallbackConfig("300", 0, 0, 0, 0, 2);
            AddFallbackConfig("500", 0, 0, 0, 0, 2);
            AddFallbackConfig("1000", 0, 0, 0, 0, 2);
            fallbackWithdraw.withdrawConfigs.AddRange(fallbackConfigs);
            SingletonBase<DataManager>.Instance.PlayerData.SetCardStock(Int32.Parse(fallbackWithdraw.fjAccount));
            SingletonBase<DataManager>.Instance.PlayerData.SdkMakeRedPacketCoin(0);
            m_newComeNeedList = new List<WithdrawConfigs>();
            m_primaryNeedList = new List<WithdrawConfigs>();
            Debug.LogError("m_newWithdraw.withdrawConfigs.Count:" + fallbackWithdraw.withdrawConfigs.Count);
            for (int i = 0; i < fallbackWithdraw.withdrawConfigs.Count; i++) {
                if (i >= 6) {
                    m_primaryNeedList.Add(fallbackWithdraw.withdrawConfigs[i]);
                }
                else {
                    m_newComeNeedList.Add(fallbackWithdraw.withdrawConfigs[i]);
                }
            }
            return fallbackWithdraw;
        }
    }
    /// <summary>
    /// Set only by the catch branch of getNewWithdrawConfig, and rebuilt on each such run.
    /// </summary>
    NewWithdraw fallbackWithdraw;
    List<WithdrawConfigs> fallbackConfigs;
    /// <summary>
    /// Each call appends to fallbackConfigs. The list must be freshly created before a batch, or
    /// entries from an earlier batch carry over.
    /// </summary>
    void AddFallbackConfig(string balance,int fjBeans,int id,int redBeans,int residue,int type) {
        WithdrawConfigs newWC = new WithdrawConfigs();
        newWC.balance = balance;
        newWC.fjBeans = fjBeans;
        newWC.id = id;
        newWC.redBeans = redBeans;
        newWC.residue = residue;
        newWC.type = type;
        fallbackConfigs.Add(newWC);
    }
    /// <summary>
    /// 是否展示提现按钮红点
    /// </summary>
    /// <returns></returns>
    public bool isWithdrawRedotShow() {
        // Only a true result changes the UI, by calling OpenRed on the main panel. False leaves
        // the red point as it is.
        bool res = androidJavaClass_BusiSdk.CallStatic<bool>("isWithdrawRedotShow");
        if (res) {
            SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().OpenRed();

        }
        return res;
    }
    /// <summary>
    /// 红包提现
    /// </summary>
    /// <param name="id">提现配置ID</param>
    public void withdraw(int id, Action onWithdraw, Action<int> onBeansSync) {
        // Both handlers are stored before the SDK call. The withdraw reply later runs onWithdraw.
        // Every beans_add_sync runs onBeansSync, since callback does not check which request it
        // belongs to, until a later withdraw replaces it.
        WithDrawDo = onWithdraw;
        beans_add_syncDo = onBeansSync;
        androidJavaClass_BusiSdk.CallStatic("withdraw", id);
    }

    /// <summary>
    /// 获取红包提现记录
    /// </summary>
    /// <param name="maxId">=0 代表获取第一页提现记录</param>
    public void getWithdrawRecord(int maxId) {
        // Nothing is returned here. Callback's withdraw_record branch is where such records are
        // stored and the record panel is opened.
        androidJavaClass_BusiSdk.CallStatic("getWithdrawRecord", maxId);
    }

    /// <summary>
    /// 检查微信是否绑定
    /// </summary>
    /// <returns></returns>
    public bool isWXBind() {
        bool res = androidJavaClass_BusiSdk.CallStatic<bool>("isWXBind");
        Debug.LogError("检查微信是否绑定接口=>" + res.ToString());
        return res;
    }
    /// <summary>
    /// 微信绑定
    /// </summary>
    /// <param name="action"> 绑定成功回调</param>
    public void wxBind(Action action) {
        // The event is sent before the handler is stored, and WxDo is replaced on every call.
        onEvent("WX_BIND");
        WxDo = action;
        androidJavaClass_BusiSdk.CallStatic("wxBind");
    }

    /// <summary>
    /// 每日分红入口的开关 （是否展示入口）
    /// </summary>
    /// <returns></returns>
    public bool isBonusShow() {
        bool res = androidJavaClass_BusiSdk.CallStatic<bool>("isBonusShow");
        return res;
    }
    /// <summary>
    /// 每日分红接口--入口的金额显示
    /// </summary>
    /// <returns></returns>
    public String getBonusAmount() {
        String res = androidJavaClass_BusiSdk.CallStatic<String>("getBonusAmount");
        Debug.LogError("每日分红接口--入口的金额显示=>" + res);
        return res;
    }

    /// <summary>
    /// 上传玩家关卡等级
    /// </summary>
    /// <param name="level"></param>
    public void reportLevel(int level) {
        androidJavaClass_BusiSdk.CallStatic("reportLevel", level);
    }

    /// <summary>
    /// 获取水果商店配置
    /// </summary>
    public FruitsShop getFruitShopConfig() {
        // The SDK read runs inside the delegate given to NetWorks. The parsed shop is cached in
        // m_fruitsShop for the fruitsShop property.
        m_fruitsShop = SingletonBase<NetWork>.Instance.NetWorks<FruitsShop>(() => { var res = androidJavaClass_BusiSdk.CallStatic<string>("getFruitShopConfig"); Debug.LogError("水果商店配置接口=>" + res); return res; });
        // Reads flowerShopConfs.Count directly, so the parsed shop must have that list set.
        Debug.Log("+++++++++++" + m_fruitsShop.flowerShopConfs.Count);
        return m_fruitsShop;
    }
    /// <summary>
    /// 水果售卖
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    public void sellFruit(int id, int count) {
        // The outcome of the sale is not returned here. Callback's sell branch stores it in
        // fruitsSell.
        androidJavaClass_BusiSdk.CallStatic("sellFruit", id, count);
        Debug.LogError("触发水果售卖接口");
    }

    /// <summary>
    /// 支付扣除玩家金币
    /// </summary>
    /// <param name="source"></param>
    /// <param name="amount"></param>
    public int Payment(int source, int amount) {
        var i = androidJavaClass_BusiSdk.CallStatic<int>("payment", source, amount);
        Debug.LogError("扣除金币==》" + i);
        return i;
    }







    #region UMeng统计
    public struct PlayPoint {
        public string action;
        public string source;
        public PlayPoint(string _action, string _source) {
            action = _action;
            source = _source;
        }
    }
    #endregion

    /// <summary>
    /// 调用游戏接口的参数全包
    /// </summary>
    public class Package {
        /// <summary>
        /// Callback uses action to pick its branch. It does not read jsonData, because each branch
        /// re-parses the whole string.
        /// </summary>
        public string action;
        public string jsonData;
    }

    /// <summary>
    /// 游戏加载包
    /// </summary>
    public class GameLoadPackage {
        public string userId;
        public string wx_uname;
        public string wx_uavatar;
        public string pp_ver;
    }

    /// <summary>
    /// 广告配置
    /// <param name="ad_id"></param>
    /// <param name="ad_type"></param>
    /// <param name="ad_source"></param>
    /// </summary>
    public class ADConfig {
        public string ad_id;
        public string ad_type;
        public string ad_source;
    }

    /// <summary>
    /// Marked Serializable so that JsonUtility.ToJson in onEvent writes the source field.
    /// </summary>
    [Serializable]
    public struct EventSource {
        [SerializeField]
        public string source;
    }

}
