// Stand-in for the message server and the controller hardware behind it (sender cards, their
// output ports and receiving cards). The devices come from ControllerDevices.xml beside the
// program; each device keeps register memory per (sender, output port, scan board, address):
// writes store their bytes, reads return what is stored, zeros where nothing was written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Nova.IO.Port;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;
using Nova.Message.Common;

namespace Nova.LCT.Message.UI.Client
{
    /// <summary>
    /// The program's proxy to the controllers: simulated devices with register memory.
    /// </summary>
    public class LCTServerMessageProxyAsyncDevice : ILCTServerBaseProxy
    {
        /// <summary>
        /// The settings file naming the devices, one EquipmentInfoMsg per port.
        /// </summary>
        public const string DeviceFileName = "ControllerDevices.xml";

        /// <summary>
        /// A write to this scan board reaches every board on the output port.
        /// </summary>
        private const ushort BroadcastScanBoard = SystemAddress.SCANBOARD_BROADCAST_ADDRESS;

        private List<EquipmentInfoMsg> _devices;
        private readonly Dictionary<(string, byte, byte, ushort, uint), (byte Value, long Order)> _memory =
            new Dictionary<(string, byte, byte, ushort, uint), (byte Value, long Order)>();
        private long _writeCount;

        public bool IsRegisted { get; private set; }
        public int HandshakeServerProviderInterval { get; set; }
        public object EquimentObject
        {
            get { return _devices; }
        }
        public Dictionary<string, EquipmentInfo> EquipmentTable { get; } = new Dictionary<string, EquipmentInfo>();
        /// <summary>
        /// Every device as found when it was connected.
        /// </summary>
        public Dictionary<string, EquipmentInfo> OriginalEquipmentTable { get; } = new Dictionary<string, EquipmentInfo>();

        #region 事件
        public event BeginPackageRequestEventHandler BroadcastBeginRequestEvent;
        public event CompletePackageRequestEventHandler BroadcastRecvedReplyEvent;
        public event NotifyRegisterErrEventHandler NotifyRegisterErrEvent;
        public event ConnectEquipmentEventHandler BeginConnectEquipment;
        public event ConnectEquipmentEventHandler CompleteConnectEquipment;
        public event EventHandler BeginConnectAllController;
        public event EventHandler CompleteConnectAllController;
        public event EventHandler EquipmentChangeEvent;
        #endregion

