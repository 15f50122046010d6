namespace TELRELIN.Network
{
    /// <summary>
    /// 返回表的结果
    /// </summary>
    public enum NetworkError : int
    {
        /// <summary>
        /// Only Success is zero, so any nonzero code means the request did not complete.
        /// </summary>
        Success = 0,                            // 成功
        InvalidArguments = 1,           // 无效参数
        InvalidStatus = 2,              // 无效状态
        APIExcepted = 3,                // API异常
        Overflow = 4,                   // 上限
        NotFound = 5,                    //找不到目标
        SocketError = 6,                //连接出问题
    }

    /// <summary>
    /// 连接完之后返回的结果
    /// </summary>
    public enum ConnectedResult : int
    {
        /// <summary>
        /// Values are fixed explicitly so the codes keep their meaning if members are reordered.
        /// </summary>
        Success = 0,                    //成功
        TimeOut = 1,                    //超时
        Failure = 2,                    //失败
    }

    /// <summary>
    /// 连接的类型
    /// </summary>
    public enum EndPointType : int
    {
        /// <summary>
        /// Members after Unknown number implicitly from 1; inserting one shifts every later value.
        /// </summary>
        Unknown = 0,                    //未知
        Client_Dummy,                   //测试用
        Client_Android,                 //Android设备
        Client_iPhone,                  //iPhone设备
        Client_iPad,                    //iPad设备
        Client_Windows,                 //Windows客户端
        Server_Login,                   //登录服务器
        Server_Game,                    //游戏服务器
        Server_Database,                //数据库服务器
        Server_Account,                 //账户服务器
        /// <summary>
        /// One past the last real type, usable as the count or an upper bound.
        /// </summary>
        TypeEnd,
    }
}
