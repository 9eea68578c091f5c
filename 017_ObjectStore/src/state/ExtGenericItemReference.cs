/*
 * Pairs an item reference with a StateChangeOperation, defaulting to Change; equality and hashing
 * still come from the base class, so the operation plays no part in them.
 */
using System;


namespace ObjectStore.state
{
    [Serializable]
    public class ExtGenericItemReference : GenericItemReference
    {
        private StateChangeOperation stateChange = StateChangeOperation.Change;

        /// <summary>
        /// Copies only StructureID and IndexID from gir.
        /// </summary>
        public ExtGenericItemReference(GenericItemReference gir, StateChangeOperation op)
            : this(gir.StructureID, gir.IndexID, op)
        {
            this.stateChange = op;
        }
        public ExtGenericItemReference(int StructureID, int IndexID, StateChangeOperation op)
            : base(StructureID, IndexID)
        {
            this.stateChange = op;
        }

        public StateChangeOperation ChangeOperation
        {
            get { return stateChange; }
            set { stateChange = value; }
        }
    }
}
