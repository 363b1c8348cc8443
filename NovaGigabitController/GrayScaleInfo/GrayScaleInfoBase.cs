/*
 * Describes a gray scale setting for one chip type: the configured chip, pixels per group, a
 * selected gray bit and a list of gray bit and OE width entries. Chip subclasses set the chip
 * through SetCfgChipType. CopyTo fills another instance with a deep copy of the list. Equals,
 * GetHashCode and CompareTo all use only chip type, selected gray bit and pixels per group.
 */
using System;
using System.Collections.Generic;
using Nova.LCT.GigabitSystem.Common;

namespace GrayScaleInfo
{
    [Serializable]
    public class GrayScaleInfoBase:GrayBitInfo,ICopy,IComparable<GrayScaleInfoBase>, IEquatable<GrayScaleInfoBase>
    {
        /// <summary>
        /// 配置的芯片类型
        /// </summary>
        protected ChipType _configChipType;
        public ChipType ConfigChipType
        {
            get { return _configChipType; }
            set { _configChipType = value; }
        }


        /// <summary>
        /// Defaults to 32; the setter accepts any int and does not check it against the listed
        /// values.
        /// </summary>
        private int _partNumPerRef = 32;

        /// <summary>
        /// 每组像素点数
        /// [8 16 24 32 40 48 56 64]
        /// </summary>
        public int PartNumPerRef
        {
            get { return _partNumPerRef; }
            set { _partNumPerRef = value; }
        }


        /// <summary>
        /// Starts empty rather than null, and CopyTo reads its Count, so it relies on the list not
        /// being null.
        /// </summary>
        private List<GrayBitInfo> _grayBitInfoList = new List<GrayBitInfo>();

        /// <summary>
        /// 点亮时间
        /// </summary>
        public List<GrayBitInfo> GrayBitInfoList
        {
            get { return _grayBitInfoList; }
            set { _grayBitInfoList = value; }
        }


        private int _seleteGrayBit = 0;

        public int SeleteGrayBit
        {
            get { return _seleteGrayBit; }
            set { _seleteGrayBit = value; }
        }       

        /// <summary>
        /// Empty here; each chip subclass overrides it to assign its own chip type to
        /// _configChipType, and callers must invoke it because nothing in this class does.
        /// </summary>
        public virtual void SetCfgChipType()
        {
            
        }
         

        #region ICopy 成员

        public bool CopyTo(object obj)
        {
            // Returns false without touching anything when obj is null or not a GrayScaleInfoBase.
            if (obj == null)
            {
                return false;
            }

            if (!(obj is GrayScaleInfoBase))
            {
                return false;
            }
            GrayScaleInfoBase target = (GrayScaleInfoBase)obj;

            target.ConfigChipType = this.ConfigChipType;
            target.PartNumPerRef = this.PartNumPerRef;
            target.SeleteGrayBit = this.SeleteGrayBit;
            // A new list of cloned entries gives the target a deep copy, so later edits to either
            // list or its entries do not reach the other; the target's inherited GrayBit and
            // OeWidthValue are left unchanged.
            target.GrayBitInfoList = new List<GrayBitInfo>();
            for (int i = 0; i < this.GrayBitInfoList.Count; i++)
            {
                target.GrayBitInfoList.Add((GrayBitInfo)(this.GrayBitInfoList[i].Clone()));
            }

            return true;
        }

        #endregion

        #region IEquatable<GrayScaleInfoBase> 成员

        public bool Equals(GrayScaleInfoBase other)
        {
            if (other == null)
            {
                return false;
            }

            // GrayBitInfoList and the inherited GrayBit and OeWidthValue play no part in equality.
            return (other.PartNumPerRef == this.PartNumPerRef
                && other.SeleteGrayBit == this.SeleteGrayBit
                && other.ConfigChipType == this.ConfigChipType);
        }
        #endregion

        #region IEquatable<GrayScaleInfoBase> 成员

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            GrayScaleInfoBase other = obj as GrayScaleInfoBase;
            if (other == null)
                return false;
            else
                return Equals(other);
        }
        #endregion

        #region IComparable<GrayScaleInfoBase> 成员

        public int CompareTo(GrayScaleInfoBase other)
        {
            // Chip type order comes first, then the selected gray bit, then pixels per group; for
            // example, equal chips with SeleteGrayBit 2 and 5 give -1.
            int result = (int)this.ConfigChipType - (int)(other.ConfigChipType);
            if (result == 0)
            {
                result = this.SeleteGrayBit.CompareTo(other.SeleteGrayBit);
                if (result == 0)
                {
                    result = this.PartNumPerRef.CompareTo(other.PartNumPerRef);
                }
            }
            return result;
        }

        #endregion

        public override int GetHashCode()
        {
            // Hashes the fields Equals compares, so equal instances hash alike.
            return (((int)this.ConfigChipType * 397) ^ this.SeleteGrayBit) * 397 ^ this.PartNumPerRef;
        }
    }
}
