// Stand-in for the Facebook SDK for Unity: Facebook.Unity.FacebookDelegate<T>.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);
}
