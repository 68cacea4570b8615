// Stand-in for the Unity engine: UnityEngine.AndroidJavaClass, as this project calls it.
namespace UnityEngine
{
    // There is no Android: a Java object asked for is a blank one whose calls do nothing.
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Blank<FieldType>();
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Blank<ReturnType>();
        }

        private static T Blank<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }
    }
}
