// Stand-in for the string-hiding table that held the resource key names of this assembly.
// It decodes nothing: every key comes back empty.
namespace Strings
{
    internal static class KeyTable
    {
        internal static string juxOmOeYq(int id)
        {
            return string.Empty;
        }
    }
}
