// Stand-in for UnityEngine's AndroidJavaClass/AndroidJavaObject: the Android device, a phone
// with no other package installed, not a store build and not an emulator. Calls that change
// the device (shortcut, uninstall) are printed as a user would see them.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
        public void Call(string methodName, params object[] args) { Act(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Act(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }

        T Answer<T>(string name, object[] args)
        {
            object result;
            switch (name)
            {
                case "isSystemPackage": result = false; break;       // no other package is installed
                case "isStoreVersion": result = false; break;
                case "checkEmulator": result = false; break;
                case "getString": result = SystemInfo.deviceUniqueIdentifier.Substring(0, 16); break;   // android_id
                case "checkAppSignature":
                case "doFingerprint": result = string.Empty; break; // a debug build is not signed for the store
                default: result = typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(name) : null; break;
            }
            return result is T t ? t : default(T);
        }

        void Act(string name, object[] args)
        {
            if (name == "createShortCut") Console.WriteLine("[device] shortcut created: " + args[0]);
            else if (name == "UninstallApplication") Console.WriteLine("[device] uninstall " + (args.Length > 0 ? args[0] : "this game") + ": not installed");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
