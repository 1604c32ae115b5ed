/*
 * Public handler signature used by IComProvider's NewNode and ClearNode events.
 */
namespace Calderix.Communication
{
	public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);
}
