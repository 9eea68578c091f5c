
/*
 * Declares a class whose constructor takes a Driver and keeps no state from it.
 */
namespace DriverMPXPro
{
    public class ConnectExtended
    {
        public ConnectExtended(Driver driver)
        {
        }
    }
}
