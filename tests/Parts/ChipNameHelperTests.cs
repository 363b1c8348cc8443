/*
 * Checks the chip name mapping in both directions: a real name maps to its logical name, and a
 * logical name maps to another logical name counted as the same chip. Names with no mapping,
 * including a lowercase spelling and null, must come back unchanged.
 */
using ChipCommon.Helper;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class ChipNameHelperTests
    {
        [Fact]
        public void RealNamesMapToLogicalNamesAndPartlyBack()
        {
            Assert.Equal("Chip_ICND2055", ChipNameHelper.ChipRealNameToLogicalName("Chip_FM6565"));
            Assert.Equal("Chip_ICN2065", ChipNameHelper.GetLogicalSameChipName("Chip_ICND2055"));
            Assert.Equal("Chip_Zeus666A", ChipNameHelper.GetLogicalSameChipName("Chip_CFD535A"));
        }

        [Fact]
        public void UnmatchedNamesComeBackAsGiven()
        {
            Assert.Equal("chip_icn2065", ChipNameHelper.ChipRealNameToLogicalName("chip_icn2065"));
            Assert.Null(ChipNameHelper.ChipRealNameToLogicalName(null));
            Assert.Equal("Chip_MBI5264", ChipNameHelper.GetLogicalSameChipName("Chip_MBI5264"));
        }
    }
}
