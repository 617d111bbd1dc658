namespace UGed
{
    /// <summary>
    /// How a date was given, as Tools.GetDates reports it in iEstimateStyle
    /// </summary>
    public enum EstimatedDateStyle
    {
        UsingAbout = 1,
        UsingBracket = 2,
        UnknownDateElements = 3,
        UsingBefore = 4,
        UsingAfter = 5,
        ApproximateRange = 6
    }

    /// <summary>
    /// How estimated places are shown: the values of UGedProject.LocEstimateMethod
    /// </summary>
    public enum EstimateLocation
    {
        DontUse = 0,
        UseSquareBracket = 1
    }
}
