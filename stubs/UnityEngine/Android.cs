// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/AndroidJavaObject): there is no
// Android device or Java VM here, so each call prints the Java call it would make and answers with
// an empty value (a field of an object type answers with a stand-in object, so calls can go on).
// A runnable handed to Java is run, as the UI thread would run it.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Console.WriteLine("Android: new " + className + "(" + Join(args) + ")");
        }

        static string Join(object[] args)
        {
            if (args == null) return "";
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                parts[i] = args[i] is object[] nested ? Join(nested) : args[i] is AndroidJavaRunnable ? "Runnable" : Convert.ToString(args[i]);
            return string.Join(", ", parts);
        }

        void Print(string kind, string member, object[] args)
        {
            Console.WriteLine("Android: " + kind + " " + m_ClassName + "." + member + "(" + Join(args) + ")");
        }

        static T Answer<T>(string className)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className);
            return default(T);
        }

        static void RunRunnables(object[] args)
        {
            if (args == null) return;
            foreach (object a in args)
                if (a is AndroidJavaRunnable r) r();
        }

        public void Call(string methodName, params object[] args) { Print("call", methodName, args); RunRunnables(args); }
        public T Call<T>(string methodName, params object[] args) { Print("call", methodName, args); return Answer<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Print("static call", methodName, args); RunRunnables(args); }
        public T CallStatic<T>(string methodName, params object[] args) { Print("static call", methodName, args); return Answer<T>(methodName); }
        public T Get<T>(string fieldName) { Print("get", fieldName, null); return Answer<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { Print("get static", fieldName, null); return Answer<T>(fieldName); }
        public void Set<T>(string fieldName, T val) { Print("set", fieldName, new object[] { val }); }
        public void SetStatic<T>(string fieldName, T val) { Print("set static", fieldName, new object[] { val }); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
