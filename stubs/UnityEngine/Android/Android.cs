// Stand-in for UnityEngine.Android and the Java bridge: there is no Android here, so no permission is held and Java calls return nothing.
using System;

namespace UnityEngine.Android
{
    public partial struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        /// <summary>
        /// Always false in this stub, unlike Unity on an Android device, which reports whether the
        /// user granted the permission.
        /// </summary>
        public static bool HasUserAuthorizedPermission(string permission) => false;
        public static void RequestUserPermission(string permission) { }
    }
}

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void Call(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T Get<T>(string fieldName) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
