/*
 * Discovers controller hardware and keeps the controller registries in step with it on one
 * background worker. StartService stops any running worker and starts DoGetInfo. DoGetInfo first
 * probes every known device once through DoOnceGetInfoOneController and drops the devices that
 * fail. It then rebuilds the controller-info list and the MX/CX equipment lists from the rest and
 * raises ControllerDiscovered. After that it drains devices queued by AddNewDeviceInfo, registers
 * each one that answers, and raises AddController for it. Other helpers filter network adapters by
 * description, state and 5GbE registration, and two public handlers register Mars and UServer
 * controllers after a connect-all pass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Common.Log;
using Singleton;
using SI.ControllerMode;
using SI.ControllerMode.Event;
using SI.ControllerMode.NetWork;
using SI.ControllerMode.XxController;
using SI.ControllerMode._5G;
using BRARARIO.MarsProxy.Mars;
using BRARARIO.MarsProxy.Mode;
using System.Threading;


namespace BRARARIO.ControllerNetworkLayer
{
    public class XxControllerInfoService : AbstractService<XxControllerInfoService>
    {
        #region VAR

        private static string Tag = "XxControllerInfoService";
        
        /// <summary>
        /// The worker that runs DoGetInfo. It stays set after the worker returns on its own, which
        /// is why StopService also checks IsAlive.
        /// </summary>
        private Thread _deviceInfoThread = null;
        /// <summary>
        /// Devices reported after the initial scan. ConcurrentQueue lets AddNewDeviceInfo run on
        /// any thread while the worker dequeues. Items queued before StartService wait until the
        /// initial scan is done, and items queued after the worker has returned wait for the next
        /// StartService.
        /// </summary>
        private ConcurrentQueue<XxDeviceInfo> _newDeviceInfos = new ConcurrentQueue<XxDeviceInfo>();

        #endregion

        public void AddNewDeviceInfo(XxDeviceInfo deviceInfo)
        {
            _newDeviceInfos.Enqueue(deviceInfo);
        }

        public void StartService()
        {
            // Stopping first keeps at most one worker per instance, so one rebuild of the
            // registries never overlaps another.
            StopService();

            _deviceInfoThread = new Thread(DoGetInfo);
            // A background thread, so a worker that is still probing does not keep the process
            // alive on exit.
            _deviceInfoThread.IsBackground = true;
            _deviceInfoThread.Start();
        }
 
        public void StopService()
        {
            if (_deviceInfoThread != null && _deviceInfoThread.IsAlive)
            {
                // Thread.Abort can raise ThreadAbortException in the middle of a manager update,
                // leaving lists partly rebuilt. The next StartService rebuilds them from scratch.
                // Join waits until the abort, deferred during a native call, has ended the worker.
                _deviceInfoThread.Abort();
                _deviceInfoThread.Join();
                _deviceInfoThread = null;
            }
        }
        #region  单控硬件扫描专用

        /// <summary>
        /// The order matters. Failed devices are removed by Ip before the lists are rebuilt. The
        /// controller-info list is refilled before the equipment lists. ControllerDiscovered is
        /// raised only after both are complete. A controller whose mode is neither MX_Ethernet nor
        /// CX_Ethernet lands in the controller-info list but in no equipment list.
        /// </summary>
        private void DoGetInfo()
        {
            List<XxControllerInfo> controllerInfoList;
            List<XxDeviceInfo> toRemoveDeviceInfoList;
            DoOnceGetInfoOneController(out controllerInfoList, out toRemoveDeviceInfoList);

            foreach (var deviceInfo in toRemoveDeviceInfoList)
            {
                NormalSingleton<XxDeviceInfoManagerService>.Instance.RemoveDeviceInfo(deviceInfo.Ip);
            }

            // This replaces the previous scan's entries rather than merging with them, so a device
            // that failed this scan disappears from the list.
            NormalSingleton<XxControllerInfoManagerService>.Instance.Clear();
            
            foreach (XxControllerInfo controllerInfo in controllerInfoList)
            {
                NormalSingleton<XxControllerInfoManagerService>.Instance.AddControllerInfo(controllerInfo);
            }

            NormalSingleton<EquipmentManagerService>.Instance.ClearControllerReceiverCard();
            
            foreach (XxControllerInfo controllerInfo in controllerInfoList)
            {
                if (controllerInfo.ConnectionMode == EquipmentConnectionMode.MX_Ethernet)
                {
                    NormalSingleton<EquipmentManagerService>.Instance.AddMxController(controllerInfo); 
                }
                else if (controllerInfo.ConnectionMode == EquipmentConnectionMode.CX_Ethernet)
                {
                    NormalSingleton<EquipmentManagerService>.Instance.AddCxController(controllerInfo);
                }
            }

            var customEvent = new CustomEvent();
            customEvent.EventType = ControllerMode.Enum.CustomEventEnum.ControllerDiscovered;
            NormalSingleton<CustomEventCenter>.Instance.TriggerEvent(customEvent);

            while (true)
            {
                XxDeviceInfo deviceInfo;
                if (!_newDeviceInfos.TryDequeue(out deviceInfo))
                {
                    // After a failed TryDequeue, deviceInfo is null, so the worker returns as soon
                    // as it sees the queue empty. The 500 ms wait is reached only when an item was
                    // queued between the dequeue and the Count check.
                    if (deviceInfo == null && _newDeviceInfos.Count == 0)
                    {
                        return;
                    }

                    Thread.Sleep(500);
                    continue;
                }

                XxControllerInfo info;
                // A queued device is probed with true as the third argument. One that fails is
                // skipped without being removed from XxDeviceInfoManagerService, unlike in the
                // initial scan.
                if (!NormalSingleton<XxControllerInfoManagerService>.Instance.GetXxControllerHwInfo(deviceInfo, out info, true)) 
                { 
                    continue; 
                }
                
                // The device is added without a Clear, so the controllers from the initial scan
                // remain.
                NormalSingleton<XxControllerInfoManagerService>.Instance.AddControllerInfo(info);

                if (info.ConnectionMode == EquipmentConnectionMode.MX_Ethernet)
                {
                    NormalSingleton<EquipmentManagerService>.Instance.AddMxController(info); 
                }
                else if (info.ConnectionMode == EquipmentConnectionMode.CX_Ethernet)
                {
                    NormalSingleton<EquipmentManagerService>.Instance.AddCxController(info);
                }

                var evt = new CustomEvent();
                evt.EventType = ControllerMode.Enum.CustomEventEnum.AddController;
                // AddController is raised once per added device, while ControllerDiscovered was
                // raised once for the whole initial scan.
                NormalSingleton<CustomEventCenter>.Instance.TriggerEvent(evt);

                Thread.Sleep(50);
            }
        }
        
        /// <summary>
        /// Posts state 1 through MxPostCabinetStateOp to each known device whose registered
        /// controller uses MX_Ethernet. Devices with no controller entry or another mode are
        /// skipped, and a false result just moves on to the next device.
        /// </summary>
        private void UpdateMxControllerCabinetState()
        {
            foreach (var deviceInfo in NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList)
            {
                var controller = NormalSingleton<XxControllerInfoManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if(controller == null || !(controller.ConnectionMode == EquipmentConnectionMode.MX_Ethernet))
                    continue;
                if (!NormalSingleton<XxControllerCabinetController>.Instance.MxPostCabinetStateOp(deviceInfo.Ip, 1))
                {
                    continue;
                }
            }
        }
        
        /// <summary>
        /// Probes every known device with true and sorts each one into either the found list or the
        /// to-remove list, with no special case for the selected device. Both out lists are new on
        /// every call.
        /// </summary>
        private void DoOnceGetInfo(out List<XxControllerInfo> controllerInfoList, out List<XxDeviceInfo> toRemoveDeviceInfoList)
        {
            toRemoveDeviceInfoList = new List<XxDeviceInfo>();
            controllerInfoList = new List<XxControllerInfo>();

            foreach (var deviceInfo in NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList)
            {
                XxControllerInfo info;
                if (!NormalSingleton<XxControllerInfoManagerService>.Instance.GetXxControllerHwInfo(deviceInfo, out info, true))
                {
                    toRemoveDeviceInfoList.Add(deviceInfo);
                    continue;
                }
                controllerInfoList.Add(info);
            }
        }

        #endregion
        #region  单控硬件扫描专用

        /// <summary>
        /// Passes true as the third argument only for the device equal to
        /// SelectedEquipmentManager.ConnectionDevice and false for every other device. A failed
        /// probe in either case puts the device on the to-remove list. The output keeps the order
        /// of DeviceInfoList.
        /// </summary>
        private void DoOnceGetInfoOneController(out List<XxControllerInfo> controllerInfoList, out List<XxDeviceInfo> toRemoveDeviceInfoList)
        {
            controllerInfoList = new List<XxControllerInfo>();
            toRemoveDeviceInfoList = new List<XxDeviceInfo>();

            // An empty list is only logged. The loop then runs zero times and both outputs stay
            // empty, so DoGetInfo clears the registries and still raises ControllerDiscovered.
            if (NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    ErrLevel = ErrLevel.Error,
                    Caption = "设备发现",
                    Content = "未发现xserver服务对应设备，请检查是否被防火墙拦截！=>可以尝试允许应用【【程序通过防火墙】】 或者 【【关闭防火墙】】！",
                });
            }

            foreach (var deviceInfo in NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList)
            {
                XxControllerInfo info = null;

                //如果地址为空，则连接第一个
                if (string.IsNullOrEmpty( NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.ConnectionDevice))
                {
                    // This runs only while ConnectionDevice is empty, so in practice only on the
                    // first device. The saved LastSelectConnectionDevice wins; otherwise the first
                    // device's Ip is used. Example: nothing saved and devices B, C gives
                    // ConnectionDevice B, so B is probed with true and C with false. A saved value
                    // that matches no listed device makes every device go through the false
                    // branch.
                    NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.ConnectionDevice = string.IsNullOrEmpty(NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.LastSelectConnectionDevice) ? deviceInfo.Ip : NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.LastSelectConnectionDevice;
                }

                //如果是上次保存的地址，则获取设备信息
                if (NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.ConnectionDevice.Equals(deviceInfo.Ip))
                {

                    if (NormalSingleton<XxControllerInfoManagerService>.Instance.GetXxControllerHwInfo(deviceInfo, out info,true))
                    {
                        controllerInfoList.Add(info); //获取硬件信息
                    }
                    else
                    {
                        toRemoveDeviceInfoList.Add(deviceInfo);
                        continue;
                    }
                }
                else
                {
                    if (NormalSingleton<XxControllerInfoManagerService>.Instance.GetXxControllerHwInfo(deviceInfo, out info, false))
                    {
                        controllerInfoList.Add(info); //获取硬件信息
                    }
                    else
                    {
                        toRemoveDeviceInfoList.Add(deviceInfo);
                        continue;
                    }
                }

          
            }
        }

        #endregion

        /// <summary>
        /// Keeps the adapters for which EquipmentManagerService has no 5GbE adapter info under the
        /// adapter's name, in their original order.
        /// </summary>
        private List<NormalAdapterInfo> FilterDirectionConnectionAdapters(List<NormalAdapterInfo> adapterInfoList)
        {
            List<NormalAdapterInfo> directConnectionAdapterInfoList = new List<NormalAdapterInfo>();
            foreach (NormalAdapterInfo adapterInfo in adapterInfoList)
            {
                if (NormalSingleton<EquipmentManagerService>.Instance.GetFiveGbEAdapterInfo(adapterInfo.AdapterName) == null)
                {
                    directConnectionAdapterInfoList.Add(adapterInfo);
                }
            }
            return directConnectionAdapterInfoList;
        }

        /// <summary>
        /// Returns true as soon as one adapter that resolves to an interface is not Up. Names that
        /// resolve to nothing are ignored, so an empty list, or one whose names all fail to
        /// resolve, gives false.
        /// </summary>
        private bool IfExistUnAvailableAdapters(List<NormalAdapterInfo> adapterInfoList)
        {
            foreach (NormalAdapterInfo adapterInfo in adapterInfoList)
            {
                NetworkInterface networkInterface = NetWorkOperUtils.GetNetWorkInterface(adapterInfo.AdapterName);
                if (networkInterface == null)
                    continue;

                if (networkInterface.OperationalStatus != OperationalStatus.Up)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps only adapters that resolve to an interface that is currently Up. Names that
        /// resolve to nothing are dropped as well.
        /// </summary>
        private List<NormalAdapterInfo> FilterUnAvailableAdapters(List<NormalAdapterInfo> adapterInfoList)
        {
            var ret = new List<NormalAdapterInfo>();
            foreach (NormalAdapterInfo adapterInfo in adapterInfoList)
            {
                NetworkInterface networkInterface = NetWorkOperUtils.GetNetWorkInterface(adapterInfo.AdapterName);
                if (networkInterface == null)
                    continue;

                if (networkInterface.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }

                ret.Add(adapterInfo);
            }

            return ret;
        }

        /// <summary>
        /// Interfaces rejected by CheckAdapterDescription are left out. isUp is captured at this
        /// moment, whereas the two filters above re-read the state by name instead of using it.
        /// </summary>
        private List<NormalAdapterInfo> GetAllAdapterInfo()
        {
            List<NormalAdapterInfo> adapterInfoList = new List<NormalAdapterInfo>();
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                if (!CheckAdapterDescription(networkInterface.Description))
                {
                    continue;
                }

                string adapterName = networkInterface.Name;
                string adapterDescription = networkInterface.Description;
                bool isUp = networkInterface.OperationalStatus == OperationalStatus.Up;
                NormalAdapterInfo normalAdapterInfo = new NormalAdapterInfo(adapterName, adapterDescription, isUp);
                adapterInfoList.Add(normalAdapterInfo);
            }

            return adapterInfoList;
        }

        /// <summary>
        /// String.Contains is ordinal and case-sensitive here, so a description containing, say,
        /// "wireless" in lower case passes.
        /// </summary>
        private static bool CheckAdapterDescription(string description)
        {
            if (description == null)
            {
                return false;
            }

            if (description.Contains("Virtual Adapter") || description.Contains("Wireless") ||
                description.Contains("Loopback"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 更新完成后，触发的完成事件
        /// </summary>
        /// <param name="equipments"></param>
        /// <param name="deviceName"></param>
        public void ComplateConnectAllControllerEventHandler(List<Equipment> equipments, string deviceName)
        {
            //lct的BUG修复点，设备列表的key采用ip，但是网络控制器的连接key是port，导致两个都不对，手动修复
            LCTMarsServerProxy.Instance.IsEquipsForeach = true;
            Thread.Sleep(5); //等待变量刷新掉

            // Only the equipment whose PortName equals deviceName is queried with its cards. Every
            // other item is still registered, from the no-cards query.
            foreach (var equipment in equipments)
            {
                if (equipment.PortName.Equals(deviceName))
                {
                    NormalSingleton<EquipmentManagerService>.Instance.AddMarsController(NormalSingleton<XxControllerInfoManagerService>.Instance.GetMarsControllerHwInfo(equipment));
                }
                else
                {
                    NormalSingleton<EquipmentManagerService>.Instance.AddMarsController(NormalSingleton<XxControllerInfoManagerService>.Instance.GetMarsControllerHwInfoNoCards(equipment)); //不查卡
                }
            }

            LCTMarsServerProxy.Instance.IsEquipsForeach = false; //默认搜索状态结束
        }

        /// <summary>
        /// 更新完成后，触发的完成事件
        /// </summary>
        /// <param name="equipments"></param>
        /// <param name="ip"></param>
        public void ComplateConnectAllUServerController(List<ControllerMode.XxController.UServer.ControllerUServer> equipments, string ip)
        {
            // A null list is ignored, and an empty list adds nothing.
            if (equipments == null)
                return;

            foreach (ControllerMode.XxController.UServer.ControllerUServer controllerUServer in equipments)
            {
                // This is an exact, case-sensitive match. The matched controller goes into both
                // EquipmentManagerService and XxControllerInfoManagerService, while the others go
                // only into the UServer list. With no match, XxControllerInfoManagerService gets
                // nothing.
                if (controllerUServer.ip.Equals(ip))
                {
                    //如果是当前登录的设备，则查询信息
                    var info = NormalSingleton<UServerService>.Instance.GetControllerCards(controllerUServer);
                    NormalSingleton<EquipmentManagerService>.Instance.AddMxController(info); //UServer的具体网口在GetControllerCards查询，见UServerService
                    NormalSingleton<XxControllerInfoManagerService>.Instance.AddControllerInfo(info);
                }
                else
                {
                    NormalSingleton<EquipmentManagerService>.Instance.AddUServerController(controllerUServer); //否则只添加，不查信息
                }
            }
        }
    }
}
