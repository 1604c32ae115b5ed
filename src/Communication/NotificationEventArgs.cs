/*
 * Public handler signature taking the sender and a NotificationEventArgs instance.
 */
namespace Calderix.Communication
{
	public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);
}
