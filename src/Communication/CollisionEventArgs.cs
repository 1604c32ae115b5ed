/*
 * Public handler signature taking the sender and a CollisionEventArgs instance.
 */
namespace Calderix.Communication
{
	public delegate void CollisionEventHandler(object sender, CollisionEventArgs e);
}
