// Stand-in for BestHTTP: only its namespace is named (`using BestHTTP;` in ShopController); no type of it is used.
namespace BestHTTP
{
    // A namespace from another assembly is only visible through a type in it.
    internal static class NamespaceMarker
    {
    }
}
