// Stand-in for the start-up hook of the obfuscated build: it does nothing.
namespace Bootstrap
{
    public static class Initializer
    {
        public static void jxPpV45zPN9J8()
        {
        }
    }
}
