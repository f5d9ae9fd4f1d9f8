// Stand-in for the Android business SDK com.xstone.android.xsbusi: a plain stand-in of the ad,
// sign-in and game-account SDK. This file holds its shared parts: the account kept as JSON under
// Application.persistentDataPath, the log of noted calls, and the reply channel to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.xstone.android.xsbusi
{
    /// <summary>One withdraw tier: amount in yuan, beans and vouchers it costs, attempts left.</summary>
    internal sealed class XSTier
    {
        public int id;
        public int type;
        public string balance;
        public int redBeans;
        public int fjBeans;
        public int residue;
    }

    /// <summary>One withdraw record, in the shape the game's WithdrawalRecord reads.</summary>
    internal sealed class XSRecord
    {
        public int id;
        public string date;
        public string amount;
        public int status;
        public string msg;
        public string info;
    }

    /// <summary>
    /// The player's account. Read from the file at each call and written back after each change,
    /// so a new persistentDataPath (or a deleted file) means a new account.
    /// </summary>
    internal sealed class XSAccount
    {
        public const string FileName = "xsbusi_account.json";
        public const int DefaultStartBeans = 500;
        public const int StartVouchers = 0;
        public const int BeansPerYuan = 10000;

        // The nine tiers: six newcomer tiers (type 1, one attempt each), then three others (type 2).
        private static readonly string[] TierYuan = { "0.3", "0.5", "1", "2", "5", "10", "20", "50", "100" };
        private static readonly int[] TierVouchers = { 0, 0, 2, 5, 10, 20, 0, 0, 0 };
        private const int NewcomerTiers = 6;
        private const int OtherTierResidue = 3;

        private static readonly object Gate = new object();

        public int beans;
        public int fjAccount;
        public bool wxBound;
        public int reportedLevel;
        public int nextRecordId = 1;
        public List<XSTier> tiers = new List<XSTier>();
        public List<XSRecord> records = new List<XSRecord>();

        public static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        /// <summary>Starting balance: env XSBUSI_START_BEANS, else 500.</summary>
        public static int StartBeans()
        {
            int n;
            string s = Environment.GetEnvironmentVariable("XSBUSI_START_BEANS");
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n >= 0 ? n : DefaultStartBeans;
        }

        public static XSAccount CreateNew()
        {
            var a = new XSAccount { beans = StartBeans(), fjAccount = StartVouchers };
            a.ResetTiers();
            return a;
        }

        public void ResetTiers()
        {
            tiers = new List<XSTier>();
            for (int i = 0; i < TierYuan.Length; i++)
            {
                decimal yuan = decimal.Parse(TierYuan[i], CultureInfo.InvariantCulture);
                tiers.Add(new XSTier
                {
                    id = i + 1,
                    type = i < NewcomerTiers ? 1 : 2,
                    balance = TierYuan[i],
                    redBeans = (int)(yuan * BeansPerYuan),
                    fjBeans = TierVouchers[i],
                    residue = i < NewcomerTiers ? 1 : OtherTierResidue,
                });
            }
        }

        public XSTier FindTier(int id)
        {
            return tiers.Find(t => t.id == id);
        }

        /// <summary>Reads the account (a new one when the file is missing or unreadable).</summary>
        public static T Read<T>(Func<XSAccount, T> query)
        {
            lock (Gate)
            {
                return query(Load());
            }
        }

        /// <summary>Reads the account, applies a change and writes it back.</summary>
        public static T Change<T>(Func<XSAccount, T> change)
        {
            lock (Gate)
            {
                XSAccount a = Load();
                T result = change(a);
                a.Save();
                return result;
            }
        }

        private static XSAccount Load()
        {
            XSAccount a = null;
            try
            {
                string path = FilePath;
                if (File.Exists(path))
                {
                    a = JsonConvert.DeserializeObject<XSAccount>(File.ReadAllText(path));
                }
            }
            catch (Exception)
            {
                a = null;
            }
            if (a == null)
            {
                // A new account is written at once, so its starting balance is read only once.
                a = CreateNew();
                if (!File.Exists(FilePath))
                {
                    a.Save();
                }
                return a;
            }
            if (a.tiers == null || a.tiers.Count == 0)
            {
                a.ResetTiers();
            }
            if (a.records == null)
            {
                a.records = new List<XSRecord>();
            }
            return a;
        }

        private void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }

    /// <summary>Replies sent to the GameObject "GartaLioCallback".</summary>
    internal static class XSReply
    {
        public static string Message(string action, JObject data)
        {
            return new JObject { ["action"] = action, ["jsonData"] = data }.ToString(Formatting.None);
        }

        /// <summary>
        /// Sends the messages to GartaLioCallback.callback, the first on the next frame and each
        /// further one on a frame after the one before. Their content is fixed now, at the call.
        /// </summary>
        public static void Send(params string[] messages)
        {
            SendFrom(messages, 0);
        }

        private static void SendFrom(string[] messages, int index)
        {
            if (index >= messages.Length)
            {
                return;
            }
            EngineHost.Post(() =>
            {
                // The next one is queued first, so a throwing handler does not stop the rest.
                SendFrom(messages, index + 1);
                GameObject go = GameObject.Find("GartaLioCallback");
                if (go != null)
                {
                    go.SendMessage("callback", messages[index]);
                }
            });
        }
    }
}
