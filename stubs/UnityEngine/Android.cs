// Stand-in for the phone's game activity and its ad network, reached in Unity through AndroidJavaClass:
// no ad is shown; each call writes one line naming it.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string mClassName;

        public AndroidJavaObject(string className) { mClassName = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[android] " + mClassName + "." + methodName + ": no ad is shown");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // "currentActivity" gives the game activity.
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(fieldName);
        }
    }
}
