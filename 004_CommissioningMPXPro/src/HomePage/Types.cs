/*
 * Declares a HomePage callback signature taking a single string named model.
 */
namespace CommissioningMPXPro.HomePage
{
    public delegate void OnSelectedDelegate(string model);
}
