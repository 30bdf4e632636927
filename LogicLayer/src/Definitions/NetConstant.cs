/*
 * Each constant's value is its own name; as public const, callers embed it at compile time.
 */
namespace Property
{
    /// <summary>
    /// 移动端应答的JSON键和结果值
    /// </summary>
    public static class NetConstant
    {
        public const string ResultCode = "ResultCode";
        public const string ErrorInfo = "ErrorInfo";
        public const string Datatable = "Datatable";
        public const string Success = "Success";
        public const string Error = "Error";
    }
}
