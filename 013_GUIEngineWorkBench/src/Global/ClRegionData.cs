namespace GUIEngine.WorkBench.Global
{
    #region USE

    using System.Drawing.Drawing2D;
    using GUIEngine.WorkBench.ControlContainer;


    #endregion USE

    /// <summary>
    /// Wraps a RegionData, the byte form of a region.
    /// </summary>
    internal class ClRegionData : IRegionData
    {
        #region Global Variables

        private RegionData internalObject;

        #endregion Global Variables

        public ClRegionData(RegionData dat)
        {
            internalObject = dat;
        }

        internal RegionData NativeObject
        {
            get
            {
                return internalObject;
            }
        }

        /// <summary>
        /// Especifica un conjunto de bytes que representan la región.
        /// </summary>
        public byte[] Data
        {
            set
            {
                internalObject.Data = value;
            }
            get
            {
                return internalObject.Data;
            }
        }

        #region Methodos

        /// <summary>
        /// Determine whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A wrapper passed as obj is unwrapped first; the comparison is made by
            // RegionData.Equals.
            ClRegionData other = obj as ClRegionData;
            return internalObject.Equals(other != null ? other.internalObject : obj);
        }

        /// <summary>
        /// Gets the hash code for the current object.
        /// </summary>
        /// <returns>The hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Delegates to RegionData, so hash codes follow the wrapped object.
            return internalObject.GetHashCode();
        }
        #endregion Methods
    }
}
