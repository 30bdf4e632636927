namespace UIForm.客户管理.短信中心
{
    /// <summary>
    /// 提醒消息
    /// </summary>
    public class En_提醒消息
    {
    }
}
