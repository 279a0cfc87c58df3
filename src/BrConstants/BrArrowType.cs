namespace BrConstants
{
    /// <summary>
    /// Direction names kept as strings; comparisons against them are case-sensitive.
    /// </summary>
    public static class BrArrowType
    {
        public const string ArrowRight = "Right";
        public const string ArrowLeft = "Left";
    }
}
