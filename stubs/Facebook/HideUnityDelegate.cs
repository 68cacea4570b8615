// Stand-in for the Facebook SDK for Unity: Facebook.Unity.HideUnityDelegate.
namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(bool isUnityShown);
}
