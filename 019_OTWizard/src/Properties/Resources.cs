namespace OTWizard.Properties {
	using System.Drawing;

	/// <summary>
	/// The wizard's logos, embedded in the assembly as OTWizard.Properties.&lt;name&gt;.png.
	/// </summary>
	internal class Resources {
		internal static Bitmap IconaPribero {
			get { return new Bitmap(typeof(Resources), "IconaPribero.png"); }
		}

		internal static Bitmap IconaPriberoMod {
			get { return new Bitmap(typeof(Resources), "IconaPriberoMod.png"); }
		}

		internal static Bitmap IconaPriberoMod2 {
			get { return new Bitmap(typeof(Resources), "IconaPriberoMod2.png"); }
		}
	}
}
