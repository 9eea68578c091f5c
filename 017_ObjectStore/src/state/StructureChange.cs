/*
 * Records one change to a structure: an action code, the ids involved, a position, a parameter
 * table and a copy of an item state. ActionType stays -1 until one of the Set methods picks ADD,
 * REMOVE, INSERT or CHANGE.
 */
using System.Collections.Generic;
using System.Collections;

namespace ObjectStore.state
{
    /// <summary>
    /// Descrive il cambiamento su di una struttura
    /// 
    /// Struttura => List<ItemTableState>
    /// ItemTableState => SortedDictionary<int, IDescriptableItemState>
    /// IDescriptableItemState 
    /// </summary>
    public class StructureChange
    {
        public readonly int ADD = 0;
        public readonly int REMOVE = 1;
        public readonly int INSERT = 2;
        public readonly int CHANGE = 3;

        private int type = -1;
        private int myIndexID = -1;
        private int myStructureID = -1;
        private IDescriptableState state = null;

        public int Position = -1;

        public Hashtable ParamList = new Hashtable();
        public void SetAdd()
        {
            type = ADD;
        }

        public void SetInsert()
        {
            type = INSERT;
        }

        public void SetRemove()
        {
            type = REMOVE;
        }

        public void SetChange()
        {
            type = CHANGE;
        }

        public int ActionType
        {
            get { return type; }
        }

        public IDescriptableState ItemState
        {
            get{return this.state;}
            // The setter stores a clone made by the state's own Clone, so later changes to the
            // source state do not alter the record; a null value throws.
            set { this.state = value.Clone() as IDescriptableState;  }
        }

        public int StructureID
        {
            get { return myStructureID; }
            set { myStructureID = value; }
        }

        public int IndexID
        {
            get { return myIndexID; }
            set { myIndexID = value; }
        }
    }
}
