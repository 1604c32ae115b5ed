/*
 * Public handler signature taking the sender and a LinkEventArgs instance.
 */
namespace Calderix.Communication.Types
{
	public delegate void LinkEventHandler(object sender, LinkEventArgs e);
}
