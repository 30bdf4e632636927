// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
namespace Utility
{
    public static class StringTable
    {
        public static string Get(int id)
        {
            return string.Empty;
        }
    }
}
