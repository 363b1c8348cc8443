using ControllerMode.XxController.UServer;
using Singleton;

namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// Queries controllers reached through the UServer.
    /// </summary>
    public class UServerService
    {
        /// <summary>
        /// The controller at controller.ip with its cards, from its xcenter service; null when it does not answer.
        /// </summary>
        public XxControllerInfo GetControllerCards(ControllerUServer controller)
        {
            XxControllerInfo info;
            NormalSingleton<XxControllerInfoManagerService>.Instance.GetXxControllerHwInfo(new XxDeviceInfo { Ip = controller.ip }, out info, true);
            return info;
        }
    }
}
