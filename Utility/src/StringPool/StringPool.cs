// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
// Declared in namespace Database: the files calling StringPool.Get import only Database and
// System, and the name StringPool at the top level is the namespace of Strings.
namespace Database
{
    public static class StringPool
    {
        public static string Get(int id)
        {
            return string.Empty;
        }
    }
}
