/*
 * Declares a parameterless contract for reading, writing and updating variables.
 */
namespace CommissioningPJEZ
{
    interface IReadWriteVariable
    {
        void ReadVars();
        void WriteVars();
        void UpdateVars();
    }
}
