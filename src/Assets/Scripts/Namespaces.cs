// Namespaces that ShopController and TaiXiuController name with `using` and no type of which is used.
namespace Stores
{
}

namespace SYSAZA.plugin
{
}

namespace AssemblyCSharp
{
}
