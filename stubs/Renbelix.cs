// Stand-in for the renbelix helper packages (renbelix.ui, renbelix.extensions): a plain stand-in,
// not rebuilt. The game imports these namespaces but uses nothing from them, so each only holds a
// placeholder type to make the namespace exist.
namespace renbelix.ui
{
    internal static class NamespacePlaceholder { }
}

namespace renbelix.extensions
{
    internal static class NamespacePlaceholder { }
}
