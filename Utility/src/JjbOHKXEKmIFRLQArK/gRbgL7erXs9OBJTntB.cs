// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
namespace JjbOHKXEKmIFRLQArK
{
    public static class gRbgL7erXs9OBJTntB
    {
        public static string JkasadZj6aU(int id)
        {
            return string.Empty;
        }

        public static bool RS2sajjb0pi(int id)
        {
            return false;
        }
    }
}
