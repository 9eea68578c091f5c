/*
 * Declares a read/write/update variable contract and selection callbacks; this OnSelectedDelegate
 * adds a userAction flag.
 */
namespace CommissioningMPXPro
{
  interface IReadWriteVariable
  {
    void ReadVars();
    void WriteVars();
    void UpdateVars();
  }

    public delegate void OnSelectedDelegate(string model, bool userAction);
    public delegate void OnUnSelectedDelegate();
}
