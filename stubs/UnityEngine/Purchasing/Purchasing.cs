// Stand-in for Unity IAP: only its namespace is named (`using UnityEngine.Purchasing;` in TaiXiuController); no type of it is used.
namespace UnityEngine.Purchasing
{
    // A namespace from another assembly is only visible through a type in it.
    internal static class NamespaceMarker
    {
    }
}
