// Stand-in for UnityEngine (not Unity): AndroidJavaClass/AndroidJavaObject (no Android host: calls are printed).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_Name;

        internal AndroidJavaObject(string name)
        {
            m_Name = name;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        /// <summary>
        /// Prints the call and returns default(T), where Unity invokes the Java method and returns
        /// its result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return default(T);
        }

        // A static object field gives an object whose calls print too; anything else is default.
        public T GetStatic<T>(string fieldName)
        {
            Console.Out.WriteLine("[Android] " + m_Name + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_Name + "." + fieldName);
            }
            return default(T);
        }

        private void Print(string methodName, object[] args)
        {
            string list = string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString()));
            Console.Out.WriteLine("[Android] " + m_Name + "." + methodName + "(" + list + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
