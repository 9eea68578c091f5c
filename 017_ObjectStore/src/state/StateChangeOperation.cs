/*
 * Kinds of state change with bit values; the combined members are sums, e.g. Add 2 + Remove 4 =
 * AddRemove 6.
 */
namespace ObjectStore.state
{
	/// <summary>
	/// StateChangeOperation enumeration.
	/// </summary>
	public enum StateChangeOperation : int
	{
		Change	= 1,
		Add			= 2,
		Remove	= 4,
		AddRemove		= 6,
		AddChange		= 3,
		ChangeRemove	= 5
	}
}
