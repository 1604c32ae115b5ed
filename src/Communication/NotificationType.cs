/*
 * Severity of a notification; Info, listed first, is the zero value.
 */
namespace Calderix.Communication
{
	public enum NotificationType
	{
		Info,
		Warning,
		Error,
	}
}
