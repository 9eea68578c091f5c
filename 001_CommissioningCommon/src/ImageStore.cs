using System.Drawing;
using GUIEngine.WorkBench.ControlContainer;

namespace CommissioningCommon
{
    /// <summary>
    /// The icons of a commissioning plug-in, taken by name from the image list of its GUI: the
    /// key of each image is the name of its ImageListEnum member.
    /// </summary>
    public class ImageStore
    {
        public enum ImageListEnum
        {
            ACCESS_SMALL, ACTION, ANALOG_CHANGED, CHECK, C_SMALL, Delete, EXPLOREDEVICE_KEY,
            EXPLOREDEVICE_MODEL, EyeBlack, EyeGreen, EyeRed, FACTORY_MANAGEMENT, F_SMALL, IMG_NULL,
            IMG_OK, INVISIBLE, MAINICON_NoRelay, MAINICON_Relay, MASK_SMALL, ModificationFlag, NEWWS,
            NOVISIBILITY, New, NewActionBefore, NewProject, NoModificationFlag, Null, Offline, Online,
            Open, OpenActionBefore, PRWS, READONLY, READWRITE, RELAIS_SEL, RELAIS_UNSEL,
            SMALL_CHECKMARK, SMALL_CROSS0, SMALL_EMPTY, Tick, TickAlt, TypeDevice, TypeKey, TypeTxt,
            UNCHECK, Unlock, VISIBLE_ALL, VISIBLE_HIDDEN, VISIBLE_NONE, VarText, WatchedPause,
            WatchedRun, WatchedStep, WatchedStop, greenTick, greenTickDA, redX, ticOrange,
            ticOrangeGrey, vote, voteDisabled,
            VarAnalog, VarDigital, VarInteger, VarBitField,
        }

        private readonly IControlItem_ImageList imageList;

        public ImageStore(IControlItem_ImageList imageList)
        {
            this.imageList = imageList;
        }

        /// <summary>The image named as the member; null when the list has none.</summary>
        public Image this[ImageListEnum key]
        {
            get
            {
                IImage found = imageList.GetImageFromKey(key.ToString());
                return found == null ? null : found.InternalObject as Image;
            }
        }
    }
}
