/*
 * Contract for collections that filter their ObjType items into a ReferenceCollection and expose
 * them as a generic IList.
 */
using System.Collections;
using System.Collections.Generic;

namespace ObjectStore.datastructure.collections
{
	/// <summary>
	/// Summary description for IFilterable.
	/// </summary>
	public interface IFilterable<ObjType> 
	{
		ReferenceCollection<ObjType> Filter(ReflectiveFilter<ObjType> filter);
		IList<ObjType> GenericList { get; } 
	}
}
