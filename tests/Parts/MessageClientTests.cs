using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Nova.IO.Port;
using Nova.LCT.Message.Client;
using Nova.LCT.Message.UI.Client;
using Nova.Message.Common;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class MessageClientTests
    {
        private const string DeviceXml = "<?xml version=\"1.0\"?><EquipmentInfoMsg><CommPort>COM7</CommPort><ModuleID>3</ModuleID>"
            + "<EquipmentInfoList><EquipmentInfo><FirstSenderSN>A1</FirstSenderSN></EquipmentInfo></EquipmentInfoList></EquipmentInfoMsg>";

        [Theory]
        [InlineData("<?xml version=\"1.0\"?><a/>", true)]
        [InlineData(" <?xml version=\"1.0\"?><a/>", false)]
        [InlineData("\uFEFF<?xml version=\"1.0\"?><a/>", false)]
        [InlineData("<a/>", false)]
        [InlineData(null, false)]
        public void IsXmlNeedsTheExactLeadingDeclaration(string text, bool expected)
        {
            Assert.Equal(expected, CommonMethed.IsXml(text));
        }

        [Fact]
        public void DeserializeXmlReadsTheDeviceAndDefaultsOnBadXmlOrDtd()
        {
            EquipmentInfoMsg msg = CommonMethed.DeserializeXml<EquipmentInfoMsg>(DeviceXml);
            Assert.Equal("COM7", msg.CommPort);
            Assert.Equal(3, msg.ModuleID);
            Assert.Equal("A1", msg.EquipmentInfoList[0].FirstSenderSN);
            Assert.Equal(256, msg.MaxCommuPackageSize);

            Assert.Null(CommonMethed.DeserializeXml<EquipmentInfoMsg>("<?xml version=\"1.0\"?><EquipmentInfoMsg>"));
            string withDtd = DeviceXml.Replace("<EquipmentInfoMsg>", "<!DOCTYPE EquipmentInfoMsg [<!ENTITY p \"COM8\">]><EquipmentInfoMsg>");
            Assert.Null(CommonMethed.DeserializeXml<EquipmentInfoMsg>(withDtd));
        }

        [Fact]
        public void EquipmentInfoStartsInvalidWithDefaultPackageSize()
        {
            EquipmentInfo info = new EquipmentInfo();
            Assert.Equal(EquipmentInfo.INVALID_EQUIPTYPE, info.ModuleID);
            Assert.Equal(256, info.MaxCommuPackageSize);
            Assert.Empty(info.EquipmentInfoList);
            Assert.Equal(0xFFFF, new EquipmentInfoMsg().ModuleID);
        }

        private static string ToBase64(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        [Fact]
        public void DesrializeBinaryGivesTheObjectBack()
        {
            EquipmentInfoMsg back = null;
            Assert.True(CommonMethed.DesrializeBinary(ref back, ToBase64(new EquipmentInfoMsg { CommPort = "COM5", ModuleID = 9, EquipmentInfoList = { new EquipmentInfo { FirstSenderSN = "A1" } } })));
            Assert.Equal("COM5", back.CommPort);
            Assert.Equal("A1", back.EquipmentInfoList[0].FirstSenderSN);
        }

        [Fact]
        public void DesrializeBinaryRefusesUnlistedAssembliesAndDelegates()
        {
            object point = null;
            Assert.False(CommonMethed.DesrializeBinary(ref point, ToBase64(new Point(1, 2))));
            Assert.Null(point);
            Func<string, int> parse = int.Parse;
            Func<string, int> back = null;
            Assert.False(CommonMethed.DesrializeBinary(ref back, ToBase64(parse)));
            Assert.False(CommonMethed.DesrializeBinary(ref point, "not base64!"));
        }

        [Fact]
        public void ProxyConnectsTheListedDevicesAndRaisesTheirEvents()
        {
            ILCTServerBaseProxy proxy = new LCTServerMessageProxyAsyncDevice();
            List<string> events = new List<string>();
            proxy.BeginConnectEquipment += (s, e) => events.Add("begin " + e.PortName);
            proxy.CompleteConnectEquipment += (s, e) => events.Add("done " + e.PortName);
            Assert.False(proxy.ConnectController());

            proxy.Initalize();
            Assert.True(proxy.IsRegisted);
            Assert.True(proxy.ConnectController("COM4"));
            Assert.Equal(new[] { "begin COM4", "done COM4" }, events);
            Assert.Equal("SN0000000002", proxy.EquipmentTable["COM4"].FirstSenderSN);
            Assert.False(proxy.ConnectController("COM9"));
            Assert.True(proxy.ConnectController());
            Assert.Equal(1, ((LCTServerMessageProxyAsyncDevice)proxy).OriginalEquipmentTable["COM3"].ModuleID);

            proxy.Terminate();
            Assert.False(proxy.IsRegisted);
            Assert.Empty(proxy.EquipmentTable);
        }

        [Fact]
        public void WrittenBytesReadBackOnAnotherThreadAndUnknownPortsAreRefused()
        {
            LCTServerMessageProxyAsyncDevice proxy = new LCTServerMessageProxyAsyncDevice();
            proxy.Initalize();
            proxy.ConnectController();
            AutoResetEvent done = new AutoResetEvent(false);
            int testThread = Thread.CurrentThread.ManagedThreadId;
            int callbackThread = testThread;
            PackageRequest completed = null;
            CompletePackageRequestEventHandler callback = (s, e) =>
            {
                completed = e.Request;
                callbackThread = Thread.CurrentThread.ManagedThreadId;
                done.Set();
            };

            Assert.True(proxy.SendRequestWriteData(new PackageRequestWriteData("COM3", 0xFE, 0, 1, 1, 2, 0x0100, 0x0002, 0,
                TimeSpan.FromSeconds(1), "", false, new byte[] { 7, 8, 9 }, 3, null, callback)));
            Assert.True(done.WaitOne(5000));
            Assert.NotEqual(testThread, callbackThread);
            Assert.True(completed.PackResult == PackageResults.Success && completed.CommResult == CommResults.Success && completed.AckCode == 0);

            PackageRequestReadData read = new PackageRequestReadData("COM3", 0, 1, 2, 0x0100, 0x0001, 4, null, callback);
            Assert.True(proxy.SendRequestReadData(read));
            Assert.True(done.WaitOne(5000));
            Assert.Equal(new byte[] { 0, 7, 8, 9 }, read.ReplyData);

            completed = null;
            Assert.False(proxy.SendRequestReadData(new PackageRequestReadData("COM9", 0, 1, 2, 0, 0, 1, null, callback)));
            Assert.False(done.WaitOne(200));
            Assert.Null(completed);
        }
    }
}
