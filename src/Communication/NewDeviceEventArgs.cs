/*
 * Public handler signature taking the sender and a NewDeviceEventArgs instance.
 */
namespace Calderix.Communication
{
	public delegate void NewDeviceEventHandler(object sender, NewDeviceEventArgs e);
}
