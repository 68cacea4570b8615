// Stand-in for DOTween: only its namespace is named (`using DG.Tweening;` in ShopController); no type of it is used.
namespace DG.Tweening
{
    // A namespace from another assembly is only visible through a type in it.
    internal static class NamespaceMarker
    {
    }
}
