/*
 * Reasons attached to new data; Other is the zero value.
 */
namespace Calderix.Communication.Types
{
	public enum DataTypeNewDataEventTrigger
	{
		Other,
		Readback,
		Load,
		Paste,
		Change,
		Restore,
	}
}
