// Stand-in for the string-hiding class of the upgrade program: its text (messages, file names,
// the trigger argument, the database passwords) is not part of the source. It decodes nothing
// and answers string.Empty for every id.
namespace StringTable
{
    internal static class Messages
    {
        internal static string qRvNYmUDP(int id)
        {
            return string.Empty;
        }
    }
}
