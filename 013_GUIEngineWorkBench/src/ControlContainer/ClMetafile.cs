/*
 * Wraps a GDI+ Metafile behind IMetafile, so engine code can read its size, format and properties,
 * save it, and play records without handling System.Drawing types directly. Plain values are
 * forwarded as they are. Composite values come back in new engine wrappers (ClSizeF, ClSize,
 * ClImageFormat, ClColorPalette, ClPropertyItem, ClMetafileHeader, ClEncoderParameters,
 * ClRectangleF). Engine arguments are unwrapped by casting them to their concrete wrappers and
 * reading NativeObject, and enum values cross the boundary through the Enum helpers in both
 * directions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using GUIEngine.WorkBench.Global;

namespace GUIEngine.WorkBench.ControlContainer
{
    internal class ClMetafile : IMetafile
    {
        private System.Drawing.Imaging.Metafile internalObject;

        internal System.Drawing.Imaging.Metafile NativeObject
        {
            get
            {
                return internalObject;
            }
        }

        /// <summary>
        /// Leaves no metafile wrapped, so NativeObject returns null for such an instance.
        /// </summary>
        public ClMetafile()
        {
        }

        /// <summary>
        /// Adopts the given metafile, so Dispose on this wrapper disposes that same object.
        /// </summary>
        public ClMetafile(System.Drawing.Imaging.Metafile obj)
        {
            internalObject = obj;
        }

        public object Tag
        {
            get
            {
                return internalObject.Tag;
            }

            set
            {
                internalObject.Tag = value;
            }
        }

        /// <summary>
        /// Each read builds a new wrapper around the current native value, so two reads give two
        /// distinct wrapper objects.
        /// </summary>
        public ISizeF PhysicalDimension
        {
            get
            {
                return new ClSizeF(internalObject.PhysicalDimension);
            }
        }

        public ISize Size
        {
            get
            {
                return new ClSize(internalObject.Size);
            }
        }

        public int Width
        {
            get
            {
                return internalObject.Width;
            }
        }

        public int Height
        {
            get
            {
                return internalObject.Height;
            }
        }

        public float HorizontalResolution
        {
            get
            {
                return internalObject.HorizontalResolution;
            }
        }

        public float VerticalResolution
        {
            get
            {
                return internalObject.VerticalResolution;
            }
        }

        public int Flags
        {
            get
            {
                return internalObject.Flags;
            }
        }

        public IImageFormat RawFormat
        {
            get
            {
                return new ClImageFormat(internalObject.RawFormat);
            }
        }

        /// <summary>
        /// The native pixel format is mapped to the engine's PixelFormat through
        /// EnumPixelFormat.I2W_PixelFormat rather than returned as is.
        /// </summary>
        public PixelFormat PixelFormat
        {
            get
            {
                return EnumPixelFormat.I2W_PixelFormat(internalObject.PixelFormat);
            }
        }

        /// <summary>
        /// The getter wraps the native palette; the setter needs a ClColorPalette, whose native
        /// palette is assigned to the metafile.
        /// </summary>
        public IColorPalette Palette
        {
            get
            {
                return new ClColorPalette(internalObject.Palette);
            }

            set
            {
                ClColorPalette tmpPalette = value as ClColorPalette;
                internalObject.Palette = tmpPalette.NativeObject;
            }
        }

        /// <summary>
        /// The raw Guid and int arrays from GDI+ are handed back without wrapping.
        /// </summary>
        public Guid[] FrameDimensionsList
        {
            get
            {
                return internalObject.FrameDimensionsList;
            }
        }

        public int[] PropertyIdList
        {
            get
            {
                return internalObject.PropertyIdList;
            }
        }

        /// <summary>
        /// Builds a parallel array of wrappers: three native items give three ClPropertyItem
        /// entries at the same indexes, and an empty native array gives an empty result.
        /// </summary>
        public IPropertyItem[] PropertyItems
        {
            get
            {
                System.Drawing.Imaging.PropertyItem[] nativeItems = internalObject.PropertyItems;
                ClPropertyItem[] tmpItems = new ClPropertyItem[nativeItems.Length];
                for (int i = 0; i < nativeItems.Length; i++)
                {
                    tmpItems[i] = new ClPropertyItem(nativeItems[i]);
                }
                return tmpItems;
            }
        }

        /// <summary>
        /// These four overloads call the static Metafile.GetMetafileHeader, so they read the
        /// handle, file or stream given and ignore the metafile this wrapper holds; wmfHeader must
        /// be a ClWmfPlaceableFileHeader.
        /// </summary>
        public IMetafileHeader GetMetafileHeader(System.IntPtr hmetafile, IWmfPlaceableFileHeader wmfHeader)
        {
            ClWmfPlaceableFileHeader tmpHeader = wmfHeader as ClWmfPlaceableFileHeader;
            return new ClMetafileHeader(System.Drawing.Imaging.Metafile.GetMetafileHeader(hmetafile,
            tmpHeader.NativeObject));
        }

        public IMetafileHeader GetMetafileHeader(IntPtr henhmetafile)
        {
            return new ClMetafileHeader(System.Drawing.Imaging.Metafile.GetMetafileHeader(henhmetafile));
        }

        public IMetafileHeader GetMetafileHeader(string fileName)
        {
            return new ClMetafileHeader(System.Drawing.Imaging.Metafile.GetMetafileHeader(fileName));
        }

        public IMetafileHeader GetMetafileHeader(Stream stream)
        {
            return new ClMetafileHeader(System.Drawing.Imaging.Metafile.GetMetafileHeader(stream));
        }

        /// <summary>
        /// Only this overload reads the header of the wrapped metafile itself.
        /// </summary>
        public IMetafileHeader GetMetafileHeader()
        {
            return new ClMetafileHeader(internalObject.GetMetafileHeader());
        }

        /// <summary>
        /// Returns the native enhanced-metafile handle as a bare IntPtr, which this wrapper does
        /// not track or release.
        /// </summary>
        public IntPtr GetHenhmetafile()
        {
            return internalObject.GetHenhmetafile();
        }

        /// <summary>
        /// The record type is converted through EnumEmfPlusRecordType before playback, while flags,
        /// dataSize and data pass through unchanged.
        /// </summary>
        public void PlayRecord(EmfPlusRecordType recordType, int flags, int dataSize, byte[] data)
        {
            internalObject.PlayRecord(EnumEmfPlusRecordType.W2I_EmfPlusRecordType(recordType), flags, dataSize, data);
        }

        /// <summary>
        /// Returns the native clone, not a new ClMetafile.
        /// </summary>
        public object Clone()
        {
            return internalObject.Clone();
        }

        public void Dispose()
        {
            internalObject.Dispose();
        }

        /// <summary>
        /// Asks GDI+ which parameters the encoder with this Guid supports and wraps the answer.
        /// </summary>
        public IEncoderParameters GetEncoderParameterList(Guid encoder)
        {
            return new ClEncoderParameters(internalObject.GetEncoderParameterList(encoder));
        }

        /// <summary>
        /// Saves using GDI+'s default choice of format; the other overloads need a ClImageFormat,
        /// or a ClImageCodecInfo together with ClEncoderParameters.
        /// </summary>
        public void Save(string filename)
        {
            internalObject.Save(filename);
        }

        public void Save(string filename, IImageFormat format)
        {
            ClImageFormat tmpFormat = format as ClImageFormat;
            internalObject.Save(filename, tmpFormat.NativeObject);
        }

        public void Save(string filename, IImageCodecInfo encoder, IEncoderParameters encoderParams)
        {
            ClImageCodecInfo tmpEncoder = encoder as ClImageCodecInfo;
            ClEncoderParameters tmpEncoderParams = encoderParams as ClEncoderParameters;
            internalObject.Save(filename, tmpEncoder.NativeObject, tmpEncoderParams.NativeObject);
        }

        public void Save(Stream stream, IImageFormat format)
        {
            ClImageFormat tmpFormat = format as ClImageFormat;
            internalObject.Save(stream, tmpFormat.NativeObject);
        }

        public void Save(Stream stream, IImageCodecInfo encoder, IEncoderParameters encoderParams)
        {
            ClImageCodecInfo tmpEncoder = encoder as ClImageCodecInfo;
            ClEncoderParameters tmpEncoderParams = encoderParams as ClEncoderParameters;
            internalObject.Save(stream, tmpEncoder.NativeObject, tmpEncoderParams.NativeObject);
        }

        /// <summary>
        /// SaveAdd adds frames to a file begun by a Save call with encoder parameters; the
        /// arguments must be ClEncoderParameters and, in the image form, a ClImage.
        /// </summary>
        public void SaveAdd(IEncoderParameters encoderParams)
        {
            ClEncoderParameters tmpEncoderParams = encoderParams as ClEncoderParameters;
            internalObject.SaveAdd(tmpEncoderParams.NativeObject);
        }

        public void SaveAdd(IImage image, IEncoderParameters encoderParams)
        {
            ClEncoderParameters tmpEncoderParams = encoderParams as ClEncoderParameters;
            ClImage tmpImage = image as ClImage;
            internalObject.SaveAdd(tmpImage.NativeObject, tmpEncoderParams.NativeObject);
        }

        /// <summary>
        /// The engine unit is converted into a local native GraphicsUnit before GetBounds runs, and
        /// the result comes back as a new ClRectangleF.
        /// </summary>
        public IRectangleF GetBounds(ref GraphicsUnit pageUnit)
        {
            System.Drawing.GraphicsUnit tmpUnit = EnumGraphicsUnit.W2I_GraphicsUnit(pageUnit);
            return new ClRectangleF(internalObject.GetBounds(ref tmpUnit));
        }

        /// <summary>
        /// dimension must be a ClFrameDimension, and its native value selects which frame sequence
        /// is counted or activated.
        /// </summary>
        public int GetFrameCount(IFrameDimension dimension)
        {
            ClFrameDimension tmpDimension = dimension as ClFrameDimension;
            return internalObject.GetFrameCount(tmpDimension.NativeObject);
        }

        public int SelectActiveFrame(IFrameDimension dimension, int frameIndex)
        {
            ClFrameDimension tmpDimension = dimension as ClFrameDimension;
            return internalObject.SelectActiveFrame(tmpDimension.NativeObject, frameIndex);
        }

        /// <summary>
        /// Rotates or flips the wrapped metafile in place after converting the engine enum.
        /// </summary>
        public void RotateFlip(RotateFlipType rotateFlipType)
        {
            internalObject.RotateFlip(EnumRotateFlipType.W2I_RotateFlipType(rotateFlipType));
        }

        public IPropertyItem GetPropertyItem(int propid)
        {
            return new ClPropertyItem(internalObject.GetPropertyItem(propid));
        }

        public void RemovePropertyItem(int propid)
        {
            internalObject.RemovePropertyItem(propid);
        }

        /// <summary>
        /// propitem must be a ClPropertyItem; its native item is stored on the metafile and
        /// replaces any existing item with the same id.
        /// </summary>
        public void SetPropertyItem(IPropertyItem propitem)
        {
            ClPropertyItem tmpPropItem = propitem as ClPropertyItem;
            internalObject.SetPropertyItem(tmpPropItem.NativeObject);
        }

        /// <summary>
        /// A ClMetafile argument is unwrapped first, so the comparison is between native metafiles;
        /// GetHashCode below also uses the native object, so equal wrappers hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            ClMetafile other = obj as ClMetafile;
            return internalObject.Equals(other != null ? other.NativeObject : obj);
        }

        public override int GetHashCode()
        {
            return internalObject.GetHashCode();
        }

    }
}
