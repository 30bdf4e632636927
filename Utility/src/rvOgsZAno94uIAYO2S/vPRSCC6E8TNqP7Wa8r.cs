// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
namespace rvOgsZAno94uIAYO2S
{
    public static class vPRSCC6E8TNqP7Wa8r
    {
        public static string fSf9C9e17L(int id)
        {
            return string.Empty;
        }

        public static bool fgt9kcnlH5(int id)
        {
            return false;
        }
    }
}
