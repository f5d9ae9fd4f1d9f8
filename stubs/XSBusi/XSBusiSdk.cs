// Stand-in for com.xstone.android.xsbusi.XSBusiSdk of the Android business SDK: a plain stand-in of
// the ad, sign-in and game-account SDK. Fruit shop, red-packet beans, WeChat binding, withdrawals
// and records, all computed from the call and the account file (see XSAccount).
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.xstone.android.xsbusi
{
    public static class XSBusiSdk
    {
        /// <summary>Beans paid per red apple (fruit id 1).</summary>
        public const int RedAppleSellPrice = 100;
        /// <summary>Beans paid per golden apple (fruit id 2).</summary>
        public const int GoldenAppleSellPrice = 300;
        /// <summary>Status of a new withdraw record: under review.</summary>
        public const int StatusReviewing = 6;

        private static int SellPrice(int id)
        {
            return id == 1 ? RedAppleSellPrice : id == 2 ? GoldenAppleSellPrice : 0;
        }

        /// <summary>{"flowerShopConfs":[{"id":1,"sellPrice":100},{"id":2,"sellPrice":300}]}</summary>
        public static string getFruitShopConfig()
        {
            var confs = new JArray();
            foreach (int id in new[] { 1, 2 })
            {
                confs.Add(new JObject { ["id"] = id, ["sellPrice"] = SellPrice(id) });
            }
            return new JObject { ["flowerShopConfs"] = confs }.ToString(Formatting.None);
        }

        /// <summary>Adds price x count to the balance; replies sell {code, id, amount, msg}.</summary>
        public static void sellFruit(int id, int count)
        {
            int price = SellPrice(id);
            JObject data;
            if (price <= 0 || count <= 0)
            {
                data = new JObject { ["code"] = 1, ["id"] = id, ["amount"] = 0, ["msg"] = price <= 0 ? "水果不存在" : "售卖数量错误" };
            }
            else
            {
                int amount = price * count;
                XSAccount.Change(a => a.beans += amount);
                data = new JObject { ["code"] = 0, ["id"] = id, ["amount"] = amount, ["msg"] = string.Format("售卖成功，获得{0}红包币", amount) };
            }
            XSReply.Send(XSReply.Message("sell", data));
        }

        /// <summary>Takes amount from the balance when it covers it; returns the balance after.</summary>
        public static int payment(int source, int amount)
        {
            return XSAccount.Change(a =>
            {
                if (amount > 0 && a.beans >= amount)
                {
                    a.beans -= amount;
                }
                return a.beans;
            });
        }

        public static int getBeansAmount()
        {
            return XSAccount.Read(a => a.beans);
        }

        /// <summary>{"fjAccount":"n","withdrawConfigs":[{id,type,balance,redBeans,fjBeans,residue} x 9]}</summary>
        public static string getNewWithdrawConfig()
        {
            return XSAccount.Read(a =>
            {
                var configs = new JArray();
                foreach (XSTier t in a.tiers)
                {
                    configs.Add(JObject.FromObject(t));
                }
                var o = new JObject
                {
                    ["fjAccount"] = a.fjAccount.ToString(CultureInfo.InvariantCulture),
                    ["withdrawConfigs"] = configs,
                };
                return o.ToString(Formatting.None);
            });
        }

        /// <summary>True when the balance covers the cheapest tier that has attempts left.</summary>
        public static bool isWithdrawRedotShow()
        {
            return XSAccount.Read(a =>
            {
                XSTier cheapest = a.tiers.Where(t => t.residue > 0).OrderBy(t => t.redBeans).FirstOrDefault();
                return cheapest != null && a.beans >= cheapest.redBeans;
            });
        }

        public static bool isBonusShow()
        {
            return true;
        }

        /// <summary>Daily bonus shown on the entry: 0.01 yuan per level last reported, "0.00".</summary>
        public static string getBonusAmount()
        {
            return XSAccount.Read(a => (a.reportedLevel * 0.01m).ToString("0.00", CultureInfo.InvariantCulture));
        }

        public static void reportLevel(int level)
        {
            XSAccount.Change(a => a.reportedLevel = level);
        }

        public static bool isWXBind()
        {
            return XSAccount.Read(a => a.wxBound);
        }

        /// <summary>Binds WeChat; replies wxbind {code 0, msg "微信绑定成功"}.</summary>
        public static void wxBind()
        {
            XSAccount.Change(a => a.wxBound = true);
            XSReply.Send(XSReply.Message("wxbind", new JObject { ["code"] = 0, ["msg"] = "微信绑定成功" }));
        }

        /// <summary>
        /// Withdraws tier id. Replies withdraw {code, msg, refresh}; on success (code 0) the beans
        /// and vouchers of the tier are taken, one attempt used, a record added under review, and
        /// beans_add_sync {addAmount, userAmount} comes one frame before the withdraw reply.
        /// </summary>
        public static void withdraw(int id)
        {
            string[] replies = XSAccount.Change(a =>
            {
                XSTier t = a.FindTier(id);
                int code = 0;
                string msg;
                if (!a.wxBound)
                {
                    code = 1;
                    msg = "请先绑定微信";
                }
                else if (t == null)
                {
                    code = 2;
                    msg = "提现档位不存在";
                }
                else if (t.residue <= 0)
                {
                    code = 3;
                    msg = "当前金额提现次数不足！";
                }
                else if (a.beans < t.redBeans)
                {
                    code = 4;
                    msg = "余额不足，无法提现！";
                }
                else if (a.fjAccount < t.fjBeans)
                {
                    code = 5;
                    msg = string.Format("还需{0}福券，可通过观看视频获得！", t.fjBeans - a.fjAccount);
                }
                else
                {
                    msg = string.Format("提现{0}元申请成功，请耐心等待审核", t.balance);
                }
                string result = XSReply.Message("withdraw", new JObject { ["code"] = code, ["msg"] = msg, ["refresh"] = code == 0 });
                if (code != 0)
                {
                    return new[] { result };
                }
                a.beans -= t.redBeans;
                a.fjAccount -= t.fjBeans;
                t.residue--;
                a.records.Add(new XSRecord
                {
                    id = a.nextRecordId++,
                    date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    amount = t.balance + "元",
                    status = StatusReviewing,
                    msg = "审核中",
                    info = "提现申请已提交，预计1-3个工作日到账",
                });
                var sync = new JObject { ["addAmount"] = -t.redBeans, ["userAmount"] = a.beans };
                return new[] { XSReply.Message("beans_add_sync", sync), result };
            });
            XSReply.Send(replies);
        }

        /// <summary>
        /// Replies withdraw_record {code 0, data: all records newest first, msg}.
        /// </summary>
        public static void getWithdrawRecord(int maxId)
        {
            JArray data = XSAccount.Read(a => new JArray(a.records
                .OrderByDescending(r => r.id)
                .Select(r => JObject.FromObject(r))));
            XSReply.Send(XSReply.Message("withdraw_record", new JObject { ["code"] = 0, ["data"] = data, ["msg"] = "success" }));
        }
    }
}
