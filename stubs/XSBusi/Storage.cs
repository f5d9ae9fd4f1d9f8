// Stand-in for com.xstone.android.xsbusi.Storage of the Android business SDK: a plain stand-in of
// the ad, sign-in and game-account SDK. The game only creates a handle to this class and calls
// nothing on it, so it has no members.
namespace com.xstone.android.xsbusi
{
    public static class Storage
    {
    }
}
