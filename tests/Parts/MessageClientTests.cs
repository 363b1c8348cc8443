/*
 * Checks the message client's shared helpers. IsXml accepts text only when it starts exactly with
 * the XML declaration. DeserializeXml builds an EquipmentInfoMsg and gives null for broken XML or
 * a DTD. DesrializeBinary restores a base64 binary-formatted object but refuses types from
 * assemblies it does not allow, delegates, and text that is not base64.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Nova.LCT.Message.Client;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class MessageClientTests
    {
        /// <summary>
        /// A small device message. MaxCommuPackageSize is left out, so its default can be checked.
        /// </summary>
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
            // A leading space, a byte-order mark or a missing declaration all fail. Null answers
            // false rather than throwing.
            Assert.Equal(expected, CommonMethed.IsXml(text));
        }

        [Fact]
        public void DeserializeXmlReadsTheDeviceAndDefaultsOnBadXmlOrDtd()
        {
            EquipmentInfoMsg msg = CommonMethed.DeserializeXml<EquipmentInfoMsg>(DeviceXml);
            Assert.Equal("COM7", msg.CommPort);
            Assert.Equal(3, msg.ModuleID);
            Assert.Equal("A1", msg.EquipmentInfoList[0].FirstSenderSN);
            // This element is absent from the XML, so 256 comes from the type's own default.
            Assert.Equal(256, msg.MaxCommuPackageSize);

            Assert.Null(CommonMethed.DeserializeXml<EquipmentInfoMsg>("<?xml version=\"1.0\"?><EquipmentInfoMsg>"));
            string withDtd = DeviceXml.Replace("<EquipmentInfoMsg>", "<!DOCTYPE EquipmentInfoMsg [<!ENTITY p \"COM8\">]><EquipmentInfoMsg>");
            // The DTD only declares an entity, yet the whole message is refused and the result is
            // null rather than a partial object.
            Assert.Null(CommonMethed.DeserializeXml<EquipmentInfoMsg>(withDtd));
        }

        private static string ToBase64(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Produces the base64 text of a BinaryFormatter stream, which is the form
                // DesrializeBinary reads.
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
            // Point is a System.Drawing type and is refused. The ref target stays null after a
            // refusal.
            Assert.False(CommonMethed.DesrializeBinary(ref point, ToBase64(new Point(1, 2))));
            Assert.Null(point);
            Func<string, int> parse = int.Parse;
            Func<string, int> back = null;
            // A delegate is refused even though it points at int.Parse.
            Assert.False(CommonMethed.DesrializeBinary(ref back, ToBase64(parse)));
            // Text that is not base64 answers false instead of throwing.
            Assert.False(CommonMethed.DesrializeBinary(ref point, "not base64!"));
        }
    }
}
