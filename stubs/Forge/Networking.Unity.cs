// Stand-in for Forge Networking (BeardedManStudios): only the namespace BeardedManStudios.Forge.Networking.Unity is named (in PlayXiToViewController); no type of it is used.
namespace BeardedManStudios.Forge.Networking.Unity
{
    // A namespace from another assembly is only visible through a type in it.
    internal static class NamespaceMarker
    {
    }
}
