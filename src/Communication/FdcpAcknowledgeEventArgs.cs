/*
 * Public handler signature taking the sender and a FdcpAcknowledgeEventArgs instance.
 */
namespace Calderix.Communication
{
	public delegate void FdcpAcknowledgeEventHandler(object sender, FdcpAcknowledgeEventArgs e);
}
