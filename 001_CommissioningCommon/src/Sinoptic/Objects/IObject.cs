namespace CommissioningCommon.Sinoptic.Objects
{
	/// <summary>A visual object of a synoptic page (see BaseObject).</summary>
	public interface IObject
	{
	}
}
