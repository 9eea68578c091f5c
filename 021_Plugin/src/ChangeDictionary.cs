using System.Collections.Generic;

using ObjectStore.state;

namespace Plugin
{
    /// <summary>
    /// The changes of one undo/redo: by structure id, then by index id, the operations done on the
    /// item.
    /// </summary>
    public class ChangeDictionary : Dictionary<int, SortedList<int, StateChangeOperation>>
    {
    }
}
