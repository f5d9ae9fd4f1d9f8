// Stand-in for com.xstone.android.xsbusi.GartaLio of the Android business SDK: a plain stand-in of
// the ad, sign-in and game-account SDK. Clock and service checks; statistics and page openings are
// only noted in Calls.
using System;
using System.Collections.Generic;

namespace com.xstone.android.xsbusi
{
    public static class GartaLio
    {
        /// <summary>
        /// The last noted calls of the whole SDK stand-in ("name arg ..."), oldest first, at most
        /// 500; cleared by EngineHost.Reset. Queries (balances, configs, checks) are not noted.
        /// </summary>
        public static readonly List<string> Calls = XSReply.Calls;

        public static long currentTime()
        {
            return DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        public static bool isNetworkAvailable()
        {
            return true;
        }

        public static bool isServiceReady()
        {
            return true;
        }

        public static void onGameLoadOver()
        {
            XSReply.Note("onGameLoadOver");
        }

        public static void onEvent(string eventId)
        {
            XSReply.Note("onEvent", eventId);
        }

        public static void onEvent(string eventId, string jsonData)
        {
            XSReply.Note("onEvent", eventId, jsonData);
        }

        public static void startLocalPage(string pageName)
        {
            XSReply.Note("startLocalPage", pageName);
        }
    }
}
