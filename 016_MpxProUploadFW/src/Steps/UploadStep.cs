/*
 * Declares five steps, SelectFW through Verify, numbered 0 to 4, and a parameterless port-update
 * delegate.
 */
using System.Windows.Forms;

using CommissioningCommon;

namespace MpxProUploadFW.Steps
{
	#region Enums and delegates
	public enum StepsEnum
	{
		SelectFW,
		Scan,
		SelectDevice,
		Upload,
		Verify
	}

	public delegate void UpdatePortDelegate();
	#endregion
}
