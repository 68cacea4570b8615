// Stand-in for the Facebook SDK for Unity: Facebook.Unity.InitDelegate.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
