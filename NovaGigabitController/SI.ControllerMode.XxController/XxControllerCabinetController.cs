using System;
using System.Net;
using Common.Log;
using Newtonsoft.Json;

namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// Sets the cabinet state of MX controllers over their xcenter service.
    /// </summary>
    public class XxControllerCabinetController
    {
        /// <summary>
        /// Posts the cabinet state to the controller at ip; false when it does not accept it.
        /// </summary>
        public bool MxPostCabinetStateOp(string ip, int state)
        {
            try
            {
                using (var client = new WebClient { Proxy = null })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(string.Format("http://{0}:{1}/api/v1/xcenter/cabinet/state", ip, XxControllerInfoManagerService.Port),
                        JsonConvert.SerializeObject(new { state }));
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("MxPostCabinetStateOp " + ip, ex.Message, ErrLevel.Error);
                return false;
            }
        }
    }
}
