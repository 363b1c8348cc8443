using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Common.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// Queries the hardware of controller devices over their xcenter HTTP service and keeps the
    /// controllers found.
    /// </summary>
    public class XxControllerInfoManagerService
    {
        /// <summary>
        /// The port of the xcenter service on every device.
        /// </summary>
        public const int Port = 19000;

        public List<XxControllerInfo> ControllerInfoList { get; } = new List<XxControllerInfo>();

        /// <summary>
        /// Reads the device's connection mode, and with withCards its receiver cards too.
        /// False when the device does not answer.
        /// </summary>
        public bool GetXxControllerHwInfo(XxDeviceInfo deviceInfo, out XxControllerInfo controllerInfo, bool withCards)
        {
            controllerInfo = null;
            try
            {
                using (var client = new WebClient { Proxy = null })
                {
                    string baseUrl = string.Format("http://{0}:{1}/api/v1/xcenter/device", deviceInfo.Ip, Port);
                    JObject device = JObject.Parse(client.DownloadString(baseUrl));
                    var info = new XxControllerInfo
                    {
                        Ip = deviceInfo.Ip,
                        ConnectionMode = device["connectionMode"].ToObject<EquipmentConnectionMode>(),
                    };
                    if (withCards)
                    {
                        info.ReceiverCards = JsonConvert.DeserializeObject<List<string>>(client.DownloadString(baseUrl + "/receivercards"));
                    }

                    controllerInfo = info;
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("GetXxControllerHwInfo " + deviceInfo.Ip, ex.Message, ErrLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// A connection-server controller with its cards; its PortName is its address. Null when it does not answer.
        /// </summary>
        public XxControllerInfo GetMarsControllerHwInfo(BRARARIO.MarsProxy.Mode.Equipment equipment)
        {
            XxControllerInfo info;
            GetXxControllerHwInfo(new XxDeviceInfo { Ip = equipment.PortName }, out info, true);
            return info;
        }

        /// <summary>
        /// As GetMarsControllerHwInfo, without the card query.
        /// </summary>
        public XxControllerInfo GetMarsControllerHwInfoNoCards(BRARARIO.MarsProxy.Mode.Equipment equipment)
        {
            XxControllerInfo info;
            GetXxControllerHwInfo(new XxDeviceInfo { Ip = equipment.PortName }, out info, false);
            return info;
        }

        public void Clear()
        {
            ControllerInfoList.Clear();
        }

        public void AddControllerInfo(XxControllerInfo controllerInfo)
        {
            ControllerInfoList.Add(controllerInfo);
        }

        /// <summary>
        /// The controller of that IP, or null.
        /// </summary>
        public XxControllerInfo GetControllerInfo(string ip)
        {
            return ControllerInfoList.FirstOrDefault(c => c.Ip == ip);
        }
    }
}
