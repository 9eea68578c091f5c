/*
 * Holds a constructor that takes a Driver and stores nothing.
 */
namespace DriverEvdEvo
{
    public class ConnectExtended
    {
        public ConnectExtended(Driver driver)
        {

        }
    }
}
