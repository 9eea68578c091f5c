using System;

using ObjectStore.state;

namespace ObjectStore.state
{
  /// <summary>
  /// Descriptor for singlechange.
  /// </summary>
  public class ChangedStateDescriptor
  {
    /// <summary>
    /// Constant for variables list in public scope, used in 'screen' files.
    /// </summary>
    public const int PUBLIC_MASTER_VARIABLES_LIST = 1210;

    /// <summary>
    /// Constant for variables list in private scope, used in 'screen' files.
    /// </summary>
    public const int PRIVATE_MASTER_VARIABLES_LIST = 1310;

    /// <summary>
    /// Constant for variables list in MB scope, used in 'screen' files.
    /// </summary>
    public const int MACROBLOCK_MASTER_VARIABLES_LIST = 1370;

    /// <summary>
    /// Constant for variables list in CMParam scope, used in 'screen' files.
    /// </summary>
    public const int EXTEND_MASTER_VARIABLES_LIST = 1375;

    #region Private state

    /// <summary>
    /// -1 marks a structure, index or type ID that was never set.
    /// </summary>
    private int myStructureID = -1;
    private int myIndexID = -1;
    private int myTypeID = -1;
    private ChangeType changeType = ChangeType.Object;
    private IDescriptableState myOldState = null;
    private IDescriptableState myNewState = null;
    private string propertyName = string.Empty;
    private object[] propertyIndexes = null;
    private object myOldPropertyValue = null;
    private object myNewPropertyValue = null;
    /// <summary>
    /// Defaults to true, so a new descriptor asks for reversal on restore unless this is cleared.
    /// </summary>
    private bool m_bNeedReverseOnRestore = true;
    #endregion

    /// <summary>
    /// StructureID and IndexID stay -1 here.
    /// </summary>
    public ChangedStateDescriptor(int iTypeID)
    {
      myTypeID = iTypeID;
    }

    public ChangedStateDescriptor(int iStructureID, int iTypeID)
    {
      myStructureID = iStructureID;
      myTypeID = iTypeID;
    }

    /// <summary>
    /// Both states are stored as given, with no null check.
    /// </summary>
    public ChangedStateDescriptor(int iStructureID, int iTypeID,
      IDescriptableState oOldState, IDescriptableState oNewState)
    {
      myStructureID = iStructureID;
      myTypeID = iTypeID;
      OldState = oOldState;
      NewState = oNewState;
    }

    /// <summary>
    /// Structure ID.
    /// </summary>
    public int StructureID
    {
      get { return myStructureID; }
      set { myStructureID = value; }
    }

    /// <summary>
    /// Index ID.
    /// </summary>
    public int IndexID
    {
      get { return myIndexID; }
      set
      {
        // Negative values are ignored, so once IndexID is set it can never go back to -1. For
        // example, setting 5 and then -1 leaves 5.
        if (value > -1)
          myIndexID = value;
      }
    }

    /// <summary>
    /// Type ID.
    /// </summary>
    public int TypeID
    {
      get { return myTypeID; }
      set { myTypeID = value; }
    }

    /// <summary>
    /// Get generic item reference.
    /// </summary>
    public GenericItemReference GetObjectGenericItemReference
    {
      // Builds a new reference on every read from the current IDs, so it carries -1 for any ID not
      // yet set.
      get { return new GenericItemReference(myStructureID, myIndexID); }
    }

    /// <summary>
    /// Needs reverse on restore flag.
    /// </summary>
    public bool NeedReverseOnRestore
    {
      get { return m_bNeedReverseOnRestore; }
      set { m_bNeedReverseOnRestore = value; }
    }

    /// <summary>
    /// Change type.
    /// </summary>
    public ChangeType ChangeType
    {
      get { return changeType; }
      set { changeType = value; }
    }

    /// <summary>
    /// Old state.
    /// </summary>
    public IDescriptableState OldState
    {
      get { return myOldState; }
      set { myOldState = value; }
    }

    /// <summary>
    /// New state.
    /// </summary>
    public IDescriptableState NewState
    {
      get { return myNewState; }
      set { myNewState = value; }
    }

    /// <summary>
    /// Property name.
    /// </summary>
    public string PropertyName
    {
      get { return propertyName; }
      set { propertyName = value; }
    }

    /// <summary>
    /// Property indexes.
    /// </summary>
    public object[] PropertyIndexes
    {
      // The array is stored by reference, so later changes made by the caller show here.
      get { return propertyIndexes; }
      set { propertyIndexes = value; }
    }

    /// <summary>
    /// Old property
    /// </summary>
    public object OldProperty
    {
      get { return myOldPropertyValue; }
      set { myOldPropertyValue = value; }
    }

    /// <summary>
    /// New property.
    /// </summary>
    public object NewProperty
    {
      get { return myNewPropertyValue; }
      set { myNewPropertyValue = value; }
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // TypeID and the change data are left out, so two different descriptors can print the same.
      return "STR:" + StructureID.ToString() + " - ID:" + IndexID.ToString();
    }
  }
}
