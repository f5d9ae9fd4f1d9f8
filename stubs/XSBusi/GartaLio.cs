// Stand-in for com.xstone.android.xsbusi.GartaLio of the Android business SDK: a plain stand-in of
// the ad, sign-in and game-account SDK. Clock and service checks; statistics and page openings do
// nothing here.
using System;

namespace com.xstone.android.xsbusi
{
    public static class GartaLio
    {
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
        }

        public static void onEvent(string eventId)
        {
        }

        public static void onEvent(string eventId, string jsonData)
        {
        }

        public static void startLocalPage(string pageName)
        {
        }
    }
}
