// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
namespace Lookups
{
    public static class StringTable
    {
        public static string MXM2z0FZDJ(int id)
        {
            return string.Empty;
        }

        public static bool C9B2EGaLSB(int id)
        {
            return false;
        }
    }
}
