// Stand-in for HiDebugTree's on-screen debug console (namespace HiDebugTree): Debuger only keeps
// the settings it is given.
namespace HiDebugTree
{
    public static class Debuger
    {
        public static int FontSize { get; private set; }

        public static bool OnScreen { get; private set; }

        public static void SetFontSize(int size)
        {
            FontSize = size;
        }

        public static void EnableOnScreen(bool enable)
        {
            OnScreen = enable;
        }
    }
}
