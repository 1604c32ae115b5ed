namespace Calderix.Communication.Types
{
    /// <summary>
    /// Status functions that carry flags rather than a value.
    /// </summary>
    public enum StatusType
    {
        FirstOutput = 1,
        SecondOutput = 2,
    }
}
