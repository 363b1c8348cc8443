/*
 * Loads the device list once, in the constructor, from a comma-separated app setting, and lets
 * callers drop entries by IP.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// The known controller devices, from the setting XxDeviceIps (IPs separated by commas).
    /// </summary>
    public class XxDeviceInfoManagerService
    {
        public XxDeviceInfoManagerService()
        {
            // A missing setting gives an empty list. Zero-length entries are dropped and each IP
            // is trimmed, so "a, b,,c" gives the devices a, b and c.
            string ips = ConfigurationManager.AppSettings["XxDeviceIps"] ?? string.Empty;
            DeviceInfoList = ips.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(ip => new XxDeviceInfo { Ip = ip.Trim() }).ToList();
        }

        public List<XxDeviceInfo> DeviceInfoList { get; }

        public void RemoveDeviceInfo(string ip)
        {
            // Removes every entry whose IP matches exactly, with a case-sensitive comparison. An
            // IP that is not in the list changes nothing.
            DeviceInfoList.RemoveAll(d => d.Ip == ip);
        }
    }
}
