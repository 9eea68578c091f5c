/*
 * Wraps an IntegerState and, when attached to an ObjectStateList, records each change of Value as
 * a ChangedStateDescriptor holding cloned before and after states. RestoreState later applies
 * either state for undo or redo. Recording needs a list, the item's StateManagement flag and
 * GlobalStateManagement.StateManagement all true.
 */
using System;

namespace ObjectStore.state{
    public class IntegerItem : IDescriptableItemState, ICloneable, IExtendedGetItemState
    {
		#region ConstantesPublic

		public const int TYPEID = 0 ;
			
		#endregion

		#region Variablesmembres
		
		private IntegerState m_iState = null ;
		
		private int m_iTypeID = 0 ;
		
		private ObjectStateList m_oObjectStateList = null ;
		
		private bool m_bStateManagement = true ;
		
		private bool m_bNeedReverseOnRestore = true ;

		#endregion

		#region Constructeurs

		public IntegerItem(IDescriptableState oState){
			
			// The as cast leaves m_iState null if oState is not an IntegerState, and the
			// properties below then throw NullReferenceException.
			m_iState = oState as IntegerState ;
			
		}
		
		public IntegerItem(IDescriptableState oState, ObjectStateList oObjectStateList){
			
			m_iState = oState as IntegerState ;
			
			m_oObjectStateList = oObjectStateList ;
			
		}

		/// <summary>
		/// Arguments come in value, index, structure order, but IntegerState takes the index first.
		/// </summary>
		public IntegerItem(int iValue, int iIndexID, int iStructureID){
			
			m_iState = new IntegerState(iIndexID, iValue, iStructureID) ;
			
		}
		
		public IntegerItem(int iValue, int iIndexID, int iStructureID, ObjectStateList oObjectStateList){
			
			m_iState = new IntegerState(iIndexID, iValue, iStructureID) ;
			
			m_oObjectStateList = oObjectStateList;
			
		}

		#endregion
		
		#region Méthodes

		public object Clone(){

			// The copy gets its own state and a cloned list; NeedReverseOnRestore and
			// StateManagement are not copied and start as true.
			return new IntegerItem( m_iState.Value , m_iState.IndexID , m_iState.StructureID , m_oObjectStateList == null ? null : (ObjectStateList) m_oObjectStateList.Clone() );
			
		}

		#endregion
		
		#region Propriétés
		
		public bool NeedReverseOnRestore{
			
			get{
				
				return m_bNeedReverseOnRestore ;
				
			}set{
				
				m_bNeedReverseOnRestore = value ;
				
			}
			
		}
		
		
		public int StructureID
		{
			get { return m_iState.StructureID; }
			set { m_iState.StructureID = value; }
		}

		public int IndexID
		{
			get { return m_iState.IndexID; }
			set { m_iState.IndexID = value; }
		}
		
		public bool StateManagement
		{
			get { return m_bStateManagement ; }
			set { m_bStateManagement = value ; }
		}

		public int TypeID{
			
			get{ return m_iTypeID ; }
			
		}
		
        
        
        public GenericItemReference GetItemReference
		{
			// TypeID is always 0 here, as m_iTypeID is never assigned.
			get { return new GenericItemReference(StructureID, IndexID, TypeID, m_iState.AssociatedType); }
		}

		
		public int Value
		{
			get { return m_iState.Value; }
			set { 

				// The old state is captured before the assignment and the new state after it, so
				// one descriptor holds the whole change, e.g. 3 to 7.
				ChangedStateDescriptor l_oCSD = SaveOldState() ;

				m_iState.Value = value ;
				
				SaveNewState(l_oCSD) ;
				
			}
		}
		
		#endregion
		
		#region GestionEvenements
		
		private ChangedStateDescriptor SaveOldState(){
			
			// Returns null when recording is off; SaveNewState tests the same conditions before
			// using the descriptor.
			if ( m_oObjectStateList != null && StateManagement && GlobalStateManagement.StateManagement ){
				
				ChangedStateDescriptor l_oOSI = new ChangedStateDescriptor(StructureID, TypeID) ;
				
				l_oOSI.OldState = GetItemState() ;
					
				return l_oOSI ;
											
			}
			
			return null ;
			
		}
		
		private void SaveNewState(ChangedStateDescriptor oCSD){
			
			if ( m_oObjectStateList != null && StateManagement && GlobalStateManagement.StateManagement ){
				
				oCSD.NewState = GetItemState() ;
				
				m_oObjectStateList.Add(oCSD) ;
				
			}
			
		}
		#endregion GestionEvenements
		
		#region Etat
		
		public IDescriptableState GetItemState(){
			
			// Clones so that a stored descriptor does not follow later edits of this item.
			return m_iState.Clone() as IDescriptableState;
			
		}
		
		public void SetItemState(IDescriptableState oItemState)
		{
			// Restoring replaces m_iState directly, bypassing Value, so undo and redo record no
			// new change; the descriptor's state is cloned so it can be applied again.
			m_iState = oItemState.Clone() as IntegerState ;
		}
		
		public void RestoreState(bool isUndo, ChangedStateDescriptor oCSD)
		{
			if (isUndo)
				SetItemState(oCSD.OldState) ;
			else
				SetItemState(oCSD.NewState) ;
		}
		
		#endregion Etat

		#region Implément l'interface
	
		public IDescriptableState GetItemState(bool clone) {

			// With clone false the live state is returned, and edits made through it are not
			// recorded.
			if (clone)
				return m_iState.Clone() as IDescriptableState;
			else
				return m_iState;
		}

		#endregion Implément l'interface
    }
}
