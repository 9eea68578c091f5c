using System.Drawing;

namespace CommissioningCommon.Print.Sections
{
	/// <summary>
	/// A part of a printed page (header, body, footer). Draw prints it from vPos down, within
	/// sectionInfo.MaxHeight, sets sectionInfo.EffectiveHeight to the height used and returns true
	/// when it continues on the next page.
	/// </summary>
	public abstract class SectionBase
	{
		public class SectionInfo
		{
			public int MaxHeight;
			public int EffectiveHeight;
			public Font Font;
		}

		/// <summary>Vertical position where drawing goes on.</summary>
		protected int vPos;
		protected SectionInfo sectionInfo = new SectionInfo();

		public abstract bool Draw(PageInfo page);
	}
}
