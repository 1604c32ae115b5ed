/*
 * Two-valued filter kind: HighPass, the zero value, or LowPass.
 */
namespace Calderix.Communication.Types
{
	public enum XoverType
	{
		HighPass,
		LowPass,
	}
}
