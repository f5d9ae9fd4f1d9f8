// Stand-in for HiDebugTree's on-screen debug console (namespace HiDebugTree): there is no screen to
// draw it on, so Debuger takes its settings and shows nothing.
namespace HiDebugTree
{
    public static class Debuger
    {
        public static void SetFontSize(int size)
        {
        }

        public static void EnableOnScreen(bool enable)
        {
        }
    }
}
