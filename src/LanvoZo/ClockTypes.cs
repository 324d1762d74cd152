namespace LanvoZo
{
    public enum ClockFormat
    {
        TwelveHrFormat,
        TwentyFourHrFormat
    }

    public enum ClockType
    {
        Clock,
        CalendarForm,
        CountDown
    }

    public enum ColonType
    {
        DOT,
        COLON,
        BLANK
    }

    /// <summary>
    /// The colours of the lit and unlit digit outlines, as red, green and blue parts.
    /// </summary>
    public struct DigitalColor
    {
        public byte Red;
        public byte Green;
        public byte Blue;
        public byte OffRed;
        public byte OffGreen;
        public byte OffBlue;
    }

    public delegate void CountDown();

    public delegate void Alarm();
}
