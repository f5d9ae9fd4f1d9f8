// Stand-in for the Unity engine: Resources (views from Resources/*.json as prefabs, text assets, blank placeholders for art and sound).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;


        /// <summary>
        /// GameObject: the view file Resources/&lt;path&gt;.json built once as a prefab asset; TextAsset:
        /// Resources/&lt;path&gt;.json (or .txt, .bytes); other assets: a blank placeholder named after
        /// the path's last segment. A missing view or text gives null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = Load(path, typeof(GameObject)) as GameObject;
                return go != null ? go.GetComponent(type) : null;
            }
            string key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out var cached) && cached != null) return cached;
            Object result = null;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                result = ViewLoader.Load(path);
            }
            if (result == null && (type == typeof(TextAsset) || type == typeof(Object)))
            {
                foreach (var ext in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(Root, path + ext);
                    if (File.Exists(file))
                    {
                        result = new TextAsset(File.ReadAllBytes(file));
                        break;
                    }
                }
            }
            if (result == null && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object)
                && type != typeof(GameObject) && type != typeof(TextAsset))
            {
                result = (Object)Activator.CreateInstance(type, true);
            }
            if (result == null) return null;
            result.name = path.Substring(path.LastIndexOf('/') + 1);
            s_Cache[key] = result;
            return result;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        /// <summary>Done on the next frame.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest { m_Load = () => Load(path, type) };
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }
    }
}
