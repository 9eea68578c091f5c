/*
 * Wraps a state object of type TS whose StateDescriptor holds the item's value of type TI, and
 * records value changes for undo and redo. The change paths get a ChangedStateDescriptor from
 * SaveOldState, call the remove lookup handler before changing the value and the add handler after
 * it, and pass the descriptor to SaveNewState, which appends it to the ObjectStateList. Recording
 * happens only when the per-type flag, GlobalStateManagement.StateManagement and a state list are
 * all present. RestoreState later writes back either a whole snapshot or a single property value.
 */
using System;
using System.Linq;
using ObjectStore.Core;

namespace ObjectStore.state
{
    public class BaseItemHelper
    {
        private static bool cloneOnInsert = true;

        public static bool CloneOnInsert
        {
            get { return cloneOnInsert; }
            set { cloneOnInsert = value; }
        }
    }

    public class BaseItem<TI, TS> : IExtendedGetItemState, ILookupEnabled, IDescriptableItemState
        where TI : class, ICloneable
        where TS : class, IDescriptableState, new()
    {
        #region fields
        protected TS m_oState = null;
        protected ObjectStateList m_oObjectStateList = null;
        /// <summary>
        /// Static fields are shared by every item with the same TI and TS. m_iTypeID is not
        /// assigned in this class, so TypeID, which goes into item references and descriptors,
        /// stays -1 unless it is set elsewhere.
        /// </summary>
        protected static int m_iTypeID = -1;
        /// <summary>
        /// Overwritten from the "UndoRedoEnabled" setting by every constructor and by the
        /// StateManagement setter, so whichever runs last decides for all items of this type.
        /// </summary>
        protected static bool m_bStateManagement = false;
        /// <summary>
        /// Caches PropertyInfo lookups by property name for TI; ApplyStateChange and RestoreState
        /// use it to read and write single properties.
        /// </summary>
        private static TypePropertyDictionary<TI> Lookup = new TypePropertyDictionary<TI>();
        static Type TIType = typeof(TI);

        private LookupItemRemove removeLookupHandler = null;
        private LookupItemAdd addLookupHandler = null;
        
        /// <summary>
        /// Copied into the descriptors made by ApplyStateChange and ApplyGlobalChangeState; the
        /// Value setter does not copy it.
        /// </summary>
        protected bool m_bNeedReverseOnRestore = true;
        #endregion

        #region constructors
        public BaseItem(IDescriptableState oState)
        {
            BaseItem<TI, TS>.m_bStateManagement = UserConfigurationManager.Settings.Get<bool>("UndoRedoEnabled");
            // The item keeps the passed object itself as its state, not a copy. If that object is
            // not a TS, m_oState is null and the properties fall back to -1 and default values.
            m_oState = oState as TS;

            if (null != m_oState)
            {
                m_oState.IndexID = oState.IndexID;
                if (null != oState.StateDescriptor)
                {
                    m_oState.StateDescriptor = oState.StateDescriptor;
                }

                m_oState.StructureID = oState.StructureID;
            }
        }

        public BaseItem(IDescriptableState oState, ObjectStateList oObjectStateList)
        {
            BaseItem<TI, TS>.m_bStateManagement = UserConfigurationManager.Settings.Get<bool>("UndoRedoEnabled");
            m_oState = oState as TS;
            m_oObjectStateList = oObjectStateList;
            if (null != m_oState)
            {
                m_oState.IndexID = oState.IndexID;

                if (null != oState.StateDescriptor)
                {
                    m_oState.StateDescriptor = oState.StateDescriptor;
                }

                m_oState.StructureID = oState.StructureID;
            }
            m_oObjectStateList = oObjectStateList;
        }

        public BaseItem(TI oValue, int iIndexID, int iStructureID)
          : this(oValue, iIndexID, iStructureID, null)
        {
            BaseItem<TI, TS>.m_bStateManagement = UserConfigurationManager.Settings.Get<bool>("UndoRedoEnabled");
        }

        public BaseItem(TI oValue, int iIndexID, int iStructureID, ObjectStateList oObjectStateList)
        {
            BaseItem<TI, TS>.m_bStateManagement = UserConfigurationManager.Settings.Get<bool>("UndoRedoEnabled");
            m_oState = new TS();
            m_oState.IndexID = iIndexID;


            // With CloneOnInsert on, the item stores oValue.Clone(), so oValue must not be null,
            // and later edits to it do not reach the item.
            if (BaseItemHelper.CloneOnInsert)
            {
                m_oState.StateDescriptor = oValue.Clone() as TI;
            }
            else
            {
                m_oState.StateDescriptor = oValue;
            }

            m_oState.StructureID = iStructureID;
            m_oObjectStateList = oObjectStateList;
        }
        #endregion

        #region cloner
        /// <summary>
        /// Deep-copies the value with TI.Clone and builds a new item with the same ids and state
        /// list. The lookup handlers are not carried over, and the item needs a state with a
        /// non-null value.
        /// </summary>
        public virtual object Clone()
        {
            object obj2;
            TI local = m_oState.StateDescriptor as TI;
            obj2 = local.Clone();

            return new BaseItem<TI, TS>(obj2 as TI, m_oState.IndexID, m_oState.StructureID, m_oObjectStateList);
        }
        #endregion

        #region items proprieties
        public int StructureID
        {
            get
            {
                if (null != m_oState)
                    return m_oState.StructureID;

                return -1;
            }

            set
            {
                if (null != m_oState)
                    m_oState.StructureID = value;
            }
        }

        public int IndexID
        {
            get
            {
                if (null != m_oState)
                    return m_oState.IndexID;
                return -1;
            }

            set
            {
                if (null != m_oState)
                    m_oState.IndexID = value;
            }
        }

        public int TypeID
        {
            get
            {
                return BaseItem<TI, TS>.m_iTypeID;
            }
        }

        public bool NeedReverseOnRestore
        {
            get { return m_bNeedReverseOnRestore; }
            set { m_bNeedReverseOnRestore = value; }
        }

        public bool StateManagement
        {
            get
            {
                return BaseItem<TI, TS>.m_bStateManagement;
            }

            set
            {
                BaseItem<TI, TS>.m_bStateManagement = value;
            }
        }
           
        /// <summary>
        /// ritorna il riferimento all'oggetto
        /// </summary>
        public GenericItemReference GetItemReference
        {
            get
            {
                return new GenericItemReference(this.StructureID, this.IndexID, this.TypeID, TIType);
            }
        }

        public TI Value
        {
            get
            {
                TI instance1;
                if (null == m_oState)
                {
                    TI instance2 = default(TI);
                    instance1 = instance2;
                }
                else
                    instance1 = m_oState.StateDescriptor as TI;
                return instance1;
            }
            // The old snapshot is taken before the lookup handlers run, so the remove handler sees
            // the item with its old value and the add handler sees it with the new one. Without a
            // state the set is ignored.
            set
            {
                if (null != m_oState)
                {
                    ChangedStateDescriptor oCSD = SaveOldState();

                    if (null != removeLookupHandler)
                        removeLookupHandler(this);

                    m_oState.StateDescriptor = value;

                    if (null != addLookupHandler)
                        addLookupHandler(this);

                    SaveNewState(oCSD);
                }
            }
        }

        public void SetProperty(string propertyName, object value)
        {
            ApplyStateChange(propertyName, value);
        }

        /// <summary>
        /// applica un cambiamento di stato, usato per supportare la MFU
        /// </summary>
        /// <param name="val"></param>
        protected void ApplyStateChange(string property, object val)
        {
            ApplyStateChange(property, val, null);
        }

        /// <summary>
        /// Records only the one property: SaveOldState(ChangeType.Property) skips the full
        /// snapshot, and the old and new property values go into the descriptor instead.
        /// </summary>
        protected void ApplyStateChange(string property, object val, object[] indexes)
        {
            if (string.IsNullOrEmpty(property))
                return;
            ChangedStateDescriptor oCSD = SaveOldState(ChangeType.Property);
            // SaveOldState returns null when state management is off or there is no state list; the
            // property is then written without recording the change.
            bool removed = false;
            {
                try
                {
                    TI item = Value;
                    // A null value returns here, before anything is recorded or removed from the
                    // lookup.
                    if (null == item)
                        return;

                    if (null != removeLookupHandler)
                        removeLookupHandler(this);
                    // removed marks that the item may be out of the lookup, so the catch block
                    // re-adds it before rethrowing. Without it, an exception from reading or
                    // writing the property would leave the item missing from the lookup.
                    removed = true;

                    if (null != oCSD)
                    {
                        oCSD.PropertyName = property;
                        oCSD.PropertyIndexes = indexes;
                        // The old value comes through GetPropertyValue, which clones
                        // reference-type ICloneable values, so later edits to the live property do
                        // not change what undo restores.
                        oCSD.OldProperty = Lookup.GetPropertyValue(item, property, indexes);
                    }
                    Lookup.SetPropertyValue(item, property, val, indexes);
                    if (null != oCSD)
                    {
                        oCSD.NewProperty = val;
                        oCSD.NeedReverseOnRestore = NeedReverseOnRestore;

                        SaveNewState(oCSD, ChangeType.Property);

                        // RestoreState uses ChangeType.Property to write back only PropertyName
                        // rather than a whole state.
                        oCSD.ChangeType = ChangeType.Property;
                    }

                    removed = false;
                    if (null != addLookupHandler)
                        addLookupHandler(this);
                }
                catch (Exception e)
                {
                    if (removed && null != addLookupHandler)
                        addLookupHandler(this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs a caller-supplied setter between the lookup removal and the re-add, and records a
        /// whole-object snapshot around it. Any exception is caught and dropped, so the change then
        /// goes unrecorded and the add handler may not run.
        /// </summary>
        protected void ApplyStateChange(BaseStateSetProperty SetHandler)
        {
            ChangedStateDescriptor oCSD = SaveOldState();
            if (null != oCSD)
                oCSD.NeedReverseOnRestore = NeedReverseOnRestore;
            try
            {
                if (null != removeLookupHandler)
                    removeLookupHandler(this);

                if (null != SetHandler)
                    SetHandler();

                if (null != addLookupHandler)
                    addLookupHandler(this);

                SaveNewState(oCSD);
            }
            catch (Exception e)
            {
                // do nothing for now
            }

        }

        public void SaveNewState(TI value)
        {
            ApplyGlobalChangeState(value);
        }

        /// <summary>
        /// Follows the same pattern but replaces the whole StateDescriptor with pValue. The value
        /// is stored as given, without cloning, and exceptions are dropped in the same way.
        /// </summary>
        protected void ApplyGlobalChangeState(object pValue)
        {
            ChangedStateDescriptor oCSD = SaveOldState();
            if (null != oCSD)
                oCSD.NeedReverseOnRestore = NeedReverseOnRestore;
            try
            {
                if (null != removeLookupHandler)
                    removeLookupHandler(this);

                if (null != m_oState)
                    m_oState.StateDescriptor = pValue;

                if (null != addLookupHandler)
                    addLookupHandler(this);

                SaveNewState(oCSD);
            }
            catch (Exception e)
            {
                // do nothing for now
            }
        }

        protected ChangedStateDescriptor SaveOldState() { return SaveOldState(ChangeType.Object); }
        /// <summary>
        /// Returns null unless recording is on, so callers check for null before filling the
        /// descriptor. ChangeType.Object stores a cloned snapshot as OldState; ChangeType.Property
        /// leaves the descriptor for the caller to fill with the property value.
        /// </summary>
        protected ChangedStateDescriptor SaveOldState(ChangeType ct)
        {
            if (BaseItem<TI, TS>.m_bStateManagement && GlobalStateManagement.StateManagement && null != m_oObjectStateList)
            {
                ChangedStateDescriptor oCSD = new ChangedStateDescriptor(StructureID, TypeID);
                oCSD.IndexID = IndexID;
                if (ct == ChangeType.Object)
                    oCSD.OldState = GetItemState();
                return oCSD;
            }
            return null;
        }

        protected void SaveNewState(ChangedStateDescriptor oCSD) { SaveNewState(oCSD, ChangeType.Object); }
        /// <summary>
        /// Checks the same conditions as SaveOldState because it dereferences oCSD, which is null
        /// whenever they fail. For ChangeType.Object the new snapshot is a clone taken after the
        /// change.
        /// </summary>
        protected void SaveNewState(ChangedStateDescriptor oCSD, ChangeType ct)
        {
            if (BaseItem<TI, TS>.m_bStateManagement && GlobalStateManagement.StateManagement && null != m_oObjectStateList)
            {
                oCSD.IndexID = IndexID;
                if (ct == ChangeType.Object)
                    oCSD.NewState = GetItemState();
                m_oObjectStateList.Add(oCSD);
            }
        }
        #endregion

        #region sates utilities
        /// <summary>
        /// Without a state it creates an empty TS, keeps it and returns that live instance.
        /// Otherwise it returns a clone, so snapshots taken for undo do not change with later
        /// edits.
        /// </summary>
        public IDescriptableState GetItemState()
        {
            if (null == m_oState)
            {
                m_oState = Activator.CreateInstance<TS>();
                return m_oState;
            }
            return m_oState.Clone() as IDescriptableState;
        }

        /// <summary>
        /// Replaces the state with a fresh TS that holds the ids and a TI.Clone of the given
        /// descriptor, so the snapshot in the state list stays unchanged after a restore. The
        /// lookup handlers are not called.
        /// </summary>
        public void SetItemState(IDescriptableState oItemState)
        {
            TS newInstance = Activator.CreateInstance<TS>();

            IDescriptableState newState = newInstance as IDescriptableState;
            newState.IndexID = oItemState.IndexID;
            newState.StructureID = oItemState.StructureID;
            
            newState.StateDescriptor = null == oItemState.StateDescriptor ? null : (oItemState.StateDescriptor as TI).Clone();

            m_oState = newState as TS;
        }

        /// <summary>
        /// Undo applies the old side of the descriptor and redo the new side, either as a whole
        /// snapshot through SetItemState or as one property through Lookup. Nothing is recorded
        /// here, so restoring adds no entries to the state list.
        /// </summary>
        public void RestoreState(bool isUndo, ChangedStateDescriptor oCSD)
        {
            if (isUndo)
            {
                if (oCSD.ChangeType == ChangeType.Object)
                {
                    SetItemState(oCSD.OldState);
                }
                else
                {
                    TI item = Value;
                    if (null == item)
                        return;

                    if (string.IsNullOrEmpty(oCSD.PropertyName))
                        return;

                    Lookup.SetPropertyValue(item, oCSD.PropertyName, oCSD.OldProperty, oCSD.PropertyIndexes);
                }
            }
            else
            {
                if (oCSD.ChangeType == ChangeType.Object)
                {
                    SetItemState(oCSD.NewState);
                }
                else
                {
                    TI item = Value;
                    if (null == item)
                        return;

                    if (string.IsNullOrEmpty(oCSD.PropertyName))
                        return;

                    Lookup.SetPropertyValue(item, oCSD.PropertyName, oCSD.NewProperty, oCSD.PropertyIndexes);
                }
            }
        }

        /* ritorna lo stato attuale dell'oggetto
         */
        public IDescriptableState GetItemState(bool clone)
        {
            // With clone false the live state is returned, and it may be null.
            if (clone)
            {
                return GetItemState();
            }

            return m_oState;
        }
        #endregion

        #region methods
        /// <summary>
        /// imposta i gestori dell'evento lookup
        /// </summary>
        /// <param name="RemoveLookupHandler"></param>
        /// <param name="AddLookupHandler"></param>
        public void SetLookupHandlers(LookupItemRemove removeLookupHandler, LookupItemAdd addLookupHandler)
        {
            // A handler is only set when none is present, so a second call does not replace it;
            // call ResetLookupHandlers first to change them.
            if (null == this.removeLookupHandler)
                this.removeLookupHandler = removeLookupHandler;

            if (null == this.addLookupHandler)
                this.addLookupHandler = addLookupHandler;
        }

        public void ResetLookupHandlers()
        {
            removeLookupHandler = null;
            addLookupHandler = null;
        }

        
        #endregion
    }
}
