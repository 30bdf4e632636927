namespace UIForm.用户控件 
{
    /// <summary>
    /// If several handlers are combined, invoking returns only the last handler's int.
    /// </summary>
    public delegate int EventPagingHandler(EventPagingArg e);
}
