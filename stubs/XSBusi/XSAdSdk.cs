// Stand-in for com.xstone.android.xsbusi.XSAdSdk of the Android business SDK: a plain stand-in of
// the ad, sign-in and game-account SDK. Every rewarded video counts as watched to the end.
using Newtonsoft.Json.Linq;

namespace com.xstone.android.xsbusi
{
    public static class XSAdSdk
    {
        /// <summary>
        /// json: {"ad_id","ad_type","ad_source"}. Replies ad_play on the next frame and ad_over on
        /// the frame after, each with the request's fields.
        /// </summary>
        public static void showAd(string json)
        {
            JObject request;
            try
            {
                request = JObject.Parse(json ?? "{}");
            }
            catch (Newtonsoft.Json.JsonException)
            {
                request = new JObject();
            }
            var play = new JObject
            {
                ["ad_id"] = request["ad_id"] ?? "",
                ["ad_type"] = request["ad_type"] ?? "reward_video",
                ["ad_source"] = request["ad_source"] ?? "",
            };
            XSReply.Send(XSReply.Message("ad_play", play), XSReply.Message("ad_over", play.DeepClone() as JObject));
        }

        public static void onGameWindowShow(int source, int mode)
        {
        }

        public static void onGameWindowClose(int source, int mode)
        {
        }

        public static void tryFullVideo(int source)
        {
        }
    }
}
