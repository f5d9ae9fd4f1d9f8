// Stand-in for the Unity engine: UnityEngine.Networking (nothing of it is called; the namespace must exist for `using`).
namespace UnityEngine.Networking
{
    internal static class NetworkingPlaceholder
    {
    }
}
