/*
 * Public handler signature taking the sender and a DataReceivedEventArgs instance.
 */
namespace Calderix.Communication
{
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
}
