// Stand-in for the Unity engine (UnityEngine): the Android Java bridge. There is no Java side here:
// objects are made without error, every call does nothing and returns the type's default (null for
// objects), and a class lookup finds nothing (IntPtr.Zero).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		internal string className;

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void SetStatic<T>(string fieldName, T val) { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed class AndroidJNI
	{
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
	}

	public sealed class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName) { return IntPtr.Zero; }
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return IntPtr.Zero; }
	}
}
