/*
 * Internal handler signature taking the sender and a FtdiRxEventArgs instance.
 */
namespace Calderix.UsbConfig
{
    delegate void FtdiRxEventHandler(object sender, FtdiRxEventArgs e);
}
