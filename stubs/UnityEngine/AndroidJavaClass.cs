// Stand-in for the Unity engine: AndroidJavaClass, reaching the C# stand-in of the Java class by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    /// <summary>The C# class of the same full name (in any loaded assembly); CallStatic calls its public static method by name and argument count.</summary>
    public class AndroidJavaClass : IDisposable
    {
        private readonly Type m_Type;

        public AndroidJavaClass(string className)
        {
            // Looks for a C# type of that full name in the loaded assemblies, keeping the first
            // match, where Unity instead finds the Java class through JNI.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                m_Type = m_Type ?? asm.GetType(className, false);
            }
            if (m_Type == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        private object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (var m in m_Type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                var ps = m.GetParameters();
                if (m.Name != methodName || ps.Length != args.Length) continue;
                var converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    Type pt = ps[i].ParameterType;
                    converted[i] = args[i] == null || pt.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], pt);
                }
                try
                {
                    return m.Invoke(null, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw new AndroidJavaException(e.InnerException?.ToString() ?? e.ToString());
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_Type.FullName + "." + methodName + " with " + args.Length + " arguments");
        }

        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object value = Invoke(methodName, args);
            return value == null || value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Frees nothing here, unlike Unity, whose Dispose releases its Java class reference.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
