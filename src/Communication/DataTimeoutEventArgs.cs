/*
 * Public handler signature taking the sender and a DataTimeoutEventArgs instance.
 */
namespace Calderix.Communication
{
    public delegate void DataTimeoutEventHandler(object sender, DataTimeoutEventArgs e);
}
