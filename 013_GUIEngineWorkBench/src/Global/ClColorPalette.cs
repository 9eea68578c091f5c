namespace GUIEngine.WorkBench.Global
{
    #region USE

    using System;
    using GUIEngine.WorkBench.ControlContainer;
    using System.Drawing.Imaging;
    using System.Drawing;

    #endregion USE

    /// <summary>
    /// Wraps a ColorPalette.
    /// </summary>
    internal class ClColorPalette: IColorPalette
    {
        #region Global variables

        ColorPalette internalObject;

        #endregion Global variables

        #region internal elements

        internal ColorPalette NativeObject
        {
            get
            {
                return internalObject;
            }
        }

        #endregion internal elements

        #region Constructors
        /// <summary>
        /// Leaves the wrapped palette null, so Flags, Entries, Equals and GetHashCode throw until
        /// one is supplied.
        /// </summary>
        public ClColorPalette()
        {
        }

        public ClColorPalette(ColorPalette obj)
        {
            internalObject = obj;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets flags associated with the color data of this Palette .
        /// </summary>
        public int Flags
        {
            get
            {
                return internalObject.Flags;
            }
        }

        /// <summary>
        /// Gets an array of Color  structures.
        /// </summary>
        public Color[] Entries
        {
            get
            {
                return internalObject.Entries;
            }
        }

        #endregion Properties

        #region Methods.
        /// <summary>
        /// Determine whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A wrapper is compared by the palette it wraps.
            ClColorPalette other = obj as ClColorPalette;
            if (other != null)
                obj = other.internalObject;
            return internalObject.Equals(obj);
        }

        /// <summary>
        /// Gets the hash code for the current object.
        /// </summary>
        /// <returns>The hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return internalObject.GetHashCode();
        }

        #endregion Methods.
        #region IObject implementation.
        /// <summary>
        /// Explicit interface member that returns the runtime type of this wrapper.
        /// </summary>
        Type IColorPalette.GetType()
        {
            return this.GetType();
        }
        #endregion IObject implementation.
    }
}
