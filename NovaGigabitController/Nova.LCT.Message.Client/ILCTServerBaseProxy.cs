using System;
using System.Collections.Generic;
using Nova.Message.Common;



namespace Nova.LCT.Message.Client
{
    #region  控件通知相关事件
    /// <summary>
    /// 注册信息错误事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void NotifyRegisterErrEventHandler(object sender, NotifyRegisterErrorEventArgs e);

    /// <summary>
    /// Raised with the port name when connecting to one device starts or completes.
    /// </summary>
    public delegate void ConnectEquipmentEventHandler(object sender, ConnectEquipmentEventArgs e);

    #endregion

    /// <summary>
    /// 服务端
    /// </summary>
    public interface ILCTServerBaseProxy
    {
        /// <summary>
        /// 是否注册服务端成功
        /// </summary>
        bool IsRegisted { get; }

        /// <summary>
        /// 握手主控间隔时间
        /// </summary>
        int HandshakeServerProviderInterval { get; set; }
        /// <summary>
        /// 初始化
        /// </summary>
        void Initalize();
        /// <summary>
        /// 终止
        /// </summary>
        void Terminate();

        /// <summary>
        /// 与所有主控建立连接
        /// </summary>
        /// <returns></returns>
        bool ConnectController();
        /// <summary>
        /// Connects only the controller on the given port, while the overload without a port
        /// connects all of them.
        /// </summary>
        bool ConnectController( string port);


        /// <summary>
        /// Exposes an untyped object. Its type is not defined by this contract.
        /// </summary>
        object EquimentObject { get; }//模拟

        #region  通讯相关接口
        /// <summary>
        /// 发送读取实时数据请求
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        bool SendRequestReadData(PackageRequestReadData pack);

        /// <summary>
        /// 发送文件读取请求
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        bool SendRequestReadFile(PackageRequestReadFile pack);

        /// <summary>
        /// 发送读取Mem操作请求
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        bool SendRequestReadMemData(PackageRequestReadMemData pack);

        /// <summary>
        /// 发送设置实时数据请求
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        bool SendRequestWriteData(PackageRequestWriteData pack);

        /// <summary>
        /// 发送文件写入请求
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        bool SendRequestWriteFile(PackageRequestWriteFile pack);
        /// <summary>
        /// 发送写MEM操作请求
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        bool SendRequestWriteMemData(PackageRequestWriteMemData pack);

        /// <summary>
        /// 发送组合功能操作请求
        /// </summary>
        /// <returns></returns>
        bool SendCombinationRequest(PackageRequestCombination pack);
        /// <summary>
        /// 中止文件的传输
        /// </summary>
        /// <returns></returns>
        bool CancelServerAllSend();
        /// <summary>
        /// Cancels sending for one port only, while CancelServerAllSend covers all of them.
        /// </summary>
        bool CancelServerSend( string portName);

        /// <summary>
        /// 发送开始连续请求包
        /// </summary>
        /// <param name="pack"></param>
        /// <param name="result">连接时的结果</param>
        /// <returns></returns>
        bool SendStartRequestSpecialPacke( SpecialPackageRequest pack, out int result);
        /// <summary>
        /// 传输和升级完毕后，发送连接结束
        /// </summary>
        /// <param name="pack"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        bool SendEndRequestSpecialPacke( SpecialPackageRequest pack, out int result);



        #endregion

            #region  事件

        /// <summary>
        /// Broadcast when a package request starts.
        /// </summary>
        event BeginPackageRequestEventHandler BroadcastBeginRequestEvent;

        /// <summary>
        /// Broadcast when a reply to a request has been received.
        /// </summary>
        event CompletePackageRequestEventHandler BroadcastRecvedReplyEvent;

        /// <summary>
        /// 注册失败消息
        /// </summary>
        event NotifyRegisterErrEventHandler NotifyRegisterErrEvent;

        /// <summary>
        /// 连接具体设备
        /// </summary>
        event ConnectEquipmentEventHandler BeginConnectEquipment;
        /// <summary>
        /// 连接具体设备完毕
        /// </summary>
        event ConnectEquipmentEventHandler CompleteConnectEquipment;
        /// <summary>
        /// 开始连接所有主控
        /// </summary>
        event EventHandler BeginConnectAllController;

        /// <summary>
        /// Pairs with BeginConnectAllController and is raised when connecting to all controllers
        /// ends.
        /// </summary>
        event EventHandler CompleteConnectAllController;

        #endregion

        #region  功能表

        /// <summary>
        /// 设备表:key:comport值， value：EquipmentInfo
        /// </summary>
        Dictionary<string, EquipmentInfo> EquipmentTable { get; }

        #endregion

        /// <summary>
        /// 设置是否允许重新自动连接
        /// </summary>
        /// <param name="isOpen">true 自动连池</param>
        /// <returns></returns>

        bool SetAutoConnectSwitch(bool isOpen);

        /// <summary>
        /// 设备信息变化事件
        /// </summary>
        event EventHandler  EquipmentChangeEvent;


        }
}
