// Stand-in for the Unity engine: the Android Java bridge; every call prints "android: <owner>.<member>(<args>)".
using System;
using System.Globalization;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		readonly string owner;

		public AndroidJavaObject(string className)
		{
			owner = className;
		}

		internal static T Report<T>(string owner, string member, object[] args, string result)
		{
			Console.WriteLine("android: " + owner + "." + member + "(" + string.Join(", ", Array.ConvertAll(args, Format)) + ")");
			// Runnables passed as arguments are invoked at once on the calling thread here; Unity
			// instead hands them to Java as proxies that run when Java calls them.
			foreach (object arg in args)
			{
				(arg as AndroidJavaRunnable)?.Invoke();
			}
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(result) : default;
		}

		static string Format(object arg)
		{
			return arg == null ? "null" : arg is AndroidJavaRunnable ? "AndroidJavaRunnable" : Convert.ToString(arg, CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Report<object>(owner, methodName, args, null); }
		public T Call<T>(string methodName, params object[] args) { return Report<T>(owner, methodName, args, owner + "." + methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { return Report<T>(owner, methodName, args, owner + "." + methodName); }
		public T GetStatic<T>(string fieldName) { return Report<T>(owner, "GetStatic", new object[] { fieldName }, owner + "." + fieldName); }
		public override string ToString() { return owner; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return AndroidJavaObject.Report<int>("AndroidJNI", "AttachCurrentThread", new object[0], null);
		}
	}
}
