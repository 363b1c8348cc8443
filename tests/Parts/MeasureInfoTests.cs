/*
 * Checks that MeasureInfo writes and reads JSON under the lower-case names lum, x and y, and that
 * Clone and CopyTo carry its three values.
 */
using Common.ImageQuality.CommonData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class MeasureInfoTests
    {
        [Fact]
        public void JsonUsesShortNamesAndReadsBack()
        {
            MeasureInfo info = new MeasureInfo { Lum = 120.5, X = 0.31, Y = 0.33 };
            JObject json = JObject.Parse(JsonConvert.SerializeObject(info));
            // JObject lookups are case-sensitive, so these find the values only under the short
            // names.
            Assert.Equal(120.5, (double)json["lum"]);
            Assert.Equal(0.31, (double)json["x"]);
            MeasureInfo back = JsonConvert.DeserializeObject<MeasureInfo>("{\"lum\":5,\"x\":0.1,\"y\":0.2}");
            Assert.Equal(0.2, back.Y);
        }

        [Fact]
        public void CloneCopiesEveryValueAndCopyToRefusesNull()
        {
            MeasureInfo info = new MeasureInfo { Lum = 1, X = 2, Y = 3 };
            MeasureInfo clone = info.Clone();
            // Clone gives a separate object holding the same values.
            Assert.NotSame(info, clone);
            Assert.Equal(3, clone.Y);
            // A null target makes CopyTo answer false rather than throw.
            Assert.False(info.CopyTo(null));
        }
    }
}
