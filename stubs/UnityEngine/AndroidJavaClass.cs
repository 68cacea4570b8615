// Stand-in for the Unity engine: UnityEngine.AndroidJavaClass, as this project calls it.
namespace UnityEngine
{
    // There is no Android: a Java object asked for is a blank one named after its class, whose calls do nothing.
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            m_ClassName = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Blank<FieldType>(m_ClassName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Blank<ReturnType>(m_ClassName);
        }

        private static T Blank<T>(string className)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject { m_ClassName = className };
            }
            return default(T);
        }
    }
}
