/*
 * Runs the controller network layer against a device fixture shared by the whole class. Tests post
 * events or commands to the fixture and watch what reaches the application through singletons and
 * the MvvmLight messenger. The constructor makes sure one selected Ethernet device exists and
 * subscribes to frame rate and link state messages. It queues those messages in blocking
 * collections, so a test can wait for them with a timeout; Dispose unsubscribes. Connect,
 * Disconnect and WaitFor poll the listener's static connection state, and Push sends one JSON
 * event, optionally tagged with a device key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRARARIO.ControllerNetworkLayer;
using BRARARIO.MarsProxy.Mars;
using BRARARIO.MarsProxy.Mode;
using Common.Params;
using Common.Public.Enums;
using ControllerMode.Enum;
using ControllerMode.XxController.UServer;
using GalaSoft.MvvmLight.Messaging;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.Event;
using SI.ControllerMode.XxController;
using Singleton;
using Xunit;

namespace Embedded.Tests.Parts
{
    /// <summary>
    /// Part 014 against the controller stand-in; one class, so the tests share its port one at a time.
    /// The devices are the setting XxDeviceIps of App.config.
    /// </summary>
    public class ControllerNetworkLayerTests : IClassFixture<XcenterDeviceFixture>, IDisposable
    {
        /// <summary>
        /// This must be the token the listener sends link states on; otherwise the link queue stays
        /// empty and the waits below time out.
        /// </summary>
        private const string LinkStateToken = "Notify.Device.LinkState";

        private readonly XcenterDeviceFixture _device;
        /// <summary>
        /// Blocking queues pass values from the messenger's thread to the test thread, and TryTake
        /// with a timeout is how each test waits for them.
        /// </summary>
        private readonly BlockingCollection<double> _frameRates = new BlockingCollection<double>();
        private readonly BlockingCollection<List<Dictionary<string, string>>> _linkStates = new BlockingCollection<List<Dictionary<string, string>>>();

        public ControllerNetworkLayerTests(XcenterDeviceFixture device)
        {
            _device = device;
            List<SelectedEquipment> selected = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList;
            if (!selected.Any())
            {
                selected.Add(new SelectedEquipment { IpAddress = "127.0.0.1", ConnectionMode = EquipmentConnectionMode.MX_Ethernet, OutputId = 1 });
            }

            Messenger.Default.Register<double>(this, MessengerToken.CurrentFrameRate, v => _frameRates.Add(v), true);
            Messenger.Default.Register<List<Dictionary<string, string>>>(this, LinkStateToken, l => _linkStates.Add(l), true);
        }

        public void Dispose()
        {
            // xUnit creates a new instance for each test, so unregistering here keeps an earlier
            // instance's handlers from filling a later test's queues.
            Messenger.Default.Unregister(this);
        }

        [Fact]
        public void ServiceDropsSilentDeviceRebuildsListsThenAddsQueuedDevice()
        {
            var events = new List<string>();
            var added = new ManualResetEventSlim();
            // Each event is recorded as "type:controller count:Mx controller count", with the
            // counts taken at the moment the event fires, so both order and counts can be compared
            // afterwards.
            Action<CustomEvent> handler = e =>
            {
                var controllers = NormalSingleton<XxControllerInfoManagerService>.Instance.ControllerInfoList;
                events.Add(e.EventType + ":" + controllers.Count + ":" + NormalSingleton<EquipmentManagerService>.Instance.MxControllerList.Count);
                if (e.EventType == CustomEventEnum.AddController)
                {
                    added.Set();
                }
            };
            // The handler is detached in finally, so a failed wait does not leave it attached for
            // other tests.
            NormalSingleton<CustomEventCenter>.Instance.EventTriggered += handler;
            try
            {
                var service = NormalSingleton<XxControllerInfoService>.Instance;
                // The device is queued before the service starts. The expected events show one
                // discovery first, then the add of the queued device.
                service.AddNewDeviceInfo(new XxDeviceInfo { Ip = "127.0.0.1" });
                service.StartService();
                // Waits up to 30 seconds for the AddController event. A false result fails the
                // test before the event list is checked.
                Assert.True(added.Wait(TimeSpan.FromSeconds(30)));
            }
            finally
            {
                NormalSingleton<CustomEventCenter>.Instance.EventTriggered -= handler;
            }

            // Exactly two events, in this order: discovery while each list holds one controller,
            // then the add with two in each.
            Assert.Equal(new[] { "ControllerDiscovered:1:1", "AddController:2:2" }, events);
            Assert.Equal(new[] { "127.0.0.1" }, NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList.Select(d => d.Ip));
            Assert.Equal("127.0.0.1", NormalSingleton<SelectedEquipmentManager>.Instance.ConnectionDevice);
            XxControllerInfo found = NormalSingleton<XxControllerInfoManagerService>.Instance.GetControllerInfo("127.0.0.1");
            Assert.Equal(EquipmentConnectionMode.MX_Ethernet, found.ConnectionMode);
            Assert.Equal(new[] { "1-0", "1-1" }, found.ReceiverCards);
        }

        [Fact]
        public void ConnectedControllersGetCardsOnlyWhenNamed()
        {
            var service = NormalSingleton<XxControllerInfoService>.Instance;
            var equipments = NormalSingleton<EquipmentManagerService>.Instance;
            var equipment = new List<Equipment> { new Equipment { PortName = "127.0.0.1" } };
            // The same handler is called once with the IP that names the equipment and once with a
            // COM port name. The asserts below show that only the call with the matching name
            // fills receiver cards.
            service.ComplateConnectAllControllerEventHandler(equipment, "127.0.0.1");
            service.ComplateConnectAllControllerEventHandler(equipment, "COM3");
            Assert.Equal(2, equipments.MarsControllerList.Last(c => c.ReceiverCards != null).ReceiverCards.Count);
            // The COM3 call still appends a Mars controller, but one without cards.
            Assert.Null(equipments.MarsControllerList.Last().ReceiverCards);
            Assert.False(LCTMarsServerProxy.Instance.IsEquipsForeach);

            var other = new ControllerUServer { ip = "127.0.0.3" };
            // Two controllers are passed. Afterwards the last Mx controller has two cards, and the
            // last UServer entry is the very instance passed in.
            service.ComplateConnectAllUServerController(new List<ControllerUServer> { new ControllerUServer { ip = "127.0.0.1" }, other }, "127.0.0.1");
            Assert.Equal(2, equipments.MxControllerList.Last().ReceiverCards.Count);
            Assert.Same(other, equipments.UServerControllerList.Last());
        }

        [Fact]
        public void ListenerSendsFrameRateAndLinkLossAndNoNoticeWhenForced()
        {
            XxControllerListener listener = Connect();
            // The frame rate sits at currentFrameRateList[0].currentFrameRate. The link event
            // lists ports, each with a linkState flag.
            Push("{\"eventType\":\"currentFrameRateChange\",\"eventData\":{\"currentFrameRateList\":[{\"currentFrameRate\":50}]}}");
            Push("{\"eventType\":\"outputPortLinkChange\",\"eventData\":{\"portLinkState\":[{\"port\":\"1\",\"linkState\":false},{\"port\":\"2\",\"linkState\":true}]}}");
            double frameRate;
            // The ten-second wait covers delivery from the fixture through the listener to the
            // messenger.
            Assert.True(_frameRates.TryTake(out frameRate, TimeSpan.FromSeconds(10)));
            Assert.Equal(50, frameRate);
            // The value is also stored in ConstValue, not only sent as a message.
            Assert.Equal(50, ConstValue.Instance.CurrentFrame);
            List<Dictionary<string, string>> links;
            Assert.True(_linkStates.TryTake(out links, TimeSpan.FromSeconds(10)));
            // Port 1 is the selected output and it lost its link, which is what sends the message;
            // the message then lists every port of the event.
            Assert.Equal(new[] { "1", "2" }, links.Select(l => l["port"]));

            // A forced disconnect must send no offline notice, so the 300 ms wait is expected to
            // find nothing.
            Disconnect(listener.ForceDisconnect);
            Assert.False(_linkStates.TryTake(out links, TimeSpan.FromMilliseconds(300)));
        }

        [Fact]
        public void DeviceClosingTheSocketSendsOfflineNotice()
        {
            Connect();
            // The fixture's close command shuts the socket from the device side. Unlike a forced
            // disconnect, this must produce one link message whose single entry has the device
            // type COEX_SenderCard.
            Disconnect(() => _device.Post("close", ""));
            List<Dictionary<string, string>> links;
            Assert.True(_linkStates.TryTake(out links, TimeSpan.FromSeconds(10)));
            Assert.Equal("COEX_SenderCard", links.Single()["deviceType"]);
        }

        [Fact]
        public void OtherDeviceKeysLinksWithoutLossOrSelectedPortAndUnreadableEventsSendNothing()
        {
            XxControllerListener listener = Connect();
            // An event keyed to a different device is ignored.
            Push("{\"eventType\":\"currentFrameRateChange\",\"eventData\":{\"currentFrameRateList\":[{\"currentFrameRate\":30}]}}", "10.1.2.3:19000");
            // A key without the host:port separator cannot be read, so the event is ignored.
            Push("{\"eventType\":\"currentFrameRateChange\",\"eventData\":{\"currentFrameRateList\":[{\"currentFrameRate\":30}]}}", "no-separator");
            // Port 1 reporting a good link is not a loss, so nothing is sent.
            Push("{\"eventType\":\"outputPortLinkChange\",\"eventData\":{\"portLinkState\":[{\"port\":\"1\",\"linkState\":true}]}}");
            // Port 7 lost its link but is not the selected output, so nothing is sent.
            Push("{\"eventType\":\"outputPortLinkChange\",\"eventData\":{\"portLinkState\":[{\"port\":\"7\",\"linkState\":false}]}}");
            // A frame rate that is not a number cannot be read and sends nothing.
            Push("{\"eventType\":\"currentFrameRateChange\",\"eventData\":{\"currentFrameRateList\":[{\"currentFrameRate\":\"n/a\"}]}}");
            // Events are handled in order: the next one arriving first shows the ones above sent nothing.
            Push("{\"eventType\":\"currentFrameRateChange\",\"eventData\":{\"currentFrameRateList\":[{\"currentFrameRate\":25}]}}", "127.0.0.1:5");
            double frameRate;
            Assert.True(_frameRates.TryTake(out frameRate, TimeSpan.FromSeconds(10)));
            Assert.Equal(25, frameRate);
            // The rate may also sit one level down, under output, and this form is read as well.
            Push("{\"eventType\":\"currentFrameRateChange\",\"eventData\":{\"currentFrameRateList\":[{\"output\":{\"currentFrameRate\":24}}]}}");
            Assert.True(_frameRates.TryTake(out frameRate, TimeSpan.FromSeconds(10)));
            Assert.Equal(24, frameRate);
            // None of the link events above reached the messenger.
            Assert.Empty(_linkStates);
            // Ignored events leave the listener in the Connecting state.
            Assert.Equal(XxControllerConnectionState.Connecting, XxControllerListener.ConnectionState);
            Disconnect(listener.ForceDisconnect);
        }

        /// <summary>
        /// Waiting for Connecting means the listener has reached the fixture before the test pushes
        /// any events.
        /// </summary>
        private static XxControllerListener Connect()
        {
            var listener = new XxControllerListener();
            listener.StartListener();
            WaitFor(XxControllerConnectionState.Connecting);
            return listener;
        }

        private static void Disconnect(Action close)
        {
            close();
            WaitFor(XxControllerConnectionState.Disconnected);
        }

        private static void WaitFor(XxControllerConnectionState state)
        {
            // Polls every 50 ms, up to 200 times (about 10 seconds), then asserts, so a state that
            // is never reached fails the test and reports the last state seen.
            for (int i = 0; i < 200 && XxControllerListener.ConnectionState != state; i++)
            {
                Thread.Sleep(50);
            }

            Assert.Equal(state, XxControllerListener.ConnectionState);
        }

        private void Push(string data, string deviceKey = null)
        {
            // The fixture's reply must be 1, or the push fails at once. The key is URL-escaped so
            // the colon in host:port survives in the query.
            Assert.Equal(1, _device.Post("events" + (deviceKey == null ? "" : "?deviceKey=" + Uri.EscapeDataString(deviceKey)), data));
        }
    }
}
