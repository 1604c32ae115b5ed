/*
 * Public handler signature taking the sender and a DataCanceledEventArgs instance.
 */
namespace Calderix.Communication
{
    public delegate void DataCanceledEventHandler(object sender, DataCanceledEventArgs e);
}
