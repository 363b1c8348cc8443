using System;
using System.Threading;
using Nova.Equipment.Protocol;
using Nova.IO.Port;
using Nova.Lct.Framework.Common.Other;
using Nova.LCT.Message.Client;
using Nova.Message.Common;

namespace PD
{
    /// <summary>
    /// Reads from the cards through the proxy the program hands it.
    /// </summary>
    public class ApplicationService
    {
        private static readonly ApplicationService s_instance = new ApplicationService();

        public static ApplicationService Instance()
        {
            return s_instance;
        }

        /// <summary>
        /// The program's proxy to the controllers.
        /// </summary>
        public ILCTServerBaseProxy ServerProxy { get; set; }

        /// <summary>
        /// Reads len bytes at addr of the target and waits for the reply. Null when the proxy
        /// refuses the request or the reply is not a success.
        /// </summary>
        public byte[] CommonReceiveCommand(SoftwareSystemType systemType, DataType dataType, string portName, DeviceTypes deviceType,
            byte senderIndex, byte portIndex, ushort scanBoardIndex, int addr, TimeSpan timeout, string tag, int len, string arg12, int arg13)
        {
            byte[] data = null;
            AutoResetEvent locker = new AutoResetEvent(false);
            PackageRequestReadData request = new PackageRequestReadData(portName, senderIndex, portIndex, scanBoardIndex,
                (ushort)(addr >> 16), (ushort)addr, len, null, (sender, e) =>
                {
                    if (e.Request.PackResult == PackageResults.Success && e.Request.CommResult == CommResults.Ok && e.Request.AckCode == 0)
                    {
                        data = ((PackageRequestReadData)e.Request).ReplyData;
                    }
                    locker.Set();
                });
            if (!ServerProxy.SendRequestReadData(request))
            {
                return null;
            }
            locker.WaitOne();
            return data;
        }
    }
}
