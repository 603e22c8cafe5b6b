using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Progress bar with an info text on it. The maximum is either a count (ValueMax) or a time
	/// in seconds (TimeMaxSec). With time steps a timer adds one to Value every second while the
	/// bar runs, and the bar stops by itself at the maximum. Run starts and stops it and raises
	/// RunEvent and StopEvent.
	/// </summary>
	public class TDProgressBarControl : TDDrawControl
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

		protected long MyValue;
		protected long MyValueMax;

		protected string MyInfoText;
		protected TDDrawFont MyFont;
		protected uint MyTextColor;
		protected uint MyTextDisableColor;
		protected uint MyBorderColor;

		protected Padding MyBorderPadding;
		protected Padding MyTextPadding;
		protected int MyWidth;
		protected int MyHeight;

		protected TDDrawColor MyDrawColorEmpty;
		protected TDDrawColor MyDrawColorFull;
		protected TDDrawColor MyDrawColorDisable;

		protected Timer MyTimer;

		protected string MyTipText;
		protected TDTipItem MyTipItem;

		public int Index { set; get; }

		public bool Enabled
		{
			get { return MyEnabled; }
			set { MyEnabled = value; }
		}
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
		/// Current step; painted up to the maximum.
		/// </summary>
		public long Value
		{
			get { return MyValue; }
			set { MyValue = value; }
		}
		/// <summary>
		/// Maximum as a count of steps.
		/// </summary>
		public long ValueMax
		{
			get { return MyValueMax; }
			set
			{
				MyValueMax = value;
				MyUseTime = false;
			}
		}
		/// <summary>
		/// Maximum as a time in seconds: Value counts seconds and the info shows elapsed and total
		/// time.
		/// </summary>
		public long TimeMaxSec
		{
			get { return MyUseTime ? MyValueMax : 0; }
			set
			{
				MyValueMax = value;
				MyUseTime = true;
			}
		}
		public string InfoText
		{
			get { return MyInfoText; }
			set { MyInfoText = value; }
		}
		public TDDrawColor DrawColorEmpty
		{
			get { return MyDrawColorEmpty; }
		}
		public TDDrawColor DrawColorFull
		{
			get { return MyDrawColorFull; }
		}
		public TDDrawColor DrawColorDisable
		{
			get { return MyDrawColorDisable; }
		}
		public int Width
		{
			get { return MyWidth; }
		}
		public int Height
		{
			get { return MyHeight; }
		}
		public Size Size
		{
			get { return new Size(MyWidth, MyHeight); }
		}

		/// <summary>
		/// UseInfoCenter centres the info text on the bar (else it starts at the left); UseTimeStep
		/// lets a timer add one to Value each second while running. The height is one text line
		/// plus padding.
		/// </summary>
		public TDProgressBarControl(bool Enabled, bool UseInfoCenter, bool UseTimeStep, int Width, string TipText)
		{
			MyEnabled = Enabled;
			MyUseInfoCenter = UseInfoCenter;
			MyUseTimeStep = UseTimeStep;

			MyFont = TDDrawFont.MenuFont;
			MyTextColor = 0xFF000000;
			MyTextDisableColor = 0xFFA0A0A0;
			MyBorderColor = 0xFFD8D8D8;

			MyBorderPadding = TDGlobalSetting.ZoomPaddingMin(1);
			MyTextPadding = TDGlobalSetting.ZoomPadding(5, 4, 5, 4);
			MyWidth = Width;
			MyHeight = MyFont.Height + MyTextPadding.Vertical + MyBorderPadding.Vertical;

			// One colour row per pixel of inner height; OnResize refreshes the counts.
			int Count = MyHeight - MyBorderPadding.Vertical;
			MyDrawColorEmpty = new TDDrawColor(TDDrawColorStyle.Horizontal, Count, TDDrawColor.GrayLight);
			MyDrawColorFull = new TDDrawColor(TDDrawColorStyle.Horizontal2, Count, TDDrawColor.GreenLight);
			MyDrawColorDisable = new TDDrawColor(Count, 1, 0xFFF2F2F2, 0xFFEBEBEB, 0xFFE0E0E0);

			MyTimer = new Timer();
			MyTimer.Interval = 1000;
			MyTimer.Tick += Timer_Tick;

			MyTipText = TipText;
			if (TipText != null && TipText != string.Empty) MyTipItem = new TDTipItem();
		}

		protected void Timer_Tick(object Sender, EventArgs Args)
		{
			if (MyRun == false) return;

			MyValue++;
			// A timed bar stops by itself once the maximum is reached.
			if (MyValueMax > 0 && MyValue >= MyValueMax)
			{
				MyValue = MyValueMax;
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

			string Time = GetTimeText(MyValue) + " / " + GetTimeText(MyValueMax);
			if (MyInfoText == null || MyInfoText == string.Empty) return Time;
			return MyInfoText + "  " + Time;
		}

		protected void ShowTipText()
		{
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
			MyTipItem.ScreenSize = MyDisplayRect.Size;
			MyTipItem.Text = MyTipText;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		protected override void OnResize()
		{
			MyWidth = MyDisplayRect.Width;
			MyHeight = MyDisplayRect.Height;

			int Count = MyHeight - MyBorderPadding.Vertical;
			if (Count < 1) Count = 1;
			MyDrawColorEmpty.Count = Count;
			MyDrawColorEmpty.Update();
			MyDrawColorFull.Count = Count;
			MyDrawColorFull.Update();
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
				if (MyValueMax > 0 && MyValue > 0)
				{
					long Value = MyValue > MyValueMax ? MyValueMax : MyValue;
					FullWidth = (int)(Value * Width / MyValueMax);
				}

				if (FullWidth > 0) DrawColorLineX(PosX, PosY, FullWidth, Height, MyDrawColorFull);
				if (FullWidth < Width) DrawColorLineX(PosX + FullWidth, PosY, Width - FullWidth, Height, MyDrawColorEmpty);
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
		protected override void OnMouseMove(bool Activated)
		{
			if (Activated == false) return;

			if (MyTipItem == null)
			{
				MyDevice.Cursor = Cursors.Default;
			}
			else
			{
				MyDevice.Cursor = Cursors.Help;
				ShowTipText();
			}
		}
		protected override void OnMouseLeave()
		{
			if (MyTipItem != null) TDTipWindow.HideTip();
		}
	}
}
