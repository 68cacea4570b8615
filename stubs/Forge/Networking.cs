// Stand-in for Forge Networking (BeardedManStudios): only the namespace BeardedManStudios.Forge.Networking is named (in PlayXiToViewController); no type of it is used.
namespace BeardedManStudios.Forge.Networking
{
    // A namespace from another assembly is only visible through a type in it.
    internal static class NamespaceMarker
    {
    }
}
