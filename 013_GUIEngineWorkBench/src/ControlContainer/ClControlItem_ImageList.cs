/*
 * Keeps a WinForms ImageList for the container together with a two-way table of keys and indexes.
 * Every way of adding an image, from a file name, an Image, an IImage or an Icon, goes through the
 * private Add, which decides by key. A keyed image is appended and recorded in keyList, an image
 * without a key is appended but not recorded, and an image under an existing key is kept unless
 * forced. The image-list constructor rebuilds keyList from the keys the list already holds. Key
 * lookups ask the ImageList itself, not keyList.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    using System.Drawing;
    using System.Windows.Forms;
    using ObjectStore.datastructure;

    /// <summary>
    /// A named image list in the control container (never docked). Images are added from files,
    /// images or icons, each under a key (the file name when none is given); keys and indexes
    /// map both ways.
    /// </summary>
    public class ClControlItem_ImageList : ClControlItem, IControlItem_ImageList
    {
        private ImageList imageList;
        /// <summary>
        /// Maps each key to its index, for keyed images only; an image without a key has an index
        /// in the list but no entry here.
        /// </summary>
        private BiDirectionalHashtable keyList = new BiDirectionalHashtable();

        public ClControlItem_ImageList(string Name, string Text, string Context, short Type)
        {
            this.ID = Type;
            this.Text = Text;
            this.Context = Context;
            this.Name = Name;
            this.Visible = true;
            // A new list starts with 32-bit colour and 16x16 images.
            imageList = new ImageList();
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            needsDocking = false;
        }

        public ClControlItem_ImageList(ImageList list)
            : this(null, null, null, (short)CONSTANTS.CONTROLS.ImageList)
        {
            // Replaces the list made by the chained constructor. The loop records index i for each
            // non-empty key, so keys "a", "", "b" give a→0 and b→2.
            imageList = list;
            for (int i = 0; i < list.Images.Count; i++)
                if (!string.IsNullOrEmpty(list.Images.Keys[i]))
                    keyList.Add(list.Images.Keys[i], i);
        }

        public ImageList ImageList
        {
            get { return imageList; }
        }

        public ImageList NativeObject
        {
            get { return imageList; }
        }

        public override void InitForPopulation(IPoint location, ISize size)
        {
            // The container's size is not the images': they keep their own (16x16).
        }

        /// <summary>
        /// The size every image is shown at.
        /// </summary>
        public override ISize Size
        {
            get { return new ClSize(imageList.ImageSize); }
            // Takes only the engine's own ClSize, whose native size becomes the image size.
            set { imageList.ImageSize = (value as ClSize).NativeObject; }
        }

        public int Count
        {
            get { return imageList.Images.Count; }
        }

        public BiDirectionalHashtable KeyList
        {
            get { return keyList; }
            set { keyList = value; }
        }

        public void AddBitmap(string Filename)
        {
            // The file name doubles as the key, so adding the same file twice keeps only the first
            // image.
            AddBitmap(Filename, Filename);
        }

        public void AddBitmap(string Filename, string Key)
        {
            Add(System.Drawing.Image.FromFile(Filename), Key, false);
        }

        public void AddBitmap(object imageObject)
        {
            AddBitmap(imageObject, null);
        }

        public void AddBitmap(object imageObject, string key)
        {
            if (imageObject is IImage)
                imageObject = ((IImage)imageObject).InternalObject;
            Add((Image)imageObject, key, false);
        }

        public void AddBitmap(IImage Image)
        {
            AddBitmap(Image, null);
        }

        public void AddBitmap(IImage Image, string Key)
        {
            Add((Image)Image.InternalObject, Key, false);
        }

        public void AddIcon(string Filename)
        {
            AddIcon(Filename, Filename, false);
        }

        public void AddIcon(string Filename, string Key)
        {
            AddIcon(Filename, Key, false);
        }

        /// <summary>
        /// With Force, an image already under the key is replaced; without, it stays.
        /// </summary>
        public void AddIcon(string Filename, string Key, bool Force)
        {
            // The icon is disposed after ToBitmap, which gives the list a separate bitmap to keep.
            using (Icon icon = new Icon(Filename))
                Add(icon.ToBitmap(), Key, Force);
        }

        public void AddIcon(Icon icon, string Key)
        {
            Add(icon.ToBitmap(), Key, false);
        }

        public void AddIcon(Icon icon)
        {
            Add(icon.ToBitmap(), null, false);
        }

        public void AddGif(string Filename)
        {
            AddGif(Filename, Filename);
        }

        public void AddGif(string Filename, string Key)
        {
            Add(System.Drawing.Image.FromFile(Filename), Key, false);
        }

        /// <summary>
        /// -1 for an unknown key.
        /// </summary>
        public int GetImageIDFromKey(string Key)
        {
            // Searches the ImageList's own keys, which it matches without regard to case.
            return imageList.Images.IndexOfKey(Key);
        }

        /// <summary>
        /// Null for an unknown key.
        /// </summary>
        public IImage GetImageFromKey(string Key)
        {
            int index = GetImageIDFromKey(Key);
            return (index < 0) ? null : new ClImage(imageList.Images[index]);
        }

        /// <summary>
        /// Null for an index with no key.
        /// </summary>
        public string GetImageKeyFromID(int ID)
        {
            if (ID < 0 || ID >= imageList.Images.Count)
                return null;
            // Keys[ID] is empty for an image added without a key, and that comes back as null.
            string key = imageList.Images.Keys[ID];
            return string.IsNullOrEmpty(key) ? null : key;
        }

        private void Add(Image image, string key, bool force)
        {
            if (!string.IsNullOrEmpty(key))
            {
                // For example, adding "x" to a list of two images appends it at index 2 and
                // records x→2. Adding "x" again drops the new image, unless force is set, in which
                // case it overwrites index 2.
                int index = imageList.Images.IndexOfKey(key);
                if (index >= 0)
                {
                    if (force)
                    {
                        // The index and key stay the same, so keyList needs no change.
                        imageList.Images[index] = image;
                        imageList.Images.SetKeyName(index, key);
                    }
                    return;
                }
                imageList.Images.Add(key, image);
                // The new image is last, so its index is Count - 1.
                keyList.Add(key, imageList.Images.Count - 1);
            }
            else
            {
                imageList.Images.Add(image);
            }
        }
    }
}
