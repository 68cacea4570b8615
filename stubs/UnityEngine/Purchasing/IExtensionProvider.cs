// Stand-in for Unity IAP: UnityEngine.Purchasing.IExtensionProvider, as this project calls it.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
