// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException).
// The host registers each Java class by name; calls reach the host's delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>A Java object: a set of named methods and fields.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly Dictionary<string, Action<object[]>> methods;
        internal readonly Dictionary<string, object> fields;

        public AndroidJavaObject(string className, Dictionary<string, Action<object[]>> methods, Dictionary<string, object> fields = null)
        {
            this.className = className;
            this.methods = methods;
            this.fields = fields ?? new Dictionary<string, object>();
        }

        public void Call(string methodName, params object[] args)
        {
            if (!methods.TryGetValue(methodName, out Action<object[]> m))
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " in " + className);
            m(args);
        }

        /// <summary>Releases the Java reference on a device; here there is none.</summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, AndroidJavaObject> classes = new Dictionary<string, AndroidJavaObject>();

        /// <summary>Host side: the class's static methods and fields.</summary>
        public static void Register(AndroidJavaObject javaClass) { classes[javaClass.className] = javaClass; }

        public AndroidJavaClass(string className) : base(className, Find(className).methods, Find(className).fields) { }

        static AndroidJavaObject Find(string className)
        {
            if (!classes.TryGetValue(className, out AndroidJavaObject c))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return c;
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        public T GetStatic<T>(string fieldName) { return (T)fields[fieldName]; }
    }
}
