/*
 * Data exchange contract in which data is stored and read by format, given as a string name or a
 * Type. Reads, format listings, presence checks and one SetData form also come with an autoConvert
 * flag. Audio, images and text have dedicated Contains checks, getters and setters, while file
 * drop lists have only a Contains check.
 */
using System;

namespace GUIEngine.WorkBench.ControlContainer
{
	public interface IDataObject
	{
		bool ContainsAudio ();
		bool ContainsFileDropList ();
		bool ContainsImage ();
		bool ContainsText ();
		System.IO.Stream GetAudioStream ();
		object GetData(Type format);
		object GetData (string format);
		object GetData (string format, bool autoConvert);
		bool GetDataPresent (string format);
		bool GetDataPresent (Type format);
		bool GetDataPresent (string format, bool autoConvert);

		string [] GetFormats ();
		string [] GetFormats (bool autoConvert);

		IImage GetImage ();
		string GetText ();
		void SetAudio (System.IO.Stream audioStream);
		/// <summary>
		/// Audio can be supplied as a Stream or as a byte array.
		/// </summary>
		void SetAudio (byte[] audioBytes);
		void SetData (string format, object data);
		void SetData (Type format, object data);
		/// <summary>
		/// Takes the data alone, with no format argument.
		/// </summary>
		void SetData (object data);
		void SetData (string format, bool autoConvert, object data);
		void SetImage (IImage image);
		void SetText (string textData);
	}
}
