using System;

namespace BRARARIO.MarsProxy.Mode
{
    /// <summary>

    /// 数据包结果

    /// </summary>

    [Serializable]
    public enum ReplyPackageResult
    {
        ok = 0,
        /// <summary>
        /// The implicit values after ok run from 1 (scrInfoErr) to 8 (paraErr).
        /// </summary>
        scrInfoErr,                  //屏信息错误
        recvErrResp,                 //接收到错
        hardwareExcp,                //硬件系统错
        lctRecvDataErr,              //数据接收错
        lctRecvFileErr,              //文件接收错
        notSupport,                    //设备不支持
        fileErr,                     //文件错
        paraErr,                     //参数错误
        /// <summary>
        /// A value of -1 means the underlying type is int, not byte.
        /// </summary>
        Failed = -1,
        /// <summary>
        /// 9 follows straight after paraErr (8). Inserting a member above it would shift the
        /// implicit values so they collide with 9.
        /// </summary>
        RaiseAnException = 9,
        DataError = 10,
        Cancelled=11,

        /// <summary>
        /// The codes 0xF9 to 0xFF form a separate high range, clear of the small codes.
        /// </summary>
        fileSendNotExist = 0xf9,//文件类型在下位机不存在
        deviceSpaceNoEnough = 0xFa,//下位机空间不足
        fileDataNotEnough = 0xFb,//下位机文件数据不足
        fileCrcErr = 0xFc,//下位机crc校验失败
        createCheckCodeError = 0xFd,//创建校验码失败
        unkonwn = 0xFe,//未知错误
        timeout = 0xFF,
    }
}
