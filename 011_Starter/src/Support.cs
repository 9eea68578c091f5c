/*
 * Subclasses BaseSupport only to report "Support" as the application name.
 */
namespace Starter
{
	public class Support : BaseSupport
	{
		#region Overrides
		
		public override string ApplicationName 
		{
			get { return "Support"; }
		}

		#endregion
	}
}
