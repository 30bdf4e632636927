/*
 * Paging event: handlers receive the requested page number and return an int.
 */
namespace UIForm.用户控件 
{
    public delegate int EventPagingHandler(EventPagingArg e);

    /// <summary>
    /// 分页事件参数：要显示的页号
    /// </summary>
    public class EventPagingArg : System.EventArgs
    {
        /// <summary>
        /// Only the constructor sets this.
        /// </summary>
        public int PageIndex { get; private set; }

        public EventPagingArg(int pageIndex)
        {
            PageIndex = pageIndex;
        }
    }
}
