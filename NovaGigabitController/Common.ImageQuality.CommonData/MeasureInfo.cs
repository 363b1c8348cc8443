/*
 * Holds one measurement's luminance and x/y values with short JSON keys. Clone creates a new
 * instance and fills it through CopyTo, so both copy paths share one field list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.DMLayer.Common;
using System;
using System.Collections.Generic;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// 测量的结果
    /// </summary>
    [Serializable]
    public class MeasureInfo : IDeepCopyReferenceType<MeasureInfo>, IDeepCloneable<MeasureInfo>
    {
        /// <summary>
        /// The JSON keys stay "lum", "x" and "y" even if these properties are renamed.
        /// </summary>
        [JsonProperty(PropertyName = "lum")]
        public double Lum { get; set; }
        [JsonProperty(PropertyName = "x")]
        public double X { get; set; }
        [JsonProperty(PropertyName = "y")]
        public double Y { get; set; }  

        /// <summary>
        /// Returns false only for a null target; otherwise it overwrites all three values.
        /// </summary>
        public bool CopyTo(MeasureInfo obj)
        {
            if (obj == null)
            {
                return false;
            }
            obj.Lum = this.Lum;
            obj.X = this.X;
            obj.Y = this.Y;
            return true;
        }

        public MeasureInfo Clone()
        {
            var c = new MeasureInfo();
            // CopyTo gets a freshly created, non-null object here, so this branch is not taken and
            // Clone returns the copy.
            if (!this.CopyTo(c))
            {
                return null;
            }
            return c;
        }
    }
}
