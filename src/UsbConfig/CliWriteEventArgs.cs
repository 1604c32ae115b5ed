/*
 * Internal handler signature taking the sender and a CliWriteEventArgs instance.
 */
namespace Calderix.UsbConfig
{
    delegate void CliWriteEventHandler(object sender, CliWriteEventArgs e);
}
