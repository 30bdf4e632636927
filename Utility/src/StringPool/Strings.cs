// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
namespace StringPool
{
    public static class Strings
    {
        public static string Get(int id)
        {
            return string.Empty;
        }
    }
}
