using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Progress bar with an info text on it: the bar, border and tip of TDProgressControl, whose
	/// Position and Count hold Value and the maximum. The maximum is either a count (ValueMax) or
	/// a time in seconds (TimeMaxSec). With time steps a timer adds one to Value every second
	/// while the bar runs, and the bar stops by itself at the maximum. Run starts and stops it and
	/// raises RunEvent and StopEvent.
	/// </summary>
	public class TDProgressBarControl : TDProgressControl
	{
		public delegate void ProgressHandler(TDProgressBarControl Control);

		/// <summary>
		/// Raised when Run turns from false to true.
		/// </summary>
		public event ProgressHandler RunEvent;
		/// <summary>
		/// Raised when Run turns from true to false, also when a timed bar reaches its maximum.
		/// </summary>
		public event ProgressHandler StopEvent;

		protected bool MyUseInfoCenter;
		protected bool MyUseTimeStep;
		protected bool MyUseTime;
		protected bool MyRun;

		protected string MyInfoText;
		protected TDDrawFont MyFont;
		protected uint MyTextColor;
		protected uint MyTextDisableColor;
		protected uint MyBorderColor;

		protected Padding MyTextPadding;
		protected TDDrawColor MyDrawColorDisable;

		protected Timer MyTimer;

		public int Index { set; get; }

		/// <summary>
		/// Starts or stops the bar. Starting with time steps starts the second timer.
		/// </summary>
		public bool Run
		{
			get { return MyRun; }
			set
			{
				if (MyRun == value) return;
				MyRun = value;

				if (MyUseTimeStep) MyTimer.Enabled = value;

				if (value)
				{
					if (RunEvent != null) RunEvent(this);
				}
				else
				{
					if (StopEvent != null) StopEvent(this);
				}
			}
		}
		/// <summary>
		/// Current step, not clamped like Position; painted up to the maximum.
		/// </summary>
		public long Value
		{
			get { return MyPosition; }
			set { MyPosition = value; }
		}
		/// <summary>
		/// Maximum as a count of steps.
		/// </summary>
		public long ValueMax
		{
			get { return MyCount; }
			set
			{
				MyCount = value;
				MyUseTime = false;
			}
		}
		/// <summary>
		/// Maximum as a time in seconds: Value counts seconds and the info shows elapsed and total
		/// time.
		/// </summary>
		public long TimeMaxSec
		{
			get { return MyUseTime ? MyCount : 0; }
			set
			{
				MyCount = value;
				MyUseTime = true;
			}
		}
		public string InfoText
		{
			get { return MyInfoText; }
			set { MyInfoText = value; }
		}
		/// <summary>
		/// The empty part of the bar (BackDrawColor).
		/// </summary>
		public TDDrawColor DrawColorEmpty
		{
			get { return MyBackDrawColor; }
		}
		/// <summary>
		/// The filled part of the bar (ProgressDrawColor).
		/// </summary>
		public TDDrawColor DrawColorFull
		{
			get { return MyProgressDrawColor; }
		}
		public TDDrawColor DrawColorDisable
		{
			get { return MyDrawColorDisable; }
		}

		/// <summary>
		/// UseInfoCenter centres the info text on the bar (else it starts at the left); UseTimeStep
		/// lets a timer add one to Value each second while running. The height is one text line
		/// with the text padding inside the 1 pixel border of TDProgressControl.
		/// </summary>
		public TDProgressBarControl(bool Enabled, bool UseInfoCenter, bool UseTimeStep, int Width, string TipText)
			: base(Enabled, Width, TDDrawFont.MenuFont.Height + GetTextPadding().Vertical + TDGlobalSetting.ZoomPaddingMin(1).Vertical, TipText)
		{
			MyUseInfoCenter = UseInfoCenter;
			MyUseTimeStep = UseTimeStep;

			MyFont = TDDrawFont.MenuFont;
			MyTextColor = 0xFF000000;
			MyTextDisableColor = 0xFFA0A0A0;
			MyBorderColor = 0xFFD8D8D8;
			MyTextPadding = GetTextPadding();

			// One colour row per pixel of inner height, like the bar colours; OnResize refreshes
			// the counts.
			MyDrawColorDisable = new TDDrawColor(MyHeight - MyBorderPadding.Vertical, 1, 0xFFF2F2F2, 0xFFEBEBEB, 0xFFE0E0E0);

			MyTimer = new Timer();
			MyTimer.Interval = 1000;
			MyTimer.Tick += Timer_Tick;
		}

		protected static Padding GetTextPadding()
		{
			return TDGlobalSetting.ZoomPadding(5, 4, 5, 4);
		}

		protected void Timer_Tick(object Sender, EventArgs Args)
		{
			if (MyRun == false) return;

			MyPosition++;
			// A timed bar stops by itself once the maximum is reached.
			if (MyCount > 0 && MyPosition >= MyCount)
			{
				MyPosition = MyCount;
				Run = false;
			}
			DrawControl();
		}

		protected static string GetTimeText(long Seconds)
		{
			if (Seconds < 0) Seconds = 0;
			if (Seconds >= 3600) return string.Format("{0}:{1:00}:{2:00}", Seconds / 3600, Seconds / 60 % 60, Seconds % 60);
			return string.Format("{0}:{1:00}", Seconds / 60, Seconds % 60);
		}

		/// <summary>
		/// The info text; a timed bar adds its elapsed and total time.
		/// </summary>
		protected string GetInfoText()
		{
			if (MyUseTime == false) return MyInfoText;

			string Time = GetTimeText(MyPosition) + " / " + GetTimeText(MyCount);
			if (MyInfoText == null || MyInfoText == string.Empty) return Time;
			return MyInfoText + "  " + Time;
		}

		protected override void OnResize()
		{
			base.OnResize();

			int Count = MyHeight - MyBorderPadding.Vertical;
			if (Count < 1) Count = 1;
			MyBackDrawColor.Count = Count;
			MyBackDrawColor.Update();
			MyProgressDrawColor.Count = Count;
			MyProgressDrawColor.Update();
			MyDrawColorDisable.Count = Count;
			MyDrawColorDisable.Update();
		}
		protected override void OnPaint()
		{
			int PosX = MyBorderPadding.Left;
			int PosY = MyBorderPadding.Top;
			int Width = MyWidth - MyBorderPadding.Horizontal;
			int Height = MyHeight - MyBorderPadding.Vertical;

			if (MyEnabled == false)
			{
				DrawColorLineX(PosX, PosY, Width, Height, MyDrawColorDisable);
			}
			else
			{
				// Filled part in proportion to Value / maximum, e.g. 30 of 120 on 398 pixels is 99.
				int FullWidth = 0;
				if (MyCount > 0 && MyPosition > 0)
				{
					long Value = MyPosition > MyCount ? MyCount : MyPosition;
					FullWidth = (int)(Value * Width / MyCount);
				}

				if (FullWidth > 0) DrawColorLineX(PosX, PosY, FullWidth, Height, MyProgressDrawColor);
				if (FullWidth < Width) DrawColorLineX(PosX + FullWidth, PosY, Width - FullWidth, Height, MyBackDrawColor);
			}
			DrawBorderLine(0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);

			// Info text
			string Text = GetInfoText();
			if (Text == null || Text == string.Empty) return;

			int TextWidth = MyFont.GetTextWidth(Text);
			int MaxWidth = MyWidth - MyBorderPadding.Horizontal - MyTextPadding.Horizontal;
			if (TextWidth > MaxWidth) TextWidth = MaxWidth;
			if (TextWidth < 1) return;

			int TextX = MyBorderPadding.Left + MyTextPadding.Left;
			if (MyUseInfoCenter) TextX = (MyWidth - TextWidth) / 2;
			DrawTextLine(MyFont, Text, TextX, (MyHeight - MyFont.Height) / 2, TextWidth, MyEnabled ? MyTextColor : MyTextDisableColor);
		}
		/// <summary>
		/// Unlike TDProgressControl, a click does not show the tip at once.
		/// </summary>
		protected override void OnMouseUp(MouseButtons Button)
		{
		}
	}
}
