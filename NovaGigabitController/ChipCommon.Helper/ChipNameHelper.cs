/*
 * Translates chip type names between a real name and the logical name used for physical
 * connection, in both directions, and passes unlisted names through unchanged. The two methods are
 * not exact inverses: "Chip_FM6565" maps to "Chip_ICND2055", which maps back to "Chip_ICN2065".
 */
#region using


#endregion

namespace ChipCommon.Helper
{
    public class ChipNameHelper
    {
        #region 芯片名和物理连接对应起来

        /// <summary>
        /// Uses exact, case-sensitive string comparison, so null or unlisted names are returned as
        /// given.
        /// </summary>
        public static string ChipRealNameToLogicalName(string chipType)
        {
            if (chipType == "Chip_ICN2065" || chipType == "Chip_FM6565")
            {
                return "Chip_ICND2055";
            }
            else if (chipType == "Chip_ICND2055S")
            {
                return "Chip_ICND2165";
            }
            else if (chipType == "Chip_ICND1063")
            {
                return "Chip_ICND2263";
            }
            else if (chipType == "Chip_Zeus999A")
                return "Chip_CFD977B";
            else if (chipType == "Chip_Zeus666A")
                return "Chip_CFD535A";
            else if (chipType == "Chip_FM6864")
                return "Chip_MBI5264";
            else if (chipType == "Chip_ICND2153")
                return "Chip_ICN2053";
            else
                return chipType;
        }

        public static string GetLogicalSameChipName(string chipType)
        {
            // Starts from the input so an unmatched name comes back unchanged; the separate ifs
            // set at most one value, since each compares against a different string.
            string ret = chipType;
            if (chipType == "Chip_ICND2055")
            {
                ret = "Chip_ICN2065";
            }
            if (chipType == "Chip_ICND2165")
            {
                ret = "Chip_ICND2055S";
            }
            if (chipType == "Chip_ICND2263")
            {
                ret = "Chip_ICND1063";
            }
            if (chipType == "Chip_CFD977B")
                return "Chip_Zeus999A";
            else if (chipType == "Chip_CFD535A")
                return "Chip_Zeus666A";
            else
                return ret;
        }

        #endregion
    }
}
