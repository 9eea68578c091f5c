namespace CommissioningEvdEvo
{
    #region [Namespace References]
    #endregion

    /// <summary>
    /// Interface for read/write.
    /// </summary>
    internal interface IReadWriteVariable
    {
        /// <summary>
        /// Method to read variables.
        /// </summary>
        void ReadVars();

        /// <summary>
        /// Method to write variables.
        /// </summary>
        void WriteVars();

        /// <summary>
        /// Method to update variables.
        /// </summary>
        void UpdateVars();
    }
}
