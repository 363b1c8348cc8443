/*
 * Holds a gray bit count and an OE width value as a serializable pair that Clone can copy, both
 * starting at 0.
 */
using System;

namespace GrayScaleInfo
{
    [Serializable]
    public class GrayBitInfo : ICloneable
    {
        private int _grayBit = 0;
        /// <summary>
        /// 灰阶位数
        ///  
        /// </summary>
        public int GrayBit
        {
            get { return _grayBit; }
            set { _grayBit = value; }
        }

        private int _oeWidthValue = 0;

        /// <summary>
        /// OE宽度
        ///  
        /// </summary>
        public int OeWidthValue
        {
            get { return _oeWidthValue; }
            set { _oeWidthValue = value; }
        }

        #region ICloneable 成员

        /// <summary>
        /// Builds a new instance with both values copied; since both are ints, the clone shares no
        /// state with this one and edits to either stay separate.
        /// </summary>
        public object Clone()
        {
            return new GrayBitInfo()
            {
                 OeWidthValue = this.OeWidthValue,
                 GrayBit = this.GrayBit,
            };
        }

        #endregion
    }
}
