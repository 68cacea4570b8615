// Stand-in for the Facebook SDK for Unity: Facebook.Unity.HttpMethod.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET = 0,
    }
}
