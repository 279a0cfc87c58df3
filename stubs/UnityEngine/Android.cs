// Stand-in for the Unity engine (Unity is the host and cannot run here): AndroidJavaObject and AndroidJavaClass.
// There is no Android here: each Java call is printed and answered plainly (a stand-in object, or the type's default).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
            : this(className)
        {
            Print("new " + className + "(" + Arguments(args) + ")");
        }

        private protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Print(className + "." + fieldName);
            return Answer<FieldType>(className + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Print(className + "." + methodName + "(" + Arguments(args) + ")");
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Print(className + "." + methodName + "(" + Arguments(args) + ")");
            return Answer<ReturnType>(className + "." + methodName + "()");
        }

        /// <summary>
        /// Unlike Unity, which reads the Java field or call result through JNI, this stub answers
        /// without Java. A string comes back empty, an AndroidJavaObject is a new one named after
        /// the call, and any other type gets its default.
        /// </summary>
        private static T Answer<T>(string what)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(what);
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)"";
            }
            return default(T);
        }

        private static string Arguments(object[] args)
        {
            return string.Join(", ", (args ?? new object[0]).Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a)));
        }

        private static void Print(string call)
        {
            Debug.Log("[Android] " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
