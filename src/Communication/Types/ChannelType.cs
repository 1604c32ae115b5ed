/*
 * Channel categories; None, the zero value, is what default yields.
 */
namespace Calderix.Communication.Types
{
    public enum ChannelType
    {
        None,
        Output,
        Input,
        Routing,
        Special,
        Focus,
        Readback
    }
}
