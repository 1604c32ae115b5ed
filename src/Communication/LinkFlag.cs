namespace Calderix.Communication
{
    /// <summary>
    /// Link flag values passed to Link(int, int).
    /// </summary>
    public static class LinkFlag
    {
        public const int Disabled = 0;
    }
}