        /// <summary>
        /// Registers by reading the device list; without one NotifyRegisterErrEvent is raised.
        /// </summary>
        public void Initalize()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DeviceFileName);
            _devices = File.Exists(path) ? CommonMethed.DeserializeXml<List<EquipmentInfoMsg>>(File.ReadAllText(path)) : null;
            IsRegisted = _devices != null;
            if (!IsRegisted)
            {
                NotifyRegisterErrEvent?.Invoke(this, new NotifyRegisterErrorEventArgs("No device list in " + path));
            }
        }

        /// <summary>
        /// Unregisters and drops the connections; the devices keep their memory.
        /// </summary>
        public void Terminate()
        {
            IsRegisted = false;
            EquipmentTable.Clear();
            OriginalEquipmentTable.Clear();
        }

        public bool ConnectController()
        {
            if (!IsRegisted)
            {
                return false;
            }
            BeginConnectAllController?.Invoke(this, EventArgs.Empty);
            foreach (EquipmentInfoMsg device in _devices)
            {
                Connect(device);
            }
            CompleteConnectAllController?.Invoke(this, EventArgs.Empty);
            EquipmentChangeEvent?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool ConnectController(string port)
        {
            EquipmentInfoMsg device = IsRegisted ? _devices.Find(d => d.CommPort == port) : null;
            if (device == null)
            {
                return false;
            }
            Connect(device);
            EquipmentChangeEvent?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private void Connect(EquipmentInfoMsg device)
        {
            BeginConnectEquipment?.Invoke(this, new ConnectEquipmentEventArgs(device.CommPort));
            EquipmentInfo info = new EquipmentInfo
            {
                ModuleID = device.ModuleID,
                EquipTypeCount = device.EquipTypeCount,
                FirstSenderSN = device.FirstSenderSN,
                SenderName = device.SenderName,
                EquipmentInfoList = device.EquipmentInfoList,
                MaxCommuPackageSize = device.MaxCommuPackageSize,
            };
            EquipmentTable[device.CommPort] = info;
            OriginalEquipmentTable[device.CommPort] = info;
            CompleteConnectEquipment?.Invoke(this, new ConnectEquipmentEventArgs(device.CommPort));
        }

        /// <summary>
        /// Nothing here drops a connection, so there is nothing to reconnect.
        /// </summary>
        public bool SetAutoConnectSwitch(bool isOpen)
        {
            return true;
        }

        #region 通讯
        public bool SendRequestWriteData(PackageRequestWriteData pack)
        {
            return Send(pack, () =>
            {
                lock (_memory)
                {
                    _writeCount++;
                    for (int i = 0; i < pack.DataLength; i++)
                    {
                        _memory[(pack.PortName, pack.SenderIndex, pack.PortIndex, pack.ScanBoardIndex, pack.DestAddress + (uint)i)] = (pack.Data[i], _writeCount);
                    }
                }
            });
        }

        public bool SendRequestReadData(PackageRequestReadData pack)
        {
            return Send(pack, () =>
            {
                byte[] data = new byte[pack.DataLength];
                lock (_memory)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        // The board's own byte or the broadcast one, whichever was written last.
                        uint address = pack.DestAddress + (uint)i;
                        _memory.TryGetValue((pack.PortName, pack.SenderIndex, pack.PortIndex, pack.ScanBoardIndex, address), out var own);
                        _memory.TryGetValue((pack.PortName, pack.SenderIndex, pack.PortIndex, BroadcastScanBoard, address), out var all);
                        data[i] = all.Order > own.Order ? all.Value : own.Value;
                    }
                }
                pack.ReplyData = data;
            });
        }

        /// <summary>
        /// Refuses a request for a port not connected (no callback); otherwise does the work and
        /// completes the request on a pool thread.
        /// </summary>
        private bool Send(PackageRequest pack, Action work)
        {
            if (!EquipmentTable.ContainsKey(pack.PortName))
            {
                return false;
            }
            pack.BeginCallback?.Invoke(pack, EventArgs.Empty);
            BroadcastBeginRequestEvent?.Invoke(pack, EventArgs.Empty);
            ThreadPool.QueueUserWorkItem(state =>
            {
                work();
                pack.PackResult = PackageResults.Success;
                pack.CommResult = CommResults.Ok;
                pack.AckCode = 0;
                CompletePackageRequestEventArgs e = new CompletePackageRequestEventArgs(pack);
                pack.CompleteCallback?.Invoke(this, e);
                BroadcastRecvedReplyEvent?.Invoke(this, e);
            });
            return true;
        }

        // The devices here hold no files, memory areas, combined functions or special sessions:
        // those requests are refused.
        public bool SendRequestReadFile(PackageRequestReadFile pack)
        {
            return false;
        }

        public bool SendRequestWriteFile(PackageRequestWriteFile pack)
        {
            return false;
        }

        public bool SendRequestReadMemData(PackageRequestReadMemData pack)
        {
            return false;
        }

        public bool SendRequestWriteMemData(PackageRequestWriteMemData pack)
        {
            return false;
        }

        public bool SendCombinationRequest(PackageRequestCombination pack)
        {
            return false;
        }

        public bool SendStartRequestSpecialPacke(SpecialPackageRequest pack, out int result)
        {
            result = 0;
            return false;
        }

        public bool SendEndRequestSpecialPacke(SpecialPackageRequest pack, out int result)
        {
            result = 0;
            return false;
        }

        /// <summary>
        /// Requests complete as soon as they are taken, so nothing waits to be cancelled.
        /// </summary>
        public bool CancelServerAllSend()
        {
            return true;
        }

        public bool CancelServerSend(string portName)
        {
            return true;
        }
        #endregion
    }
}
