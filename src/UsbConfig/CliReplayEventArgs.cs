/*
 * Internal handler signature taking the sender and a CliReplyEventArgs instance.
 */
namespace Calderix.UsbConfig
{
    delegate void CliReplyEventHandler(object sender, CliReplyEventArgs e);
}
