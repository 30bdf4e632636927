/*
 * Fixed port numbers for each service role, plus numeric codes classifying commands by category
 * and by direction.
 */
namespace SystemDicts
{
    /// <summary>
    /// 程序运行端口枚举
    /// </summary>
    public enum Enum_ApServicePort
    {
        命令服务端口 = 8080,
        文件服务端口 = 8081,
        门店代理配置端口 = 8082,
        门店代理命令端口 = 8083,
        门店代理文件端口 = 8084,
        分店用户界面端口 = 8090,
        取命令线程通知端口 = 8086,
        短信发送通知端口 = 8087,
        总店用户界面端口 = 8088,
        单店用户界面端口 = 8089,
        门店代理下行命令端口 = 8079
    }
    /// <summary>
    /// 命令类别枚举
    /// </summary>
    public enum Enum_CmdType
    {
        基础数据命令 = 1,
        /// <summary>
        /// Implicit values continue from the explicit 1, so this is 2 and the next member is 3.
        /// </summary>
        业务数据命令,
        其他数据命令
    }
    /// <summary>
    /// 操作指向枚举
    /// </summary>
    public enum Enum_CmdDirect
    {
        上行命令 = 1,
        /// <summary>
        /// Implicitly 2.
        /// </summary>
        下行命令
    }
}
