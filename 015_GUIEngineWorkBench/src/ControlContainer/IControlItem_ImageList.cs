/*
 * Image list contract that adds bitmaps, icons and GIFs from file names, plain objects or IImage
 * values, each optionally under a string key. GetImageIDFromKey and GetImageKeyFromID convert
 * between a key and an int ID, and KeyList exposes a settable BiDirectionalHashtable.
 */
using System.Drawing;
using ObjectStore.datastructure;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_ImageList.
	/// </summary>
	public interface IControlItem_ImageList
	{
		void AddBitmap(string Filename);
		void AddBitmap(string Filename, string Key);
		void AddBitmap(object imageObject);
		void AddBitmap(object imageObject, string key);
		void AddBitmap(IImage Image);
		void AddBitmap(IImage Image, string Key);
		void AddIcon(string Filename);
		void AddIcon(string Filename, string Key);
		/// <summary>
		/// Keyed icon overload with an extra Force flag.
		/// </summary>
		void AddIcon(string Filename, string Key, bool Force);
        void AddIcon(System.Drawing.Icon icon, string Key);
		void AddIcon(System.Drawing.Icon icon);		
		void AddGif(string Filename);
		void AddGif(string Filename, string Key);
		int GetImageIDFromKey(string Key);
		IImage GetImageFromKey(string Key);
		string GetImageKeyFromID(int ID);
		int Count {get;}
		ISize Size {get; set;}
		BiDirectionalHashtable KeyList{ get; set;}
	}
}
