// Stand-in for the Unity engine: built-in components (Camera, Canvas, AudioSource, ParticleSystem) and RectTransformUtility.
namespace UnityEngine
{
    /// <summary>
    /// A camera that looks along +z at its own x and y: one world unit is one screen pixel, and the
    /// camera's position is the centre of the screen.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.SceneObjects(false, false))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
        public bool overrideSorting;
        public int sortingOrder;

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.GetComponent<Canvas>() != null) return false;
                }
                return true;
            }
        }
    }

    /// <summary>Plays nothing; tells whether a clip was set playing.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip c, float volumeScale = 1f)
        {
        }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play(bool withChildren = true)
        {
        }
    }

    /// <summary>Screen and rect conversions; with no camera a world point is taken as a screen point (an overlay canvas).</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = screenPoint;
            if (cam != null) world += cam.transform.position - new Vector3(Screen.width / 2f, Screen.height / 2f);
            localPoint = rect != null ? (Vector2)rect.InverseTransformPoint(world) : (Vector2)world;
            return true;
        }
    }
}
