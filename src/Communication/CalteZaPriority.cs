/*
 * Priority levels that command packages assign; Normal, listed first, is the zero value.
 */
namespace Calderix.Communication
{
	public enum CalteZaPriority
	{
		Normal,
		High,
		Low,
	}
}
