// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
namespace Belrinor.UrlModel
{
    /// <summary>
    /// A static class that holds only static readonly string fields. Each one is assigned once,
    /// when the type is first used, and cannot be reassigned, so callers can read them as values
    /// fixed for the life of the process.
    /// </summary>
    public static class DbConstant
    {
        /// <summary>
        /// Unlike const fields, static readonly values are read at run time, so assemblies compiled
        /// against this class see a changed value without being recompiled.
        /// </summary>
        public static readonly string E4EOQIVSC85XQPL7FQ = string.Empty;
        public static readonly string E4EOQIVSC85XQPL7FUV9CS8CbV0 = string.Empty;
        public static readonly string E4EOQIVSC85XQPL7FUVFA5 = string.Empty;
        public static readonly string E4EOQIVSC85XQPL7V2EC74138rm5PR = string.Empty;
        public static readonly string E4EOQIVSC85XQPL7V2EC744N = string.Empty;
        public static readonly string E4EOQIVSC85XQPL7W2T26ENJ4BUGEG1EXX2MST = string.Empty;
        public static readonly string E4EOQIVSC85XQPLB597E2VA = string.Empty;
        public static readonly string E4EOQIVSC85XQPLR12ZA25TZB0 = string.Empty;
        public static readonly string E4EOQIVSC85XQPLR12ZKXCBEWSL9EMH9L = string.Empty;
        public static readonly string E4EOQIVSC85XQPW8JUU82ABJZD8 = string.Empty;
        public static readonly string E4EOQIVSC85XQPW8JUU82ABR4PQSSAEV6 = string.Empty;
        public static readonly string OIOMMFUVRACSG423sajDMdc22bGHbre8 = string.Empty;
        public static readonly string OIOMMFUVRACSG423sajDMdc2ha7R = string.Empty;
    }
}
