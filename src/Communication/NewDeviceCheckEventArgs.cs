/*
 * Handler signature for NewDeviceCheckEventArgs; it has no modifier, so it is internal.
 */
namespace Calderix.Communication
{
	delegate void NewDeviceCheckEventHandler(object sender, NewDeviceCheckEventArgs e);
}
