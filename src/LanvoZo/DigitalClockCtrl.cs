/*
 * Shows the current time, the date or a countdown on a Windows Forms control built from
 * DigitSegment cells. Each paint rebuilds the cells and calls UpdateTime, which loads mHours,
 * mMinutes, mSeconds and mAmPm for the current ClockType. DrawDigits then renders those fields
 * into an off-screen bitmap, which is copied to the control. Two 100 ms timers drive the control:
 * timer2 starts timer1 and invalidates the control every 60 ticks, while timer1 advances the
 * fields, raises CountDownDone in countdown mode and checks the alarm time for RaiseAlarm. Colour,
 * format and ClockType are set through properties and show at the next paint.
 */
namespace LanvoZo
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SevenSegment;

    [ToolboxBitmap("Digital.bmp")]
    public partial class DigitalClockCtrl : UserControl
    {
        private IContainer components = null;
        private Color mDigitColor = Color.FromArgb(0, 0xff, 0);
        private Color mOfColor = Color.FromArgb(0, 0x40, 0);
        private ClockFormat mClockDisplayFormat = ClockFormat.TwelveHrFormat;
        /// <summary>
        /// Four cells for the hour and minute digits, left to right. They are rebuilt on every
        /// paint, so their cached draw state starts fresh each time.
        /// </summary>
        private DigitSegment[] mDigits;
        private DigitSegment[] mExtraDigits;
        private DigitSegment mAmPmDigit;
        private DigitSegment mModeDigit;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private ClockType mClockType = ClockType.Clock;
        private DateTime mCountDownTime;
        /// <summary>
        /// In CalendarForm mode, mHours, mMinutes and mSeconds hold month, day and year rather than
        /// a time.
        /// </summary>
        private int mHours;
        private DateTime mAlarmTime;
        private int mMinutes;
        private int mSeconds;
        /// <summary>
        /// Counted up by UpdateTime on each countdown update made before the target is reached. At
        /// 30 it resets and the target is shifted. CountDownTime reads and writes it directly.
        /// </summary>
        private int mCountDownCounter;
        /// <summary>
        /// Minutes component of the last negative TimeLeft, so it is zero or negative.
        /// </summary>
        private int mMinutesLeft;
        private char mAmPm;
        /// <summary>
        /// Ticks of timer2 since the last invalidate.
        /// </summary>
        private int mTicks;
        private ArrayList al = new ArrayList();
        /// <summary>
        /// Static, so one field is shared by every instance of the control. Each paint points it at
        /// a Graphics over a new off-screen bitmap and disposes it after the copy.
        /// </summary>
        private static Graphics g = null;
        /// <summary>
        /// Now minus the countdown target: negative while the target lies ahead, and set to zero
        /// once it is reached.
        /// </summary>
        public TimeSpan TimeLeft;
        private bool mSingleDigitHour;

        public event CountDown CountDownDone;

        public event Alarm RaiseAlarm;

        public DigitalClockCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// timer1 and timer2 are not added to components, so they are disposed here directly, and
        /// only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                this.timer1.Dispose();
                this.timer2.Dispose();
            }
            base.Dispose(disposing);
        }

        // creates 4 digits
        // displays hours
        // minutes, am or pm if required
        // colon 
        private void digitalClock1_Paint(object sender, PaintEventArgs e)
        {
            if (g == null)
                g = e.Graphics;

            // Drawing goes to a bitmap the size of the control and reaches the screen in one
            // DrawImage call, so half-drawn digits are never shown.
            Bitmap buffer = new Bitmap(this.Width, this.Height);

            g = System.Drawing.Graphics.FromImage(buffer);


            // The cells are recreated at fixed pixel positions. CalculateShape sets each one's
            // outline state to -1 and the marker states start at 0, so DrawSegment and
            // DrawCharacter behave as on a blank cell.
            this.mDigits = new DigitSegment[4];

            this.mDigits[0] = new DigitSegment(new Rectangle(0x15, 1, 20, 0x30));
            this.mDigits[1] = new DigitSegment(new Rectangle(0x31, 1, 20, 0x30));
            this.mDigits[2] = new DigitSegment(new Rectangle(0x56, 1, 20, 0x30));
            this.mDigits[3] = new DigitSegment(new Rectangle(0x72, 1, 20, 0x30));

            this.mAmPmDigit = new DigitSegment(new Rectangle(0x95, 1, 0x19, 50));
            this.mModeDigit = new DigitSegment(new Rectangle(0xb7, 1, 0x19, 50));

            // UpdateTime must run first, because DrawDigits only reads the fields it sets.
            this.UpdateTime();
            this.DrawDigits(g);

            e.Graphics.DrawImage(buffer, 0, 0);
            g.Dispose();
            buffer.Dispose();
        }

        // reads current time, date or countdown
        private void UpdateTime()
        {
            DateTime now = DateTime.Now;

            int hour;

            // output depends on clock mode
            switch (this.mClockType)
            {
                // display current time
                case ClockType.Clock:
                    this.mHours = now.Hour;
                    hour = now.Hour;
                    this.mMinutes = now.Minute;
                    this.mSeconds = now.Second;
                    this.mAmPm = '.';

                    if (hour < 12)
                        this.mAmPm = 'A';
                    else
                        this.mAmPm = 'P';

                    // 13 to 23 are reduced, so 15 shows as 3, noon stays 12 and midnight shows as
                    // 12.
                    if ((hour > 12) && (this.mClockDisplayFormat == ClockFormat.TwelveHrFormat))
                        hour -= 12;
                    if ((hour == 0) && (this.mClockDisplayFormat == ClockFormat.TwelveHrFormat))
                        hour = 12;

                    this.mHours = hour;

                    break;

                // display date
                case ClockType.CalendarForm:
                    this.mHours = now.Month;
                    this.mMinutes = now.Day;
                    this.mSeconds = now.Year;
                    return;

                // display countdown if countdonw has expired else current time
                case ClockType.CountDown:
                    // mMinutesLeft is zero or negative, so with -4, AddMinutes(-4 * -1) moves the
                    // target 4 minutes later. The counter and mMinutesLeft are then cleared, so
                    // this runs once per 30 counts.
                    if (this.mCountDownCounter == 30)
                    {
                        this.mCountDownCounter = 0;
                        this.mCountDownTime = this.mCountDownTime.AddMinutes(this.mMinutesLeft * -1);
                        this.mMinutesLeft = 0;
                    }
                    this.TimeLeft = DateTime.Now - this.mCountDownTime;
                    // Taken once the target is reached; while it is taken, CountDownDone is raised
                    // on every update.
                    if (this.TimeLeft >= TimeSpan.Zero)
                    {
                        this.TimeLeft = TimeSpan.Zero;
                        if (this.CountDownDone != null)
                        {
                            this.CountDownDone();
                        }
                        this.mHours = now.Hour;
                        hour = now.Hour;
                        this.mMinutes = now.Minute;
                        this.mSeconds = now.Second;
                        this.mAmPm = '.';
                        if (hour < 12)
                        {
                            this.mAmPm = 'A';
                        }
                        else
                        {
                            this.mAmPm = 'P';
                        }
                        if ((hour > 12) && (this.mClockDisplayFormat == ClockFormat.TwelveHrFormat))
                        {
                            hour -= 12;
                        }
                        if ((hour == 0) && (this.mClockDisplayFormat == ClockFormat.TwelveHrFormat))
                        {
                            hour = 12;
                        }
                        this.mHours = hour;
                        return;
                    }
                    // TimeLeft is negative here, so its components are negated for display:
                    // -1:02:03 gives 1, 2 and 3.
                    this.mHours = -this.TimeLeft.Hours;
                    this.mMinutes = -this.TimeLeft.Minutes;
                    this.mSeconds = -this.TimeLeft.Seconds;
                    mCountDownCounter++;
                    mMinutesLeft = this.TimeLeft.Minutes;
                    break;
            }
        }

        // outputs time
        private void DrawDigits(Graphics g)
        {
            // colonTypes and showColons collect the dot settings for cells 0 to 2 while the digits
            // are drawn; the dots themselves are drawn together at the end.
            ColonType[] colonTypes = new ColonType[] { ColonType.BLANK, ColonType.BLANK, ColonType.BLANK, ColonType.BLANK };
            bool[] showColons = new bool[4];

            // A one-digit hour clears cell 1 and passes the value to its DrawSegment. For 0, the
            // character '0' goes to DrawCharacter, which draws only the A, P and C markers or
            // clears them for a space.
            if (this.mHours < 10)
            {
                colonTypes[0] = ColonType.BLANK;
                showColons[0] = true;
                this.mDigits[1].DrawDigit(g);
                colonTypes[1] = ColonType.DOT;

                if (this.mHours != 0)
                    this.mDigits[1].DrawSegment(this.mHours, g);
                else
                    this.mDigits[1].DrawCharacter((char)(0x30 + this.mHours), g);
            }
            else
            {
                // Hours above 12 are shown less 12, e.g. 15 as 3, in 12-hour format only.
                if ((this.mHours > 12) && (this.mClockDisplayFormat == ClockFormat.TwelveHrFormat))
                {
                    colonTypes[0] = ColonType.BLANK;
                    this.mDigits[1].DrawDigit(g);
                    colonTypes[1] = ColonType.BLANK;

                    if (this.mHours != 0)
                        this.mDigits[1].DrawSegment(this.mHours - 12, g);
                    else
                        this.mDigits[1].DrawCharacter((char)(0x30 + this.mHours), g);
                }
                else
                {
                    // Only this branch lights the dot pair at cell 1, since DOT with show left
                    // false draws nothing.
                    colonTypes[0] = ColonType.DOT;
                    colonTypes[1] = ColonType.DOT;
                    showColons[1] = true;
                    // Hours 10 to 23 are drawn starting at the first digit.
                    this.mDigits[0].DrawSegment(this.mHours, g);
                }
            }

            // Minutes below 10 go to cell 3 after it is cleared; 10 and above go to cell 2, the
            // same split as for hours.
            if (this.mMinutes < 10)
            {
                colonTypes[2] = ColonType.BLANK;
                showColons[2] = true;
                this.mDigits[3].DrawDigit(g);

                if (this.mMinutes != 0)
                    this.mDigits[3].DrawSegment(this.mMinutes, g);
                else
                    this.mDigits[3].DrawCharacter((char)(0x30 + this.mMinutes), g);
            }
            else
            {
                colonTypes[2] = ColonType.BLANK;
                this.mDigits[2].DrawSegment(this.mMinutes, g);
            }
            // In 24-hour format the AM/PM cell is cleared instead of showing a letter.
            if (this.mClockDisplayFormat == ClockFormat.TwelveHrFormat)
            {
                this.mAmPmDigit.DrawCharacter(this.mAmPm, g);
            }
            else
            {
                this.mAmPmDigit.DrawDigit(g);
            }
            // The mode cell shows the 'C' marker in countdown mode and is cleared in clock mode.
            if (this.mClockType == ClockType.CountDown)
            {
                this.mModeDigit.DrawCharacter('C', g);
            }
            else if (this.mClockType == ClockType.Clock)
            {
                this.mModeDigit.DrawDigit(g);
            }
            else if (this.mClockType == ClockType.CalendarForm)
            {
                // show calendar in digits

                this.mAmPmDigit.DrawSegment(this.mHours % 100, g);
                // The mode cell takes the day mod 100, as the AM/PM cell took the month just
                // above. For example, month 11 and day 5 draw 11 and 5.
                this.mModeDigit.DrawSegment(this.mMinutes % 100, g);
                colonTypes[1] = ColonType.DOT;
                // These clears overdraw cells 0, 2 and 3 after the hour and minute branches above
                // have drawn the month and day into them.
                this.mDigits[0].DrawDigit(g);
                this.mDigits[2].DrawDigit(g);
                this.mDigits[3].DrawDigit(g);
            }
            // The dots are drawn last, after every outline above.
            this.mDigits[1].DrawColon(g, colonTypes[1], showColons[1]);
            this.mDigits[2].DrawColon(g, colonTypes[2], showColons[2]);
            this.mDigits[0].DrawColon(g, colonTypes[0], showColons[0]);
        }

        /// <summary>
        /// Gets and sets mCountDownCounter, the count that UpdateTime compares with 30; it is not a
        /// time value.
        /// </summary>
        public int CountDownTime
        {
            get
            {
                return this.mCountDownCounter;
            }
            set
            {
                this.mCountDownCounter = value;
            }
        }

        /// <summary>
        /// Setting it to new DateTime(9999, 12, 12) turns the alarm check off. timer1_Tick stores
        /// the same value after raising the alarm.
        /// </summary>
        public DateTime AlarmTime
        {
            set
            {
                this.mAlarmTime = value;
            }
        }

        /// <summary>
        /// Takes effect at the next UpdateTime and paint.
        /// </summary>
        public ClockFormat ClockDisplayFormat
        {
            set
            {
                this.mClockDisplayFormat = value;
            }
        }

        public ClockType SetClockType
        {
            get
            {
                return this.mClockType;
            }
            set
            {
                this.mClockType = value;
            }
        }

        /// <summary>
        /// Calls the static DigitSegment.SetColor, so the pens change for every cell in every
        /// instance of the control.
        /// </summary>
        public DigitalColor SetDigitalColor
        {
            set
            {
                DigitSegment.SetColor(value);
            }
        }

        /// <summary>
        /// Starts the countdown counter at 5 and the countdown target at construction time, creates
        /// the timers and hooks Paint. Only timer2 is enabled here; its first tick enables timer1.
        /// </summary>
        private void InitializeComponent()
        {
            this.CountDownTime = 5;

            this.mCountDownTime = DateTime.Now;

            this.timer1 = new System.Windows.Forms.Timer();
            this.timer2 = new System.Windows.Forms.Timer();
            base.SuspendLayout();

            this.mAmPmDigit = new DigitSegment(new Rectangle(0x95, 1, 0x19, 50));
            this.mModeDigit = new DigitSegment(new Rectangle(0xb7, 1, 0x19, 50));

            // every 100ms
            this.timer1.Tick += new EventHandler(this.timer1_Tick);

            // every 100ms
            this.timer2.Tick += new EventHandler(this.timer2_Tick);

            base.Name = "DigitalClockCtrl";

            base.Paint += new PaintEventHandler(this.digitalClock1_Paint);
            this.timer2.Enabled = true;
            this.timer1.Interval = 100;
            this.timer2.Interval = 100;
            base.ResumeLayout(false);

            return;
        }

        // starts timer1
        // redraws after 60 ticks
        private void timer2_Tick(object sender, EventArgs e)
        {
            // timer1 is started on the first tick and then left to run its own interval.
            if (!this.timer1.Enabled)
                this.timer1.Enabled = true;
            // 0x3c is 60, so at 100 ms per tick the control repaints about every 6 seconds.
            this.mTicks++;
            if (this.mTicks == 0x3c)
            {
                this.mTicks = 0;
                base.Invalidate();
            }
        }

        // second elapsed events
        // also sets AM / PM indicator
        private void timer1_Tick(object sender, EventArgs e)
        {
            int seconds;
            int minutes;

            // 0x3b is 59. The fields roll over seconds into minutes into hours, and hours go from
            // 12 to 1 (or 0 in 24-hour format) as the AM/PM letter flips. UpdateTime recomputes
            // all of them at the start of every paint.
            if (this.mSeconds < 0x3b)
            {
                this.mSeconds++;
            }
            else
            {
                this.mSeconds = 0;
                if (this.mMinutes < 0x3b)
                {
                    this.mMinutes++;
                }
                else
                {
                    this.mMinutes = 0;
                    if (this.mHours < 12)
                    {
                        this.mHours++;
                        if (this.mHours == 12)
                        {
                            this.mAmPm = 'P';
                        }
                    }
                    else
                    {
                        this.mHours = 1;
                        if (this.mClockDisplayFormat == ClockFormat.TwentyFourHrFormat)
                        {
                            this.mHours = 0;
                        }
                        this.mAmPm = 'A';
                    }
                }
            }

            // Only hours, minutes and seconds are compared, and each truncates toward zero, so any
            // span inside (-1 s, 1 s) matches. At 100 ms per tick, the event can fire on several
            // successive ticks.
            if (this.mClockType == ClockType.CountDown)
            {
                DateTime now = DateTime.Now;
                TimeSpan span = now - this.mCountDownTime;
                int hours = span.Hours;
                minutes = span.Minutes;
                seconds = span.Seconds;
                if ((((hours == 0) && (minutes == 0)) && (seconds == 0)) && (this.CountDownDone != null))
                {
                    this.CountDownDone();
                }
                this.mHours = -hours;
                this.mMinutes = -minutes;
                this.mSeconds = -seconds;
            }
            else if (this.mClockType == ClockType.Clock)
            {
                this.UpdateTime();
            }

            // The alarm is checked only while a RaiseAlarm handler is attached.
            if (this.RaiseAlarm != null)
            {
                DateTime alarmOff;
                // The date that marks the alarm as off.
                alarmOff = new DateTime(9999, 12, 12);
                DateTime now = DateTime.Now;

                if (this.mAlarmTime == alarmOff)
                {
                    return;
                }

                TimeSpan alarmSpan = now - this.mAlarmTime;

                int days = alarmSpan.Days;
                int hours = alarmSpan.Hours;
                minutes = alarmSpan.Minutes;
                seconds = alarmSpan.Seconds;

                // Whole components are compared, so the first tick within a second of the alarm
                // time raises it and switches the check off.
                if (((days == 0) && (hours == 0)) && ((minutes == 0) && (seconds == 0)))
                {
                    this.mAlarmTime = alarmOff;
                    this.RaiseAlarm();
                }
            }
        }
    }
}
