using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Wraps a System.Drawing.Image. Built from an IImage it wraps the same native image.
    /// </summary>
    public class ClImage : IImage
    {
        private Image internalObject;

        public ClImage(Image image)
        {
            internalObject = image;
        }

        /// <summary>
        /// Takes an Image or an IImage; anything else leaves the wrapper empty.
        /// </summary>
        public ClImage(object image)
        {
            if (image is Image)
                internalObject = (Image)image;
            else if (image is IImage)
                internalObject = ((IImage)image).InternalObject as Image;
        }

        public object InternalObject
        {
            get { return internalObject; }
        }

        public Image NativeObject
        {
            get { return internalObject; }
        }
    }
}
