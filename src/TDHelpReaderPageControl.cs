/*
 * Renders a scrollable help page made of lines of items (text, images, players) and turns mouse
 * input into hover effects, links, full-screen views and media playback. Each override picks one
 * of three exclusive modes: the language list when MyUseLanguage is set, full screen when
 * MyFullScreenItem is non-null, and the page otherwise. Images are decoded on background threads,
 * and internet threads fetch remote images and player files into a per-instance cache folder;
 * their result events write back into page items and request a redraw. At most one player runs at
 * a time, on a sound, video, gif or picture-animation thread chosen by its media type, bracketed
 * by PlayerBegin and PlayerEnd, while a 15 ms timer animates frame strips and wait spinners.
 * InstallMain(TDHelpMain, string) binds a document and opens its page, and Close stops every
 * thread and deletes the cache folder.
 */
using IOSystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser.Properties;
using TDMedia;

namespace TDDrawUser
{
	public class TDHelpReaderPageControl : TDDrawControl
	{
		public delegate bool LinkHandle(string LinkPath);

		public delegate void ShowFieldHandle(bool UseHorizontal, bool UseVertical, string ID);

		public delegate void LanguageHandle(TDDrawControlLanguageItem Item);

		/// <summary>
		/// Symbol_* values are column indexes into MyImageStrip: a symbol is cut from the strip at
		/// x = symbol * MyImageItemSize.Width, so with 20-pixel items Symbol_Link (4) starts at x =
		/// 80.
		/// </summary>
		private const int Symbol_Close = 0;

		private const int Symbol_Language = 1;

		private const int Symbol_Action = 2;

		private const int Symbol_Tip = 3;

		private const int Symbol_Link = 4;

		private const int Symbol_Player = 5;

		private const int Symbol_FullScreen = 6;

		private const int Symbol_ShowField = 7;

		private const int Symbol_Play = 8;

		private const int Symbol_Pause = 9;

		private const int Symbol_Stop = 10;

		private const int Symbol_Sound = 11;

		private const int Symbol_SoundLess = 12;

		private const int Symbol_PageScreen = 13;

		private const int Symbol_No = 14;

		private const int Symbol_Default = 15;

		/// <summary>
		/// Index_* values name what the mouse is over. Values 0 to 3 are page-level states;
		/// Index_Close to Index_Volume are also slots in MyPlayerFieldArray (Index_Count long), and
		/// each field's ID equals its slot, so a hit test can return the ID directly as a hover
		/// index.
		/// </summary>
		private const int Index_Nothing = 0;

		private const int Index_Various = 1;

		private const int Index_Field = 2;

		private const int Index_Zoom = 3;

		private const int Index_Close = 4;

		private const int Index_Play = 5;

		private const int Index_Stop = 6;

		private const int Index_FullScreen = 7;

		private const int Index_Sound = 8;

		private const int Index_Position = 9;

		private const int Index_Volume = 10;

		private const int Index_Count = 11;

		private const int LanguageIndex_Nothing = 0;

		private const int LanguageIndex_Choose = 1;

		private const int LanguageIndex_Item = 2;

		private uint MyBackColor;

		private TDDrawColor MyButtonDrawColor;

		private TDDrawColor MyButtonDrawColorHover;

		private TDDrawColor MyButtonDrawColorPress;

		private TDDrawColor MyLanguageDrawColor;

		private uint MyLanguageTextColor;

		private uint MyLanguageShadowColor;

		private uint MyLanguageBackColor;

		private uint MyLanguageBorderColor;

		private uint MyLanguageDisableTextColor;

		private uint MyLanguageSelectBorderColor;

		private uint MyLanguageHoverBorderColor;

		/// <summary>
		/// True while the left button is held; drawing uses it to drop the hover lift of page items
		/// and to show player buttons pressed.
		/// </summary>
		private bool MyMouseDown;

		/// <summary>
		/// Margin around the page content, which hit testing, drawing and ShowItem add before
		/// scrolling; scroll extents include its horizontal and vertical totals.
		/// </summary>
		private Padding MyPagePadding;

		/// <summary>
		/// Border thickness used for page items and player bars; drawing takes a single-line path
		/// when it equals 1 and a sized path otherwise.
		/// </summary>
		private int MyBorderSize;

		private TDHelpPage MyPage;

		private TDHelpMain MyMainItem;

		private string MyFilePath;

		private Size MyButtonSize;

		private Point MyButtonSymbolLocation;

		private Point MyButtonRundLocation;

		private Point MyButtonShadowLocation;

		private int MyButtonBorderDistance;

		private int MyButtonBorderSize;

		private TDDrawImage MyImageStrip;

		private Size MyImageItemSize;

		private Point MyActionSymbolLocation;

		/// <summary>
		/// Scale applied to every stored page measurement (line heights, item widths, paddings,
		/// offsets) during layout, hit testing and drawing; it starts at the global zoom and is
		/// replaced by the document's factor in InstallMain(TDHelpMain, string).
		/// </summary>
		private double MyZoomFactor;

		private TDHelpFieldImageThread MyFieldImageThread;

		private TDHelpPageImageThread MyPageImageThread;

		private TDTipItem MyTipItem;

		private TDDrawFont MyFont;

		private TDMainScroll MyScroll;

		private int MyWidth;

		private int MyHeight;

		private string[] MyLanguage;

		/// <summary>
		/// Hover state from MouseMove: the page item under the mouse, its action data, the Index_*
		/// target and, from GetHoverItem, the item's on-screen rectangle, which also anchors tips
		/// and the player's starting position.
		/// </summary>
		private TDHelpPageItem MyHoverPageItem;

		private TDHelpPageVarious MyHoverVarious;

		private int MyHoverPageIndex;

		private Rectangle MyHoverRect;

		private Timer MyTimer;

		/// <summary>
		/// Page items with animated frame strips; Timer_Tick advances their ImageIndex while the
		/// list is non-empty.
		/// </summary>
		private List<TDHelpPageItem> MyTimerList;

		private bool MyUseLanguage;

		/// <summary>
		/// Languages offered by the current document, kept in the document's key order and limited
		/// to codes found in MyLanguageDictionary; rows are drawn and hit-tested by index into this
		/// list.
		/// </summary>
		private List<TDDrawControlLanguageItem> MyLanguageList;

		/// <summary>
		/// Every neutral culture with a two-letter code, keyed by that code; built once in
		/// InstallLanguage and used to turn the document's language letters into display items.
		/// </summary>
		private Dictionary<string, TDDrawControlLanguageItem> MyLanguageDictionary;

		private int MyLanguageRowHeight;

		private int MyLanguageColumnHeight;

		private Padding MyLanguageColumnPadding;

		private string MyLanguageColumnText;

		private Size MyLanguageSize;

		private Padding MyLanguageTextPadding;

		private Padding MyLanguageListPadding;

		private int MyLanguageListWidth;

		private Point MyLanguageShadowLocation;

		private Point MyLanguageSymbolLocation;

		private TDDrawControlLanguageItem MyLanguageHoverItem;

		private TDDrawControlLanguageItem MyLanguageSelectItem;

		private TDDrawControlLanguageItem MyLanguageDefaultItem;

		/// <summary>
		/// In image full screen, true shows the image at its own size with scroll bars; false fits
		/// it into the window.
		/// </summary>
		private bool MyFullScreenZoom;

		private TDDrawMode MyFullScreenMode;

		private TDHelpPageItem MyFullScreenItem;

		/// <summary>
		/// MyFullScreenItem is the page item shown in full screen and MyFullScreenPageItem is its
		/// inner item; a non-null MyFullScreenItem is what selects full-screen mode in every
		/// override.
		/// </summary>
		private ITDHelpPageItem MyFullScreenPageItem;

		private int MyFullScreenIndex;

		/// <summary>
		/// Page scroll position saved when full screen begins and restored when it ends.
		/// </summary>
		private Point MyFullScreenScroll;

		private TDDrawImage MyFullScreenImage;

		private Padding MyFullScreenPadding;

		private Rectangle MyFullScreenRect;

		private TDHelpPageItem MyPlayerPageItem;

		private TDHelpPlayerItem MyPlayerItem;

		/// <summary>
		/// Set when the playback thread reports an image error; the player area then shows the stop
		/// symbol instead of a frame until PlayerUpdateImage receives the next frame.
		/// </summary>
		private bool MyPlayerError;

		private bool MyPlayerRepeat;

		private uint MyPlayerBackColor;

		/// <summary>
		/// Length of the running media in the units of its Duration; the position bar divides the
		/// played and downloaded positions by it.
		/// </summary>
		private long MyPlayerDuration;

		private TDDrawImage MyPlayerErrorImage;

		private Point MyPlayerErrorImageShadow;

		/// <summary>
		/// Right edge of the player controls strip; DrawVariousStrip never starts left of it, so
		/// the action badge and the controls do not overlap.
		/// </summary>
		private int MyPlayerStripEndX;

		private double MyPlayerVolume;

		private int MyPlayerVolumeItemWidth;

		private Padding MyPlayerVolumePadding;

		/// <summary>
		/// Current playback position reported by the thread, in the same units as MyPlayerDuration.
		/// </summary>
		private long MyPlayerPosition;

		private int MyPlayerPositionMin;

		private int MyPlayerPositionY;

		private int MyPlayerPositionHeight;

		private int MyPlayerPositionDistance;

		private Padding MyPlayerPositionPadding;

		private TDDrawMode MyPlayerMode;

		private TDPlayerState MyPlayerState;

		private TDDrawImage MyPlayerImage;

		private Rectangle MyPlayerRect;

		/// <summary>
		/// Page-mode player and field rectangles saved by FullScreenBegin and put back by
		/// FullScreenEnd.
		/// </summary>
		private Rectangle MyPlayerRectBackup;

		private RectangleF MyPlayerSourceRect;

		private Size MyPlayerMinSize;

		private Point MyPlayerButtonShadow;

		private Point MyPlayerButtonLocation;

		private int MyPlayerButtonHover;

		private int MyPlayerButtonDistanceX;

		/// <summary>
		/// One TDField per Index_* slot; visibility, position and symbol are updated in place as
		/// the strip is laid out and buttons change state.
		/// </summary>
		private TDField[] MyPlayerFieldArray;

		private Rectangle MyPlayerFieldRect;

		private Rectangle MyPlayerFieldRectBackup;

		/// <summary>
		/// The *MessageRun handlers open the media from MyPlayerDownload when a download is active,
		/// else from MyPlayerFilePath (a file or stream URL) when set, else from MyPlayerMemory.
		/// </summary>
		private TDFileMemory MyPlayerMemory;

		private string MyPlayerFilePath;

		private TDDownloadMemory MyPlayerDownload;

		/// <summary>
		/// How far the download reaches, in Duration units; GetPlayerPosition keeps seeks behind it
		/// and the position bar paints up to it.
		/// </summary>
		private long MyPlayerDownloadPosition;

		/// <summary>
		/// Set once a playback thread has been launched for a download, so later download triggers
		/// only move the download marker instead of starting another thread.
		/// </summary>
		private bool MyPlayerThreadRun;

		private TDVideoThread MyVideoThread;

		private TDSoundThread MySoundThread;

		private TDGifThread MyGifThread;

		private TDPictureAnimationThread MyPictureAnimationThread;

		private TDInternetThread MyImageInternet;

		/// <summary>
		/// Image currently being fetched over the internet, or null when no fetch is in progress;
		/// Timer_Tick animates its spinner and NextImageDownload uses null to mean the queue is
		/// done.
		/// </summary>
		private TDHelpDownloadImage MyDownloadImage;

		private TDHelpDownloadImageThread MyDownloadImageThread;

		/// <summary>
		/// Images waiting for an internet fetch, taken from the front one at a time by
		/// NextImageDownload.
		/// </summary>
		private List<TDHelpDownloadImage> MyDownloadImageList;

		private TDDrawImage MyWaitImage;

		private Size MyWaitImageSize;

		private Point MyWaitImageShadow;

		private string MyPlayerInternetUrl;

		private string MyPlayerInternetMainFolder;

		private string MyPlayerInternetFolder;

		/// <summary>
		/// Maps each fetched URL to its saved cache file, so images and player media downloaded
		/// once are loaded from disk on later pages.
		/// </summary>
		private Dictionary<string, string> MyPlayerInternetDictionary;

		private Random MyPlayerInternetRandom;

		/// <summary>
		/// Alphabet for the random cache folder and file names.
		/// </summary>
		private string MyPlayerInternetLetter;

		private long MyPlayerInternetTime;

		/// <summary>
		/// While set, the player area shows the download spinner; Timer_Tick steps
		/// MyPlayerInternetWaitIndex every 120 ticks past MyPlayerInternetWaitTime.
		/// </summary>
		private bool MyPlayerInternetWait;

		private long MyPlayerInternetWaitTime;

		private int MyPlayerInternetWaitIndex;

		private TDInternetThread MyPlayerInternet;

		public bool UseFullscreen
		{
			get
			{
				if (MyFullScreenItem != null)
				{
					return true;
				}
				return false;
			}
		}

		public bool UsePlayer
		{
			get
			{
				if (MyPlayerItem != null)
				{
					return true;
				}
				return false;
			}
		}

		public bool UseLanguage
		{
			get
			{
				return MyUseLanguage;
			}
			set
			{
				if (MyUseLanguage != value)
				{
					// Full screen and the player belong to page mode, so both are left before
					// switching; UpdateList then recomputes scroll extents for the new mode and
					// the view returns to its origin.
					FullScreenEnd();
					PlayerEnd();
					MyUseLanguage = value;
					UpdateList();
					MyScroll.PosX = 0;
					MyScroll.PosY = 0;
				}
			}
		}

		public Padding BorderPadding
		{
			get
			{
				return MyPagePadding;
			}
			set
			{
				MyPagePadding = value;
			}
		}

		public uint BackColor
		{
			get
			{
				return MyBackColor;
			}
			set
			{
				// Zero is treated as unset and replaced by the same default that InstallColor
				// assigns.
				if (value == 0)
				{
					value = 4294506744u;
				}
				MyBackColor = value;
			}
		}

		public int Width => MyWidth;

		public int Height => MyHeight;

		public Size Size => new Size(MyWidth, MyHeight);

		public event ShowFieldHandle ShowFieldEvent;

		public event LinkHandle LinkEvent;

		public event LanguageHandle LanguageChooseEvent;

		public event LanguageHandle LanguageDisplayEvent;

		public TDHelpReaderPageControl(TDMainScroll Scroll)
		{
			MyScroll = Scroll;
			MyZoomFactor = TDGlobalSetting.ZoomFactor;
			MyLanguage = TDDrawControlLanguage.HelpReaderPageControlText;
			// Order matters: InstallMain sets MyFont and MyImageItemSize, which InstallLanguage
			// uses for row sizes, and InstallColor needs the column height that InstallLanguage
			// computes.
			InstallMain();
			InstallLanguage();
			InstallColor();
			InstallPlayer(TDGlobalSetting.ZoomFactor);
			InstallInternet();
		}

		private void InstallMain()
		{
			MyFont = TDDrawFont.MenuFont;
			MyPage = new TDHelpPage();
			MyPagePadding = new Padding(40);
			// The strip holds the Symbol_* images side by side, each MyImageItemSize wide, chosen
			// by the global zoom.
			MyImageStrip = TDGlobalSetting.ZoomImage(Resources.ImageHelpReaderPageControlSmall, Resources.ImageHelpReaderPageControlMiddle, Resources.ImageHelpReaderPageControlLarge, 20, 20);
			MyImageItemSize = TDGlobalSetting.ZoomSize(20, 20);
			MyButtonSize = TDGlobalSetting.ZoomSize(31, 30);
			MyButtonSymbolLocation = TDGlobalSetting.ZoomPoint(5, 5);
			MyButtonRundLocation = TDGlobalSetting.ZoomPoint(5, 6);
			MyButtonShadowLocation = TDGlobalSetting.ZoomPoint(5, 5);
			MyButtonBorderDistance = TDGlobalSetting.ZoomInt32(5);
			MyButtonBorderSize = TDGlobalSetting.ZoomInt32Min(1);
			MyFullScreenPadding = new Padding(20);
			MyActionSymbolLocation = TDGlobalSetting.ZoomPoint(8, 8);
			// InstallThreads can start these again later; each Start method does nothing when its
			// thread already exists.
			StartFieldImageThread();
			StartPageImageThread();
			// The timer stays off until decoding, animation or a download needs it; Timer_Tick
			// switches it off again once nothing is pending.
			MyTimer = new Timer();
			MyTimer.Interval = 15;
			MyTimer.Tick += Timer_Tick;
			MyTimerList = new List<TDHelpPageItem>();
		}

		private void InstallLanguage()
		{
			MyLanguageList = new List<TDDrawControlLanguageItem>();
			MyLanguageShadowLocation = new Point(10, 10);
			// Rows leave room on the left for the item symbol plus 10 pixels, with 20 on the right
			// and 5 above and below the text.
			MyLanguageTextPadding = new Padding(MyImageItemSize.Width + 10, 5, 20, 5);
			MyLanguageRowHeight = MyFont.Height + MyLanguageTextPadding.Vertical;
			MyLanguageDictionary = new Dictionary<string, TDDrawControlLanguageItem>();
			int MaxTextWidth = 0;
			int TextWidth;
			// Only neutral, non-read-only cultures with a two-letter ISO code are kept, and the
			// first culture met for a code wins; each entry stores its display-name width plus the
			// horizontal text padding.
			foreach (CultureInfo Culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
			{
				if (Culture.IsNeutralCulture && !Culture.IsReadOnly && Culture.TwoLetterISOLanguageName.Length == 2 && !MyLanguageDictionary.ContainsKey(Culture.TwoLetterISOLanguageName))
				{
					TextWidth = GetTextWidth(MyFont, Culture.DisplayName);
					if (TextWidth > MaxTextWidth)
					{
						MaxTextWidth = TextWidth;
					}
					MyLanguageDictionary[Culture.TwoLetterISOLanguageName] = new TDDrawControlLanguageItem(Culture.TwoLetterISOLanguageName, Culture.DisplayName, TextWidth + MyLanguageTextPadding.Horizontal);
				}
			}
			// The list is as wide as the widest padded name or the padded title, whichever is
			// larger, plus the symbol width and another right padding. Example: symbol 20, so
			// padding is 30 left and 20 right; a widest name of 100 gives 150, a title of 80 gives
			// 130, so the width is 150 + 20 + 20 = 190.
			MaxTextWidth += MyLanguageTextPadding.Horizontal;
			MyLanguageColumnPadding = new Padding(20, 10, 20, 10);
			MyLanguageColumnHeight = MyFont.Height + MyLanguageColumnPadding.Vertical;
			// Centers the row symbol vertically: a 25-pixel row with a 20-pixel symbol puts it 2
			// pixels down.
			MyLanguageSymbolLocation = new Point(5, (MyLanguageRowHeight - MyImageItemSize.Height) / 2);
			// The top padding reserves the column header height plus 20 pixels, so the first row
			// starts below the header that DrawLanguage paints over the top.
			MyLanguageListPadding = new Padding(35, MyLanguageColumnHeight + 20, 40, 60);
			MyLanguageColumnText = MyLanguage[TDDrawControlLanguage.HelpReaderPageControlLanguageTitle];
			TextWidth = GetTextWidth(MyFont, MyLanguageColumnText) + MyLanguageTextPadding.Horizontal;
			if (MaxTextWidth > TextWidth)
			{
				MyLanguageListWidth = MaxTextWidth;
			}
			else
			{
				MyLanguageListWidth = TextWidth;
			}
			MyLanguageListWidth += MyImageItemSize.Width + MyLanguageTextPadding.Right;
		}

		private void InstallColor()
		{
			MyBackColor = 4294506744u;
			MyButtonDrawColor = new TDDrawColor(TDDrawColorStyle.BottomLinear, MyButtonSize.Height, TDDrawColor.GreenLight);
			MyButtonDrawColorHover = new TDDrawColor(TDDrawColorStyle.LeftTopLinear, MyButtonSize.Height, TDDrawColor.GreenLight);
			MyButtonDrawColorPress = new TDDrawColor(TDDrawColorStyle.TopLinear, MyButtonSize.Height, TDDrawColor.GreenLight);
			// Uses MyLanguageColumnHeight, so InstallLanguage must have run before InstallColor.
			MyLanguageDrawColor = new TDDrawColor(TDDrawColorStyle.BottomLinear, MyLanguageColumnHeight - 2, TDDrawColor.GreenLight);
			MyLanguageTextColor = 4278190080u;
			MyLanguageBackColor = uint.MaxValue;
			MyLanguageBorderColor = 4293980400u;
			MyLanguageShadowColor = 4293585642u;
			MyLanguageDisableTextColor = GetColorU(MyLanguageDrawColor.End, -50);
			MyLanguageSelectBorderColor = GetColorU(MyLanguageDrawColor.End, -20);
			MyLanguageHoverBorderColor = 4294878049u;
		}

		private void InstallPlayer(double DisplayFactor)
		{
			// Sized by Index_Count so each field can be addressed by its Index_* value.
			MyPlayerFieldArray = new TDField[Index_Count];
			MyPlayerVolume = 1.0;
			MyPlayerState = TDPlayerState.Close;
			MyPlayerErrorImage = TDSymbolImages.StopLarge;
			MyPlayerErrorImageShadow = TDGlobalSetting.ZoomPoint(5, 5);
			MyPlayerButtonShadow = TDGlobalSetting.ZoomPoint(DisplayFactor, 5, 5);
			MyPlayerButtonHover = TDGlobalSetting.ZoomInt32Min(DisplayFactor, 1);
			MyPlayerButtonDistanceX = TDGlobalSetting.ZoomInt32(DisplayFactor, 5);
			MyPlayerButtonLocation = TDGlobalSetting.ZoomPoint(DisplayFactor, 5, 5);
			MyPlayerMinSize = TDGlobalSetting.ZoomSize(DisplayFactor, 50, 50);
			MyPlayerVolumeItemWidth = TDGlobalSetting.ZoomInt32(DisplayFactor, 10);
			MyPlayerVolumePadding = TDGlobalSetting.ZoomPadding(DisplayFactor, 2);
			MyPlayerPositionMin = TDGlobalSetting.ZoomInt32(DisplayFactor, 25);
			MyPlayerPositionY = TDGlobalSetting.ZoomInt32(DisplayFactor, 30);
			MyPlayerPositionHeight = TDGlobalSetting.ZoomInt32(DisplayFactor, 20);
			MyPlayerPositionDistance = TDGlobalSetting.ZoomInt32(DisplayFactor, 5);
			MyPlayerPositionPadding = TDGlobalSetting.ZoomPadding(DisplayFactor, 2);
			// Only the five buttons get TDField entries here; the position and volume fields are
			// filled by PlayerMakeStrip through the six-argument PlayerVisibleField, which also
			// sets their ID, width and height.
			PlayerMakeFieldButton(Index_Close, Symbol_Close);
			PlayerMakeFieldButton(Index_Play, Symbol_Play);
			PlayerMakeFieldButton(Index_Stop, Symbol_Stop);
			PlayerMakeFieldButton(Index_FullScreen, Symbol_FullScreen);
			PlayerMakeFieldButton(Index_Sound, Symbol_Sound);
		}

		private void InstallInternet()
		{
			MyDownloadImageList = new List<TDHelpDownloadImage>();
			MyWaitImage = TDGlobalSetting.ZoomImage(Resources.ImageHelpReaderDownloadSmall, Resources.ImageHelpReaderDownloadMiddle, Resources.ImageHelpReaderDownloadLarge, 30, 30);
			MyWaitImageSize = TDGlobalSetting.ZoomSize(30, 30);
			MyWaitImageShadow = TDGlobalSetting.ZoomPoint(5, 5);
			MyPlayerInternetDictionary = new Dictionary<string, string>();
			// Seeded from the clock so separate instances draw different random folder and file
			// names.
			MyPlayerInternetRandom = new Random((int)IOTime.NanoTicks);
			MyPlayerInternetLetter = "0123456789ABCDEFGHIJKLMNOPQRSUVWXYZabcdefghijklmnopqrstuvwxyz";
			// Mono has no InternetCache folder (an empty path, which would put the cache at the root); the temporary folder stands in.
			string CacheFolder = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
			MyPlayerInternetMainFolder = (CacheFolder == string.Empty ? Path.GetTempPath().TrimEnd('/') : CacheFolder) + "\\TDHelpReader";
			// Each instance works in its own random ten-character subfolder under the shared
			// TDHelpReader folder; PlayerRemoveFolder deletes that subfolder on Close.
			MyPlayerInternetFolder = MyPlayerInternetMainFolder + "\\" + GetPlayerFolder();
		}

		/// <summary>
		/// Fits a Width by Height source into a NewWidth by NewHeight box keeping its aspect ratio,
		/// with 64-bit intermediate products and every computed side at least 1. A portrait source
		/// first tries the full box height; otherwise the full box width is tried, and if the
		/// height then overflows the box, the full height is used. Example: 400 by 200 into 100 by
		/// 100 gives height 200*100/400 = 50, so 100 by 50; 200 by 400 gives width 50, so 50 by
		/// 100.
		/// </summary>
		private Size GetImageSize(int Width, int Height, int NewWidth, int NewHeight)
		{
			if (Width < Height)
			{
				long ResizeWidth = (long)Width * (long)NewHeight / Height;
				if (ResizeWidth == 0L)
				{
					ResizeWidth = 1L;
				}
				if (ResizeWidth <= NewWidth)
				{
					return new Size((int)ResizeWidth, NewHeight);
				}
			}
			long ResizeHeight = (long)Height * (long)NewWidth / Width;
			if (ResizeHeight == 0L)
			{
				ResizeHeight = 1L;
			}
			if (ResizeHeight <= NewHeight)
			{
				return new Size(NewWidth, (int)ResizeHeight);
			}
			// Reached when the full-width height is too tall, for example 300 by 200 into 100 by
			// 50: height 66 exceeds 50, so width 300*50/200 = 75 gives 75 by 50.
			long FallbackWidth = (long)Width * (long)NewHeight / Height;
			if (FallbackWidth == 0L)
			{
				FallbackWidth = 1L;
			}
			return new Size((int)FallbackWidth, NewHeight);
		}

		/// <summary>
		/// Anchors the tip to the hovered item rectangle, converted from control coordinates to
		/// screen coordinates through MyDisplayRect; Time is passed straight to TDTipWindow.
		/// </summary>
		private void ShowTip(string Text, int Time)
		{
			if (MyTipItem == null)
			{
				MyTipItem = new TDTipItem();
			}
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyHoverRect.X, MyDisplayRect.Y + MyHoverRect.Y);
			MyTipItem.ScreenSize = MyHoverRect.Size;
			MyTipItem.Text = Text;
			TDTipWindow.ShowTip(MyTipItem, Time);
		}

		/// <summary>
		/// Any tip is hidden whenever the cursor changes, so a stale tip does not stay over a new
		/// target.
		/// </summary>
		private void ShowCursor(Cursor Cursor)
		{
			TDTipWindow.HideTip();
			MyDevice.Cursor = Cursor;
		}

		/// <summary>
		/// Anchors the tip to the player field's own rectangle rather than the hovered item, with a
		/// fixed time of 1000.
		/// </summary>
		private void ShowCursorTipPlayerField(Cursor Cursor, int Index, string Text)
		{
			if (MyTipItem == null)
			{
				MyTipItem = new TDTipItem();
			}
			TDField Field = MyPlayerFieldArray[Index];
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + Field.PosX, MyDisplayRect.Y + Field.PosY);
			MyTipItem.ScreenSize = Field.Size;
			MyTipItem.Text = Text;
			TDTipWindow.ShowTip(MyTipItem, 1000);
			MyDevice.Cursor = Cursor;
		}

		private void StartFieldImageThread()
		{
			if (MyFieldImageThread == null)
			{
				MyFieldImageThread = new TDHelpFieldImageThread();
				MyFieldImageThread.ResultEvent += FieldImageThread_ResultEvent;
			}
		}

		/// <summary>
		/// Queued work is cleared before closing, and the handler is detached before the reference
		/// is dropped; InstallThreads can create a new thread afterwards.
		/// </summary>
		private void CloseFieldImageThread()
		{
			if (MyFieldImageThread != null)
			{
				MyFieldImageThread.Clear();
				MyFieldImageThread.Close();
				MyFieldImageThread.ResultEvent -= FieldImageThread_ResultEvent;
				MyFieldImageThread = null;
			}
		}

		/// <summary>
		/// Each RunFieldImageThread overload queues decoding at the current zoom, starts the next
		/// job and enables the timer, so the spinner of the item being decoded animates while
		/// RunItem is set.
		/// </summary>
		private void RunFieldImageThread(bool UseUpdate, TDHelpImage ImageItem)
		{
			if (ImageItem != null)
			{
				MyFieldImageThread.AddItem(UseUpdate, MyZoomFactor, ImageItem);
				MyFieldImageThread.RunNext();
				MyTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Page items without an image are ignored.
		/// </summary>
		private void RunFieldImageThread(bool UseUpdate, TDHelpPageItem Item)
		{
			TDHelpImage ImageItem = Item.GetImageItem();
			if (ImageItem != null)
			{
				MyFieldImageThread.AddItem(UseUpdate, MyZoomFactor, ImageItem);
				MyFieldImageThread.RunNext();
				MyTimer.Enabled = true;
			}
		}

		private void RunFieldImageThread(bool UseUpdate, List<TDHelpImage> ImageList)
		{
			MyFieldImageThread.AddItemList(UseUpdate, MyZoomFactor, ImageList);
			MyFieldImageThread.RunNext();
			MyTimer.Enabled = true;
		}

		/// <summary>
		/// Collects every image of the line first, then queues them as one list.
		/// </summary>
		private void RunFieldImageThread(bool UseUpdate, TDHelpPageLine LineItem)
		{
			List<TDHelpImage> ImageList = new List<TDHelpImage>();
			LineItem.AddImageItem(ImageList);
			MyFieldImageThread.AddItemList(UseUpdate, MyZoomFactor, ImageList);
			MyFieldImageThread.RunNext();
			MyTimer.Enabled = true;
		}

		private void StartPageImageThread()
		{
			if (MyPageImageThread == null)
			{
				MyPageImageThread = new TDHelpPageImageThread();
				MyPageImageThread.ResultEvent += PageImageThread_ResultEvent;
			}
		}

		private void ClosePageImageThread()
		{
			if (MyPageImageThread != null)
			{
				MyPageImageThread.Clear();
				MyPageImageThread.Close();
				MyPageImageThread.ResultEvent -= PageImageThread_ResultEvent;
				MyPageImageThread = null;
			}
		}

		/// <summary>
		/// Queues background images of the given page items at the current zoom; unlike the field
		/// thread, no timer is needed because no spinner is drawn for them.
		/// </summary>
		private void RunPageImageThread(bool UseUpdate, List<TDHelpPageItem> PageList)
		{
			MyPageImageThread.AddItemList(UseUpdate, MyZoomFactor, PageList);
			MyPageImageThread.RunNext();
		}

		/// <summary>
		/// Rebuilds the offered languages from the document. With none, the list size covers only
		/// its padding and listeners receive null. Otherwise the selected and default items are
		/// looked up by the document's current and default letters, and listeners are told only
		/// when the current letter is a known culture code.
		/// </summary>
		private void InstallLanguageList()
		{
			MyLanguageList.Clear();
			MyLanguageSelectItem = null;
			MyLanguageDefaultItem = null;
			if (MyMainItem.LanguageDictionary.Count == 0)
			{
				MyLanguageSize = new Size(MyLanguageListPadding.Horizontal + MyLanguageListWidth, MyLanguageListPadding.Vertical + MyLanguageList.Count * MyLanguageRowHeight);
				if (LanguageDisplayEvent != null)
				{
					LanguageDisplayEvent(null);
				}
			}
			else
			{
				foreach (string Letter in MyMainItem.LanguageDictionary.Keys)
				{
					if (MyLanguageDictionary.TryGetValue(Letter, out TDDrawControlLanguageItem LanguageItem))
					{
						MyLanguageList.Add(LanguageItem);
					}
				}
				MyLanguageSize = new Size(MyLanguageListPadding.Horizontal + MyLanguageListWidth, MyLanguageListPadding.Vertical + MyLanguageList.Count * MyLanguageRowHeight);
				if (MyLanguageDictionary.TryGetValue(MyMainItem.LanguageLetter, out TDDrawControlLanguageItem SelectItem))
				{
					MyLanguageSelectItem = SelectItem;
					if (LanguageDisplayEvent != null)
					{
						LanguageDisplayEvent(SelectItem);
					}
				}
				if (MyLanguageDictionary.TryGetValue(MyMainItem.LanguageDefaultLetter, out TDDrawControlLanguageItem DefaultItem))
				{
					MyLanguageDefaultItem = DefaultItem;
				}
			}
		}

		/// <summary>
		/// Enters full screen for an image item or for the running player. An image is reloaded at
		/// full resolution, from the cached download file when its bytes are not in memory or from
		/// the in-memory bytes otherwise; if that yields nothing, the hand cursor is restored and
		/// the page stays. A player saves its page rectangles for FullScreenEnd. Then hover state
		/// is cleared, scroll extents are zeroed and OnResize, now seeing MyFullScreenItem, lays
		/// the view out.
		/// </summary>
		private void FullScreenBegin(TDHelpPageItem Item)
		{
			switch (Item.Item.Type)
			{
			case TDHelpPageType.Image:
			{
				TDHelpImage ImageItem = (TDHelpImage)Item.Item;
				// A downloaded image that has not produced a preview yet cannot be enlarged.
				if (ImageItem.UseDownload && ImageItem.Image == null)
				{
					return;
				}
				MyDevice.Cursor = Cursors.WaitCursor;
				MyFullScreenImage = null;
				// Download images without in-memory bytes can only be shown when their URL is
				// already in the cache dictionary.
				if (ImageItem.UseDownload && ImageItem.ImageMemory.ImageByteArray == null)
				{
					if (MyPlayerInternetDictionary.ContainsKey(ImageItem.ImageMemory.Url))
					{
						MyFullScreenImage = TDDrawImage.FromFile(MyPlayerInternetDictionary[ImageItem.ImageMemory.Url]);
					}
				}
				else
				{
					MyFullScreenImage = TDDrawImage.FromStream(new MemoryStream(ImageItem.ImageMemory.ImageByteArray, writable: false));
				}
				if (MyFullScreenImage == null)
				{
					MyDevice.Cursor = Cursors.Hand;
					return;
				}
				MyFullScreenMode = ImageItem.ImageMemory.ImageMode;
				break;
			}
			case TDHelpPageType.Player:
				MyPlayerRectBackup = MyPlayerRect;
				MyPlayerFieldRectBackup = MyPlayerFieldRect;
				PlayerChangedSymbol(Index_FullScreen, Symbol_PageScreen);
				break;
			}
			MyFullScreenItem = Item;
			MyFullScreenPageItem = Item.Item;
			MyFullScreenScroll = new Point(MyScroll.PosX, MyScroll.PosY);
			TDTipWindow.HideTip();
			MyDevice.Cursor = Cursors.Default;
			MyHoverPageItem = null;
			MyHoverVarious = null;
			MyHoverPageIndex = Index_Nothing;
			MyScroll.MaxX = 0;
			MyScroll.MaxY = 0;
			OnResize();
			UpdatePaint();
		}

		/// <summary>
		/// Undoes FullScreenBegin: images hide the close button, players get back their page
		/// rectangles, full-screen symbol, strip and image size. Clearing MyFullScreenItem returns
		/// every override to page mode; UpdateList restores the page's scroll extents before the
		/// saved scroll position is applied. Does nothing when not in full screen.
		/// </summary>
		private void FullScreenEnd()
		{
			if (MyFullScreenItem != null)
			{
				MyFullScreenZoom = false;
				switch (MyFullScreenPageItem.Type)
				{
				case TDHelpPageType.Image:
					PlayerVisibleField(Index_Close, Visible: false);
					break;
				case TDHelpPageType.Player:
					MyPlayerRect = MyPlayerRectBackup;
					MyPlayerFieldRect = MyPlayerFieldRectBackup;
					PlayerChangedSymbol(Index_FullScreen, Symbol_FullScreen);
					PlayerMakeStrip();
					PlayerResize();
					break;
				}
				TDTipWindow.HideTip();
				MyDevice.Cursor = Cursors.Default;
				MyFullScreenImage = null;
				MyFullScreenPageItem = null;
				MyFullScreenItem = null;
				MyFullScreenIndex = Index_Nothing;
				UpdateList();
				MyScroll.PosX = MyFullScreenScroll.X;
				MyScroll.PosY = MyFullScreenScroll.Y;
			}
		}

		private void FullScreenResizeImage()
		{
			// Pins the close button to the top right, but never further left than the button
			// spacing when the window is very narrow.
			int ButtonPosX = MyWidth - MyButtonSize.Width - MyPlayerButtonDistanceX;
			if (ButtonPosX < MyPlayerButtonDistanceX)
			{
				ButtonPosX = MyPlayerButtonDistanceX;
			}
			PlayerVisibleField(Index_Close, Visible: true, ButtonPosX, MyPlayerButtonLocation.Y);
			int AreaWidth = MyWidth - MyFullScreenPadding.Horizontal;
			int AreaHeight = MyHeight - MyFullScreenPadding.Vertical;
			int ImageWidth = MyFullScreenImage.Width;
			int ImageHeight = MyFullScreenImage.Height;
			// Zoomed: the image keeps its own size, centered when it is smaller than the padded
			// area and anchored at the padding otherwise, so scrolling reveals the rest.
			if (MyFullScreenZoom)
			{
				if (ImageWidth >= AreaWidth)
				{
					MyFullScreenRect.X = MyFullScreenPadding.Left;
				}
				else
				{
					MyFullScreenRect.X = (MyWidth - ImageWidth) / 2;
				}
				if (ImageHeight >= AreaHeight)
				{
					MyFullScreenRect.Y = MyFullScreenPadding.Top;
				}
				else
				{
					MyFullScreenRect.Y = (MyHeight - ImageHeight) / 2;
				}
			}
			else
			{
				// The fitted area is never smaller than MyPlayerMinSize, so a tiny window still
				// shows a visible image.
				if (AreaWidth < MyPlayerMinSize.Width)
				{
					AreaWidth = MyPlayerMinSize.Width;
				}
				if (AreaHeight < MyPlayerMinSize.Height)
				{
					AreaHeight = MyPlayerMinSize.Height;
				}
				// Example: window 800 by 600 with padding 20 gives area 760 by 560; a 400 by 300
				// image fits as 746 by 560, but without UseExpanded it stays 400 by 300 and is
				// centered at x = 200, y = 150.
				Size DisplaySize = GetImageSize(ImageWidth, ImageHeight, AreaWidth, AreaHeight);
				if (!((TDHelpImage)MyFullScreenPageItem).UseExpanded && (DisplaySize.Width > ImageWidth || DisplaySize.Height > ImageHeight))
				{
					DisplaySize.Width = ImageWidth;
					DisplaySize.Height = ImageHeight;
				}
				if (DisplaySize.Width >= AreaWidth)
				{
					MyFullScreenRect.X = MyFullScreenPadding.Left;
				}
				else
				{
					MyFullScreenRect.X = (MyWidth - DisplaySize.Width) / 2;
				}
				if (DisplaySize.Height >= AreaHeight)
				{
					MyFullScreenRect.Y = MyFullScreenPadding.Top;
				}
				else
				{
					MyFullScreenRect.Y = (MyHeight - DisplaySize.Height) / 2;
				}
				MyFullScreenRect.Size = DisplaySize;
			}
		}

		/// <summary>
		/// Lays out a player in full screen: the field is the window minus padding, but at least
		/// three buttons plus spacing each way; the media is fitted and centered in it like an
		/// image. Media without a size fall back to the poster image size or, without a poster, to
		/// the whole field.
		/// </summary>
		private void FullScreenResizePlayer()
		{
			int FieldWidth = MyWidth - MyFullScreenPadding.Horizontal;
			int FieldHeight = MyHeight - MyFullScreenPadding.Vertical;
			int PlayerWidth = MyPlayerItem.PlayerMemory.Size.Width;
			int PlayerHeight = MyPlayerItem.PlayerMemory.Size.Height;
			// Example with 31 by 30 buttons and spacing 5: minimum width (31 + 5) * 3 + 5 = 113
			// and minimum height (30 + 5) * 3 + 5 = 110.
			int MinWidth = (MyButtonSize.Width + MyPlayerButtonDistanceX) * 3 + MyPlayerButtonDistanceX;
			int MinHeight = (MyButtonSize.Height + MyPlayerButtonDistanceX) * 3 + MyPlayerButtonDistanceX;
			if (FieldWidth < MinWidth)
			{
				FieldWidth = MinWidth;
			}
			if (FieldHeight < MinHeight)
			{
				FieldHeight = MinHeight;
			}
			if (PlayerWidth == 0 || PlayerHeight == 0)
			{
				PlayerWidth = FieldWidth;
				PlayerHeight = FieldHeight;
				TDHelpImage HelpImage = ((TDHelpPlayer)MyPlayerPageItem.Item).Image;
				if (HelpImage != null)
				{
					PlayerWidth = HelpImage.ImageMemory.ImageSize.Width;
					PlayerHeight = HelpImage.ImageMemory.ImageSize.Height;
				}
			}
			MyPlayerFieldRect = new Rectangle(MyFullScreenPadding.Left, MyFullScreenPadding.Top, FieldWidth, FieldHeight);
			// The strip is rebuilt before fitting because its position bar depends on the new
			// MyHeight.
			PlayerMakeStrip();
			Size DisplaySize = GetImageSize(PlayerWidth, PlayerHeight, FieldWidth, FieldHeight);
			if (!((TDHelpPlayer)MyFullScreenPageItem).Item.UseExpanded && (DisplaySize.Width > PlayerWidth || DisplaySize.Height > PlayerHeight))
			{
				DisplaySize.Width = PlayerWidth;
				DisplaySize.Height = PlayerHeight;
			}
			if (DisplaySize.Width >= FieldWidth)
			{
				MyPlayerRect.X = MyFullScreenPadding.Left;
			}
			else
			{
				MyPlayerRect.X = (MyWidth - DisplaySize.Width) / 2;
			}
			if (DisplaySize.Height >= FieldHeight)
			{
				MyPlayerRect.Y = MyFullScreenPadding.Top;
			}
			else
			{
				MyPlayerRect.Y = (MyHeight - DisplaySize.Height) / 2;
			}
			MyPlayerRect.Size = DisplaySize;
			// Asks the playback thread to repaint at the new MyPlayerRect size.
			PlayerResize();
		}

		private void FullScreenResize()
		{
			switch (MyFullScreenPageItem.Type)
			{
			case TDHelpPageType.Image:
				FullScreenResizeImage();
				break;
			case TDHelpPageType.Player:
				FullScreenResizePlayer();
				break;
			}
		}

		private int GetPlayerSymbol(int Index)
		{
			return MyPlayerFieldArray[Index].Symbol;
		}

		/// <summary>
		/// Converts the mouse X over the position bar to a media position. The usable strip is the
		/// field inset by 2 pixels on each side; the offset is clamped into it and scaled by
		/// MyPlayerDuration. While a download runs, the result is held a fixed margin behind the
		/// downloaded position; it is also kept a fixed margin before the end and finally clamped
		/// at 0. Example: strip width 200 starting at 12, mouse at 112, duration 1000000 gives 100
		/// * 1000000 / 200 = 500000 before the margins.
		/// </summary>
		private long GetPlayerPosition()
		{
			TDField Field = MyPlayerFieldArray[Index_Position];
			int StripPosX = Field.PosX + 2;
			int StripWidth = Field.Width - 4;
			long OffsetX = MyMouseLocation.X - StripPosX;
			if (OffsetX < 0)
			{
				OffsetX = 0L;
			}
			if (OffsetX >= StripWidth)
			{
				OffsetX = StripWidth - 1;
			}
			long Position = OffsetX * MyPlayerDuration / StripWidth;
			if (MyPlayerInternet != null && Position + 50000000 > MyPlayerDownloadPosition)
			{
				Position = MyPlayerDownloadPosition - 50000000;
			}
			if (Position + 320000 > MyPlayerDuration)
			{
				Position = MyPlayerDuration - 320000;
			}
			if (Position < 0)
			{
				Position = 0L;
			}
			return Position;
		}

		/// <summary>
		/// Ten random characters from MyPlayerInternetLetter plus ".dat"; the name is not checked
		/// against files already in the folder.
		/// </summary>
		private string GetPlayerFileName()
		{
			string FileName = string.Empty;
			for (int i = 0; i < 10; i++)
			{
				FileName = FileName + MyPlayerInternetLetter[MyPlayerInternetRandom.Next(0, MyPlayerInternetLetter.Length)];
			}
			return FileName + ".dat";
		}

		private string GetPlayerFolder()
		{
			string Folder = string.Empty;
			for (int i = 0; i < 10; i++)
			{
				Folder += MyPlayerInternetLetter[MyPlayerInternetRandom.Next(0, MyPlayerInternetLetter.Length)];
			}
			return Folder;
		}

		private void PlayerChangedSymbol(int Index, int Symbol)
		{
			MyPlayerFieldArray[Index].Symbol = Symbol;
		}

		private void PlayerVisibleField(int Index, bool Visible)
		{
			MyPlayerFieldArray[Index].Visible = Visible;
		}

		private void PlayerVisibleField(int Index, bool Visible, int PosX, int PosY)
		{
			MyPlayerFieldArray[Index].Visible = Visible;
			MyPlayerFieldArray[Index].PosX = PosX;
			MyPlayerFieldArray[Index].PosY = PosY;
		}

		/// <summary>
		/// Only this overload sets ID, width and height, which the position and volume fields need
		/// to be hit-tested and drawn at their size.
		/// </summary>
		private void PlayerVisibleField(int Index, bool Visible, int PosX, int PosY, int Width, int Height)
		{
			MyPlayerFieldArray[Index].Visible = Visible;
			MyPlayerFieldArray[Index].ID = Index;
			MyPlayerFieldArray[Index].PosX = PosX;
			MyPlayerFieldArray[Index].PosY = PosY;
			MyPlayerFieldArray[Index].Width = Width;
			MyPlayerFieldArray[Index].Height = Height;
		}

		/// <summary>
		/// Creates a hidden, button-sized field at the origin carrying its ID and symbol;
		/// PlayerMakeStrip later positions and shows it.
		/// </summary>
		private void PlayerMakeFieldButton(int Index, int Symbol)
		{
			MyPlayerFieldArray[Index] = new TDField(false, false, false, Index, 0, 0, MyButtonSize.Width, MyButtonSize.Height, Symbol);
		}

		/// <summary>
		/// Lays the player controls out left to right from MyPlayerButtonLocation: play and stop
		/// always, full screen if the item allows it, then after a double gap the sound button and
		/// a five-step volume bar if volume is enabled; the X after another double gap becomes
		/// MyPlayerStripEndX. Example with 31-wide buttons, spacing 5, start 5, volume items 10,
		/// volume padding 2 and border 1: play 5, stop 41, full screen 77, sound 123, volume 159
		/// wide 53, end 222. Needs MyPlayerItem to be set.
		/// </summary>
		private void PlayerMakeStrip()
		{
			int PosX = MyPlayerButtonLocation.X;
			int PosY = MyPlayerButtonLocation.Y;
			int PositionWidth = MyWidth;
			int ButtonStep = MyButtonSize.Width + MyPlayerButtonDistanceX;
			PlayerVisibleField(Index_Play, Visible: true, PosX, PosY);
			PosX += ButtonStep;
			PlayerVisibleField(Index_Stop, Visible: true, PosX, PosY);
			PosX += ButtonStep;
			if (MyPlayerItem.UseFullscreen)
			{
				PlayerVisibleField(Index_FullScreen, Visible: true, PosX, PosY);
				PosX += ButtonStep;
			}
			else
			{
				PlayerVisibleField(Index_FullScreen, Visible: false);
			}
			if (MyPlayerItem.UseVolume)
			{
				PosX += MyPlayerButtonDistanceX * 2;
				PlayerVisibleField(Index_Sound, Visible: true, PosX, PosY);
				PosX += ButtonStep;
				int VolumeWidth = MyPlayerVolumeItemWidth * 5 + MyPlayerVolumePadding.Horizontal - MyBorderSize;
				PlayerVisibleField(Index_Volume, Visible: true, PosX, PosY, VolumeWidth, MyButtonSize.Height);
				PosX += VolumeWidth;
			}
			else
			{
				PlayerVisibleField(Index_Sound, Visible: false);
				PlayerVisibleField(Index_Volume, Visible: false);
			}
			PosX += MyPlayerButtonDistanceX * 2;
			MyPlayerStripEndX = PosX;
			// A control narrower than MyPlayerPositionMin still gets a position bar that wide.
			if (PositionWidth < MyPlayerPositionMin)
			{
				PositionWidth = MyPlayerPositionMin;
			}
			if (MyPlayerItem.UsePosition)
			{
				// The position bar spans the full control width and sits MyPlayerPositionY above
				// the bottom edge.
				PlayerVisibleField(Index_Position, Visible: true, 0, MyHeight - MyPlayerPositionY, PositionWidth, MyPlayerPositionHeight);
			}
			else
			{
				PlayerVisibleField(Index_Position, Visible: false);
			}
		}

		/// <summary>
		/// Starts the hovered player item. Any previous player ends first, the item's error flag is
		/// cleared and the play and sound buttons take their playing symbols. A download with a
		/// cached file plays from that file; otherwise the internet thread starts and the playback
		/// thread is started later by PlayerInternetMessageTrigger or PlayerInternetMessageEnded.
		/// Other media start the thread for their type, and PlayerStart fills the fields that the
		/// *MessageRun handlers read to open the source.
		/// </summary>
		private void PlayerBegin()
		{
			PlayerEnd();
			MyPlayerPageItem = MyHoverPageItem;
			MyPlayerItem = ((TDHelpPlayer)MyHoverPageItem.Item).Item;
			MyPlayerItem.Error = false;
			PlayerChangedSymbol(Index_Sound, Symbol_SoundLess);
			PlayerChangedSymbol(Index_Play, Symbol_Pause);
			if (MyPlayerItem.UseDownload && MyPlayerItem.FilePath == null)
			{
				if (MyPlayerInternetDictionary.ContainsKey(MyPlayerItem.Url))
				{
					MyPlayerItem.FilePath = MyPlayerInternetDictionary[MyPlayerItem.Url];
				}
				else
				{
					StartPlayerInternet();
					// The cache folders must exist before PlayerSaveDownload writes a finished
					// download into them.
					PlayerCreateFolder();
					PlayerStart();
					return;
				}
			}
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				StartSoundThread();
				PlayerStart();
				break;
			case TDHelpPlayerType.SoundImage:
				StartSoundThread();
				PlayerStart();
				break;
			case TDHelpPlayerType.Video:
				StartVideoThread();
				PlayerStart();
				break;
			case TDHelpPlayerType.VideoAudio:
				StartVideoThread();
				PlayerStart();
				break;
			case TDHelpPlayerType.Gif:
				StartGifThread();
				PlayerStart();
				break;
			case TDHelpPlayerType.PictureAnimation:
				StartPictureAnimationThread();
				PlayerStart();
				break;
			}
		}

		/// <summary>
		/// Stops the current player: closes the download thread and the playback thread through
		/// their close-and-wait calls, saves a finished download to the cache, clears all player
		/// state and hides every control field from Index_Close up. Does nothing when no player is
		/// active.
		/// </summary>
		private void PlayerEnd()
		{
			if (MyPlayerItem != null)
			{
				CloseWaitPlayerInternet();
				switch (MyPlayerItem.PlayerMemory.Type)
				{
				case TDHelpPlayerType.Sound:
					CloseWaitSoundThread();
					break;
				case TDHelpPlayerType.SoundImage:
					CloseWaitSoundThread();
					break;
				case TDHelpPlayerType.Video:
					CloseWaitVideoThread();
					break;
				case TDHelpPlayerType.VideoAudio:
					CloseWaitVideoThread();
					break;
				case TDHelpPlayerType.Gif:
					CloseWaitGifThread();
					break;
				case TDHelpPlayerType.PictureAnimation:
					CloseWaitPictureAnimationThread();
					break;
				}
				// Must run while MyPlayerItem is still set, because saving records the cache path
				// on the item and in the URL dictionary.
				PlayerSaveDownload();
				MyPlayerPageItem = null;
				MyPlayerItem = null;
				MyPlayerMemory = null;
				MyPlayerImage = null;
				MyPlayerDownload = null;
				MyPlayerFilePath = null;
				MyPlayerStripEndX = 5;
				MyPlayerInternetWait = false;
				MyPlayerThreadRun = false;
				for (int i = Index_Close; i < MyPlayerFieldArray.Length; i++)
				{
					MyPlayerFieldArray[i].Visible = false;
				}
			}
		}

		/// <summary>
		/// Computes where the player sits and what it plays. The field is the hovered rectangle
		/// plus the item's zoomed inner left and top offsets, turned into page coordinates by
		/// adding the scroll position, so it scrolls with the page when drawn. The displayed
		/// rectangle is the media size fitted into the field and centered. Example: a 320 by 240
		/// field and a 640 by 360 source fit to 320 by 180, moved down (240 - 180) / 2 = 30.
		/// </summary>
		private void PlayerStart()
		{
			int FieldX = MyHoverRect.X + MyScroll.PosX + (int)(MyPlayerPageItem.ItemLeft * MyZoomFactor);
			int FieldY = MyHoverRect.Y + MyScroll.PosY + (int)(MyPlayerPageItem.ItemTop * MyZoomFactor);
			int FieldWidth = (int)(MyPlayerPageItem.Item.ItemWidth * MyZoomFactor);
			int FieldHeight = (int)(MyPlayerPageItem.Item.ItemHeight * MyZoomFactor);
			MyPlayerMode = TDDrawMode.Speed;
			MyPlayerFieldRect = new Rectangle(FieldX, FieldY, FieldWidth, FieldHeight);
			int SourceWidth = MyPlayerItem.PlayerMemory.Size.Width;
			int SourceHeight = MyPlayerItem.PlayerMemory.Size.Height;
			// Media without a size use the poster image's size, draw mode and picture, or the
			// field size when there is no poster.
			if (SourceWidth == 0 || SourceHeight == 0)
			{
				SourceWidth = FieldWidth;
				SourceHeight = FieldHeight;
				TDHelpImage HelpImage = ((TDHelpPlayer)MyPlayerPageItem.Item).Image;
				if (HelpImage != null)
				{
					SourceWidth = HelpImage.ImageMemory.ImageSize.Width;
					SourceHeight = HelpImage.ImageMemory.ImageSize.Height;
					MyPlayerMode = HelpImage.ImageMode;
					MyPlayerImage = HelpImage.Image;
				}
			}
			Size DisplaySize = GetImageSize(SourceWidth, SourceHeight, FieldWidth, FieldHeight);
			if (FieldWidth > DisplaySize.Width)
			{
				FieldX += (FieldWidth - DisplaySize.Width) / 2;
			}
			if (FieldHeight > DisplaySize.Height)
			{
				FieldY += (FieldHeight - DisplaySize.Height) / 2;
			}
			MyPlayerThreadRun = false;
			MyPlayerInternetWait = false;
			MyPlayerError = false;
			MyPlayerRect = new Rectangle(FieldX, FieldY, DisplaySize.Width, DisplaySize.Height);
			MyPlayerSourceRect = new RectangleF(0f, 0f, SourceWidth, SourceHeight);
			MyPlayerBackColor = MyPlayerItem.Color;
			MyPlayerRepeat = MyPlayerItem.UseRepeat;
			MyPlayerPosition = 0L;
			MyPlayerDuration = MyPlayerItem.PlayerMemory.Duration;
			MyPlayerDownloadPosition = 0L;
			// Streaming hands the URL to the thread in place of a file path.
			if (MyPlayerItem.UseStreaming)
			{
				MyPlayerFilePath = MyPlayerItem.Url;
				return;
			}
			// A download with a cached file plays from it; otherwise the URL is kept for
			// PlayerInternetMessageRun and the timer starts animating the wait spinner.
			if (MyPlayerItem.UseDownload)
			{
				if (MyPlayerItem.FilePath != null)
				{
					MyPlayerFilePath = MyPlayerItem.FilePath;
					return;
				}
				MyPlayerInternetUrl = MyPlayerItem.Url;
				MyPlayerInternetWait = true;
				MyPlayerInternetWaitIndex = 0;
				MyTimer.Enabled = true;
				return;
			}
			// Embedded media reuse the item's memory block, or wrap its byte array when no block
			// exists.
			if (MyPlayerItem.PlayerMemory.Memory == null)
			{
				MyPlayerMemory = TDFileMemory.FromByteArray(MyPlayerItem.PlayerMemory.ByteArray);
			}
			else
			{
				MyPlayerMemory = MyPlayerItem.PlayerMemory.Memory;
			}
		}

		/// <summary>
		/// The play button shows the action the next click performs, so playing switches it to
		/// Pause; the command then goes to the thread matching the media type.
		/// </summary>
		private void PlayerPlay()
		{
			MyPlayerState = TDPlayerState.Play;
			PlayerChangedSymbol(Index_Play, Symbol_Pause);
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendPlay();
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendPlay();
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendPlay();
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendPlay();
				break;
			case TDHelpPlayerType.Gif:
				MyGifThread.SendPlay();
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendPlay();
				break;
			}
		}

		private void PlayerPause()
		{
			MyPlayerState = TDPlayerState.Pause;
			PlayerChangedSymbol(Index_Play, Symbol_Play);
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendPause();
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendPause();
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendPause();
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendPause();
				break;
			case TDHelpPlayerType.Gif:
				MyGifThread.SendPause();
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendPause();
				break;
			}
		}

		/// <summary>
		/// Every media type ends the player entirely rather than rewinding it.
		/// </summary>
		private void PlayerStop()
		{
			MyPlayerState = TDPlayerState.Close;
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				PlayerEnd();
				break;
			case TDHelpPlayerType.SoundImage:
				PlayerEnd();
				break;
			case TDHelpPlayerType.Video:
				PlayerEnd();
				break;
			case TDHelpPlayerType.VideoAudio:
				PlayerEnd();
				break;
			case TDHelpPlayerType.Gif:
				PlayerEnd();
				break;
			case TDHelpPlayerType.PictureAnimation:
				PlayerEnd();
				break;
			}
		}

		/// <summary>
		/// Natural end of playback: the thread stays open while the shown position rewinds to 0 and
		/// the button returns to Play.
		/// </summary>
		private void PlayerEnded()
		{
			MyPlayerState = TDPlayerState.Close;
			MyPlayerPosition = 0L;
			PlayerChangedSymbol(Index_Play, Symbol_Play);
			DrawControl();
		}

		/// <summary>
		/// Flags the item so the page draws the stop symbol over it, leaves full screen, ends the
		/// player and re-evaluates hover because the player fields are gone.
		/// </summary>
		private void PlayerError()
		{
			MyPlayerItem.Error = true;
			FullScreenEnd();
			PlayerEnd();
			MyDevice.UpdateMouseMove();
			DrawControl();
		}

		/// <summary>
		/// Refreshes the player image after MyPlayerRect changes. Sound renders its poster at the
		/// new size on this thread; other types are asked to repaint into a new image of the new
		/// size, unless a paint request is already queued. Video types skip the request while
		/// playing.
		/// </summary>
		private void PlayerResize()
		{
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
			{
				TDHelpImage HelpImage = ((TDHelpPlayer)MyPlayerPageItem.Item).Image;
				if (HelpImage == null || (HelpImage.Image == null && HelpImage.ImageMemory.ImageByteArray == null))
				{
					break;
				}
				MyPlayerImage = PlayerCreateImage();
				TDDrawSurface Surface = new TDDrawSurface(MyPlayerImage);
				if (HelpImage.Image != null)
				{
					Surface.DrawImageQuality(TDDrawMode.QualityAlpha, HelpImage.Image);
				}
				else if (HelpImage.ImageMemory.ImageByteArray != null)
				{
					Surface.DrawImageQuality(TDDrawMode.QualityAlpha, TDDrawImage.FromStream(new MemoryStream(HelpImage.ImageMemory.ImageByteArray, writable: false)));
				}
				break;
			}
			case TDHelpPlayerType.SoundImage:
				if (!MySoundThread.HasSend(TDSoundThread.Message_Paint))
				{
					MySoundThread.SendPaint(PlayerCreateImage(), MyPlayerSourceRect);
				}
				break;
			case TDHelpPlayerType.Video:
				if (MyPlayerState != TDPlayerState.Play && !MyVideoThread.HasSend(TDVideoThread.Message_Paint))
				{
					MyVideoThread.SendPaint(PlayerCreateImage(), MyPlayerSourceRect);
				}
				break;
			case TDHelpPlayerType.VideoAudio:
				if (MyPlayerState != TDPlayerState.Play && !MyVideoThread.HasSend(TDVideoThread.Message_Paint))
				{
					MyVideoThread.SendPaint(PlayerCreateImage(), MyPlayerSourceRect);
				}
				break;
			case TDHelpPlayerType.Gif:
				if (!MyGifThread.HasSend(TDGifThread.Message_Paint))
				{
					MyGifThread.SendImage(PlayerCreateImage(), MyPlayerSourceRect);
					MyGifThread.SendPaint();
				}
				break;
			case TDHelpPlayerType.PictureAnimation:
				if (!MyPictureAnimationThread.HasSend(TDPictureAnimationThread.Message_Paint))
				{
					MyPictureAnimationThread.SendImage(PlayerCreateImage(), MyPlayerSourceRect);
					MyPictureAnimationThread.SendPaint();
				}
				break;
			}
		}

		/// <summary>
		/// Only a complete download is saved; it gets a random name in this instance's folder, and
		/// both the item and the URL dictionary point at it on success.
		/// </summary>
		private void PlayerSaveDownload()
		{
			if (MyPlayerDownload != null && MyPlayerDownload.Complete)
			{
				string SavePath = MyPlayerInternetFolder + "\\" + GetPlayerFileName();
				if (MyPlayerDownload.SaveToFile(SavePath))
				{
					MyPlayerItem.FilePath = SavePath;
					MyPlayerInternetDictionary[MyPlayerItem.Url] = SavePath;
				}
			}
		}

		/// <summary>
		/// Creates the shared folder if needed, then this instance's subfolder; if the shared
		/// folder cannot be created, the subfolder is not attempted.
		/// </summary>
		private void PlayerCreateFolder()
		{
			if (IODirectory.Exists(MyPlayerInternetMainFolder) || IODirectory.Create(MyPlayerInternetMainFolder))
			{
				if (!IODirectory.Exists(MyPlayerInternetFolder))
				{
					IODirectory.Create(MyPlayerInternetFolder);
				}
			}
		}

		/// <summary>
		/// Forgets every cached URL, removes this instance's folder and, only if that succeeded,
		/// the shared folder.
		/// </summary>
		private void PlayerRemoveFolder()
		{
			MyPlayerInternetDictionary.Clear();
			if (IODirectory.Exists(MyPlayerInternetFolder) && IODirectory.Remove(MyPlayerInternetFolder, Write: false))
			{
				IODirectory.Remove(MyPlayerInternetMainFolder, Write: true);
			}
		}

		/// <summary>
		/// Maps the mouse X over the volume bar to a level from 1 to 5 and sets the volume to level
		/// / 5; clicking also unmutes by switching the sound symbol. Example: items 10 wide
		/// starting at 161, mouse at 185 gives 24 / 10 + 1 = 3, volume 0.6. Gif players are sent
		/// nothing.
		/// </summary>
		private void PlayerVolume()
		{
			TDField Field = MyPlayerFieldArray[Index_Volume];
			int ItemsLeft = Field.PosX + MyPlayerVolumePadding.Left;
			int Level = (MyMouseLocation.X - ItemsLeft) / MyPlayerVolumeItemWidth + 1;
			if (Level < 1)
			{
				Level = 1;
			}
			else if (Level > 5)
			{
				Level = 5;
			}
			MyPlayerVolume = Level / 5.0;
			PlayerChangedSymbol(Index_Sound, Symbol_SoundLess);
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.Gif:
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendVolume(MyPlayerVolume);
				break;
			}
		}

		/// <summary>
		/// Unmutes by resending MyPlayerVolume; the sound button shows Symbol_Sound only while
		/// muted, which MouseUp uses to choose between this and PlayerSoundless.
		/// </summary>
		private void PlayerSound()
		{
			PlayerChangedSymbol(Index_Sound, Symbol_SoundLess);
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendVolume(MyPlayerVolume);
				break;
			case TDHelpPlayerType.Gif:
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendVolume(MyPlayerVolume);
				break;
			}
		}

		/// <summary>
		/// Mutes by sending 0 while keeping MyPlayerVolume, so PlayerSound can restore the previous
		/// level.
		/// </summary>
		private void PlayerSoundless()
		{
			PlayerChangedSymbol(Index_Sound, Symbol_Sound);
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendVolume(0.0);
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendVolume(0.0);
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendVolume(0.0);
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendVolume(0.0);
				break;
			case TDHelpPlayerType.Gif:
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendVolume(0.0);
				break;
			}
		}

		/// <summary>
		/// Seeks without changing the play state; used while dragging across the position bar.
		/// </summary>
		private void PlayerPosition()
		{
			long Position = GetPlayerPosition();
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.Gif:
				MyGifThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendPosition(Position);
				break;
			}
		}

		/// <summary>
		/// Used on press over the position bar: the thread pauses and seeks, but MyPlayerState is
		/// left at Play, so MouseUp still resumes through PlayerPositionPlay.
		/// </summary>
		private void PlayerPositionPause()
		{
			long Position = GetPlayerPosition();
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendPause();
				MySoundThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendPause();
				MySoundThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendPause();
				MyVideoThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendPause();
				MyVideoThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.Gif:
				MyGifThread.SendPause();
				MyGifThread.SendPosition(Position);
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendPause();
				MyPictureAnimationThread.SendPosition(Position);
				break;
			}
		}

		private void PlayerPositionPlay()
		{
			long Position = GetPlayerPosition();
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MySoundThread.SendPosition(Position);
				MySoundThread.SendPlay();
				break;
			case TDHelpPlayerType.SoundImage:
				MySoundThread.SendPosition(Position);
				MySoundThread.SendPlay();
				break;
			case TDHelpPlayerType.Video:
				MyVideoThread.SendPosition(Position);
				MyVideoThread.SendPlay();
				break;
			case TDHelpPlayerType.VideoAudio:
				MyVideoThread.SendPosition(Position);
				MyVideoThread.SendPlay();
				break;
			case TDHelpPlayerType.Gif:
				MyGifThread.SendPosition(Position);
				MyGifThread.SendPlay();
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPictureAnimationThread.SendPosition(Position);
				MyPictureAnimationThread.SendPlay();
				break;
			}
		}

		private TDDrawImage PlayerCreateImage()
		{
			return new TDDrawImage(MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerBackColor);
		}

		/// <summary>
		/// Takes a frame from a thread and returns a buffer for the thread's next frame: the
		/// previous frame when it still matches MyPlayerRect, otherwise a new image at the current
		/// size, so a resize takes effect from the next frame on. Also clears the error flag.
		/// </summary>
		private TDDrawImage PlayerUpdateImage(TDDrawImage Image)
		{
			TDDrawImage OldImage = MyPlayerImage;
			MyPlayerImage = Image;
			MyPlayerError = false;
			if (OldImage == null || OldImage.Size != MyPlayerRect.Size)
			{
				return new TDDrawImage(MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerBackColor);
			}
			return OldImage;
		}

		private void StartVideoThread()
		{
			MyVideoThread = new TDVideoThread();
			MyVideoThread.ResultEvent += VideoThread_ResultEvent;
			MyVideoThread.MessageEvent += VideoThread_MessageEvent;
			MyVideoThread.Run();
		}

		/// <summary>
		/// The thread reference is cleared later, by VideoResultClose, when the close result
		/// arrives.
		/// </summary>
		private void CloseWaitVideoThread()
		{
			if (MyVideoThread != null)
			{
				MyVideoThread.SendCloseWait(MyDevice);
			}
		}

		/// <summary>
		/// Handles the thread's Run message: sets repeat, then opens the source with the precedence
		/// download, file path or URL, memory.
		/// </summary>
		private void VideoMessageRun()
		{
			MyVideoThread.SendRepeat(MyPlayerRepeat);
			if (MyPlayerDownload == null)
			{
				if (MyPlayerFilePath == null)
				{
					MyVideoThread.SendOpenPointer(MyPlayerMemory.Memory);
				}
				else
				{
					MyVideoThread.SendOpenFile(MyPlayerFilePath);
				}
			}
			else
			{
				MyVideoThread.SendOpenMemory(MyPlayerDownload);
			}
		}

		/// <summary>
		/// On arrival Extra holds the frame position and Value the frame; on return Value carries
		/// the buffer for the next frame, Extra the source rectangle, and Send is set false.
		/// </summary>
		private void VideoMessageImage(TDPlayerThreadMessage Message)
		{
			long NewPosition = (long)Message.Extra;
			Message.Value = PlayerUpdateImage((TDDrawImage)Message.Value);
			Message.Extra = MyPlayerSourceRect;
			Message.Send = false;
			MyPlayerPosition = NewPosition;
			DrawControl();
		}

		private void VideoMessageEnded()
		{
			PlayerEnded();
		}

		/// <summary>
		/// Image errors only flag the frame and keep the player running; every other error ends the
		/// player.
		/// </summary>
		private void VideoMessageError(int Error)
		{
			if (Error == TDVideoThread.ThreadMessage_ErrorImage)
			{
				MyPlayerError = true;
				DrawControl();
			}
			else
			{
				PlayerError();
			}
		}

		private void VideoResultClose()
		{
			MyVideoThread.ResultEvent -= VideoThread_ResultEvent;
			MyVideoThread.MessageEvent -= VideoThread_MessageEvent;
			MyVideoThread = null;
		}

		/// <summary>
		/// Any state other than the two video kinds ends the player. On success the thread gets a
		/// first buffer, the volume and play, and the strip is laid out now that the player is
		/// running.
		/// </summary>
		private void VideoResultOpen(int State)
		{
			MyPlayerInternetWait = false;
			switch (State)
			{
			default:
				PlayerError();
				break;
			case TDVideoThread.Open_Video:
			case TDVideoThread.Open_VideoAudio:
				MyVideoThread.SendImage(PlayerCreateImage(), MyPlayerSourceRect);
				MyVideoThread.SendVolume(MyPlayerVolume);
				MyVideoThread.SendPlay();
				MyPlayerState = TDPlayerState.Play;
				PlayerMakeStrip();
				DrawControl();
				break;
			}
		}

		/// <summary>
		/// If the message is a repeat and the thread has moved on since it was answered, it is sent
		/// again with the thread's current position; the control shows the reported position either
		/// way.
		/// </summary>
		private void VideoResultPosition(TDPlayerThreadMessage Message)
		{
			long NewPosition = (long)Message.Value;
			if (Message.Repeat && MyVideoThread.Position != NewPosition)
			{
				Message.Send = true;
				Message.Value = MyVideoThread.Position;
			}
			Message.Repeat = false;
			MyPlayerPosition = NewPosition;
			DrawControl();
		}

		/// <summary>
		/// A repeat paint message is sent back carrying the next buffer; otherwise the buffer
		/// returns through SendImage.
		/// </summary>
		private void VideoResultPaint(TDPlayerThreadMessage Message)
		{
			if (Message.Repeat)
			{
				Message.Send = true;
				Message.Value = PlayerUpdateImage((TDDrawImage)Message.Value);
				Message.Extra = MyPlayerSourceRect;
			}
			else
			{
				MyVideoThread.SendImage(PlayerUpdateImage((TDDrawImage)Message.Value), MyPlayerSourceRect);
			}
			DrawControl();
		}

		private void StartSoundThread()
		{
			MySoundThread = new TDSoundThread();
			MySoundThread.ResultEvent += SoundThread_ResultEvent;
			MySoundThread.MessageEvent += SoundThread_MessageEvent;
			MySoundThread.Run();
		}

		private void CloseWaitSoundThread()
		{
			if (MySoundThread != null)
			{
				MySoundThread.SendCloseWait(MyDevice);
			}
		}

		private void SoundMessageRun()
		{
			MySoundThread.SendRepeat(MyPlayerRepeat);
			// Sound with an image also asks the thread for its info.
			if (MyPlayerItem.PlayerMemory.Type == TDHelpPlayerType.SoundImage)
			{
				MySoundThread.SendInfo(true);
			}
			if (MyPlayerDownload == null)
			{
				if (MyPlayerFilePath == null)
				{
					MySoundThread.SendOpenPointer(MyPlayerMemory.Memory);
				}
				else
				{
					MySoundThread.SendOpenFile(MyPlayerFilePath);
				}
			}
			else
			{
				MySoundThread.SendOpenMemory(MyPlayerDownload);
			}
		}

		private void SoundMessageEnded()
		{
			PlayerEnded();
		}

		private void SoundMessageTrigger(long Position)
		{
			MyPlayerPosition = Position;
			DrawControl();
		}

		private void SoundMessageErrorAudio()
		{
			PlayerError();
		}

		private void SoundResultClose()
		{
			MySoundThread.ResultEvent -= SoundThread_ResultEvent;
			MySoundThread.MessageEvent -= SoundThread_MessageEvent;
			MySoundThread = null;
		}

		/// <summary>
		/// Open_Error ends the player; the two image kinds first receive a paint buffer; every
		/// other state goes on to start playback with a trigger interval of 90.
		/// </summary>
		private void SoundResultOpen(int State)
		{
			MyPlayerInternetWait = false;
			switch (State)
			{
			case TDSoundThread.Open_Error:
				PlayerError();
				return;
			case TDSoundThread.Open_Image:
			case TDSoundThread.Open_ImageText:
				MySoundThread.SendPaint(PlayerCreateImage(), MyPlayerSourceRect);
				break;
			}
			MySoundThread.SendVolume(MyPlayerVolume);
			MySoundThread.SendTriggerRun(90L);
			MySoundThread.SendPlay();
			MyPlayerState = TDPlayerState.Play;
			PlayerMakeStrip();
			DrawControl();
		}

		private void SoundResultPosition(TDPlayerThreadMessage Message)
		{
			long NewPosition = (long)Message.Value;
			if (Message.Repeat && MySoundThread.Position != NewPosition)
			{
				Message.Send = true;
				Message.Value = MySoundThread.Position;
			}
			Message.Repeat = false;
			MyPlayerPosition = NewPosition;
			DrawControl();
		}

		private void SoundResultPaint(TDPlayerThreadMessage Message)
		{
			if (Message.Repeat)
			{
				Message.Send = true;
				Message.Value = PlayerUpdateImage((TDDrawImage)Message.Value);
				Message.Extra = MyPlayerSourceRect;
			}
			else
			{
				MySoundThread.SendImage(PlayerUpdateImage((TDDrawImage)Message.Value), MyPlayerSourceRect);
			}
			DrawControl();
		}

		private void StartGifThread()
		{
			MyGifThread = new TDGifThread();
			MyGifThread.ResultEvent += GifThread_ResultEvent;
			MyGifThread.MessageEvent += GifThread_MessageEvent;
			MyGifThread.Run();
		}

		private void CloseWaitGifThread()
		{
			if (MyGifThread != null)
			{
				MyGifThread.SendCloseWait(MyDevice);
			}
		}

		private void GifMessageRun()
		{
			MyGifThread.SendRepeat(MyPlayerRepeat);
			if (MyPlayerDownload == null)
			{
				if (MyPlayerFilePath == null)
				{
					MyGifThread.SendOpenPointer(MyPlayerMemory.Memory);
				}
				else
				{
					MyGifThread.SendOpenFile(MyPlayerFilePath);
				}
			}
			else
			{
				MyGifThread.SendOpenMemory(MyPlayerDownload);
			}
		}

		/// <summary>
		/// Same exchange as the video frame handler, except that Send is left as the thread set it.
		/// </summary>
		private void GifMessageImage(TDPlayerThreadMessage Message)
		{
			long NewPosition = (long)Message.Extra;
			Message.Value = PlayerUpdateImage((TDDrawImage)Message.Value);
			Message.Extra = MyPlayerSourceRect;
			MyPlayerPosition = NewPosition;
			DrawControl();
		}

		private void GifMessageEnded()
		{
			PlayerEnded();
		}

		private void GifMessageTrigger(long Position)
		{
			MyPlayerPosition = Position;
			DrawControl();
		}

		private void GifMessageErrorRelease()
		{
			PlayerError();
		}

		private void GifResultClose()
		{
			MyGifThread.ResultEvent -= GifThread_ResultEvent;
			MyGifThread.MessageEvent -= GifThread_MessageEvent;
			MyGifThread = null;
		}

		/// <summary>
		/// Open_Error and Open_Image end the player; every other state starts playback.
		/// </summary>
		private void GifResultOpen(int State)
		{
			switch (State)
			{
			default:
				MyGifThread.SendImage(PlayerCreateImage(), MyPlayerSourceRect);
				MyGifThread.SendTriggerRun(90L);
				MyGifThread.SendPlay();
				MyPlayerState = TDPlayerState.Play;
				PlayerMakeStrip();
				DrawControl();
				break;
			case TDGifThread.Open_Error:
			case TDGifThread.Open_Image:
				PlayerError();
				break;
			}
		}

		private void GifResultPosition(TDPlayerThreadMessage Message)
		{
			long NewPosition = (long)Message.Value;
			if (Message.Repeat && MyGifThread.Position != NewPosition)
			{
				Message.Send = true;
				Message.Value = MyGifThread.Position;
			}
			Message.Repeat = false;
			MyPlayerPosition = NewPosition;
			DrawControl();
		}

		/// <summary>
		/// The message is sent again exactly when it is a repeat.
		/// </summary>
		private void GifResultPaint(TDPlayerThreadMessage Message)
		{
			Message.Send = Message.Repeat;
		}

		private void StartPictureAnimationThread()
		{
			MyPictureAnimationThread = new TDPictureAnimationThread();
			MyPictureAnimationThread.ResultEvent += PictureAnimationThread_ResultEvent;
			MyPictureAnimationThread.MessageEvent += PictureAnimationThread_MessageEvent;
			MyPictureAnimationThread.Run();
		}

		private void CloseWaitPictureAnimationThread()
		{
			if (MyPictureAnimationThread != null)
			{
				MyPictureAnimationThread.SendCloseWait(MyDevice);
			}
		}

		private void PictureAnimationMessageRun()
		{
			if (MyPlayerDownload == null)
			{
				if (MyPlayerFilePath == null)
				{
					MyPictureAnimationThread.SendOpenPointer(MyPlayerMemory.Memory);
				}
				else
				{
					MyPictureAnimationThread.SendOpenFile(MyPlayerFilePath);
				}
			}
			else
			{
				MyPictureAnimationThread.SendOpenMemory(MyPlayerDownload);
			}
		}

		private void PictureAnimationMessageImage(TDPlayerThreadMessage Message)
		{
			long NewPosition = (long)Message.Extra;
			Message.Value = PlayerUpdateImage((TDDrawImage)Message.Value);
			Message.Extra = MyPlayerSourceRect;
			Message.Send = false;
			MyPlayerPosition = NewPosition;
			DrawControl();
		}

		private void PictureAnimationMessageEnded()
		{
			PlayerEnded();
		}

		private void PictureAnimationMessageTrigger(long Position)
		{
			MyPlayerPosition = Position;
			DrawControl();
		}

		private void PictureAnimationMessageErrorRelease(int Error)
		{
			PlayerError();
		}

		private void PictureAnimationResultClose()
		{
			MyPictureAnimationThread.ResultEvent -= PictureAnimationThread_ResultEvent;
			MyPictureAnimationThread.MessageEvent -= PictureAnimationThread_MessageEvent;
			MyPictureAnimationThread = null;
		}

		/// <summary>
		/// Anything but Open_Error starts playback: repeat, rewind to 0, back color and a first
		/// buffer are sent before play.
		/// </summary>
		private void PictureAnimationResultOpen(int State)
		{
			if (State == TDPictureAnimationThread.Open_Error)
			{
				PlayerError();
				return;
			}
			MyPictureAnimationThread.SendRepeat(MyPlayerRepeat);
			MyPictureAnimationThread.SendPosition(0L);
			MyPictureAnimationThread.SendBackColor(MyPlayerBackColor);
			MyPictureAnimationThread.SendImage(PlayerCreateImage(), MyPlayerSourceRect);
			MyPictureAnimationThread.SendTriggerRun(90L);
			MyPictureAnimationThread.SendPlay();
			MyPlayerState = TDPlayerState.Play;
			PlayerMakeStrip();
			DrawControl();
		}

		private void PictureAnimationResultPosition(TDPlayerThreadMessage Message)
		{
			long NewPosition = (long)Message.Value;
			if (Message.Repeat && MyPictureAnimationThread.Position != NewPosition)
			{
				Message.Send = true;
				Message.Value = MyPictureAnimationThread.Position;
			}
			Message.Repeat = false;
			MyPlayerPosition = NewPosition;
			DrawControl();
		}

		private void PictureAnimationResultPaint(TDPlayerThreadMessage Message)
		{
			Message.Send = Message.Repeat;
		}

		/// <summary>
		/// Queues one page image. Local images go to the field decode thread, which the caller
		/// runs. Download images are reset to the spinner; with a cached file, from the item or the
		/// URL dictionary, they go to the download image thread to load from disk, otherwise they
		/// wait in MyDownloadImageList for an internet fetch.
		/// </summary>
		private void MakeImageDownload(TDHelpImage ImageItem)
		{
			if (ImageItem != null)
			{
				if (!ImageItem.UseDownload)
				{
					MyFieldImageThread.AddItem(UseUpdate: false, MyZoomFactor, ImageItem);
					return;
				}
				ImageItem.WaitIndex = 0;
				ImageItem.Image = null;
				if (ImageItem.ImageMemory.FilePath == null)
				{
					if (MyPlayerInternetDictionary.ContainsKey(ImageItem.ImageMemory.Url))
					{
						ImageItem.ImageMemory.FilePath = MyPlayerInternetDictionary[ImageItem.ImageMemory.Url];
					}
					else
					{
						MyDownloadImageList.Add(new TDHelpDownloadImage(ImageItem, MyZoomFactor));
						return;
					}
				}
				if (MyDownloadImageThread == null)
				{
					StartDownloadImageThread();
				}
				MyDownloadImageThread.AddItem(new TDHelpDownloadImage(ImageItem, MyZoomFactor));
				MyDownloadImageThread.RunNext();
			}
		}

		/// <summary>
		/// Called when a page opens: cancels earlier fetching, registers animated items with the
		/// timer, queues page background images and item images, then runs both decode threads. The
		/// timer is enabled when decoding, animation or fetching is pending, and the first fetch
		/// starts through NextImageDownload(null).
		/// </summary>
		private void StartImageDownload()
		{
			if (MyPage != null)
			{
				MyDownloadImageList.Clear();
				CloseImageInternet();
				CloseDownloadImageThread();
				long Now = IOTime.MilliTicks;
				foreach (TDHelpPageLine PageLine in MyPage.ItemList)
				{
					foreach (TDHelpPageItem PageItem in PageLine.ItemList)
					{
						if (PageItem.UseImageAnimate)
						{
							PageItem.ImageIndex = 0;
							// First frame change is due after the item's start delay, e.g. now
							// 1000 plus start time 500 gives 1500.
							PageItem.ImageTime = Now + PageItem.ImageStartTime;
							MyTimerList.Add(PageItem);
						}
						if (PageItem.ImageMemory != null)
						{
							MyPageImageThread.AddItem(UseUpdate: true, MyZoomFactor, PageItem.ImageMemory);
						}
						switch (PageItem.Item.Type)
						{
						case TDHelpPageType.Image:
							MakeImageDownload((TDHelpImage)PageItem.Item);
							break;
						case TDHelpPageType.Player:
							MakeImageDownload(((TDHelpPlayer)PageItem.Item).Image);
							break;
						}
					}
				}
				MyFieldImageThread.RunNext();
				MyPageImageThread.RunNext();
				if (MyFieldImageThread.RunItem != null || MyTimerList.Count > 0 || MyDownloadImageList.Count > 0)
				{
					MyTimer.Enabled = true;
				}
				if (MyDownloadImageList.Count > 0)
				{
					if (MyDownloadImageThread == null)
					{
						StartDownloadImageThread();
					}
					NextImageDownload(null);
				}
			}
		}

		/// <summary>
		/// Undoes per-page state: stops fetches, clears animations and resets error flags and
		/// cached file paths, so reopening the page looks the URLs up in the dictionary again.
		/// </summary>
		private void CloseImageDownload()
		{
			if (MyPage != null)
			{
				MyDownloadImageList.Clear();
				CloseImageInternet();
				CloseDownloadImageThread();
				if (MyTimerList.Count > 0)
				{
					MyTimerList.Clear();
				}
				foreach (TDHelpPageLine PageLine in MyPage.ItemList)
				{
					foreach (TDHelpPageItem PageItem in PageLine.ItemList)
					{
						if (PageItem.UseImageAnimate)
						{
							PageItem.ImageIndex = 0;
						}
						switch (PageItem.Item.Type)
						{
						case TDHelpPageType.Image:
						{
							TDHelpImage ImageItem = (TDHelpImage)PageItem.Item;
							ImageItem.ImageMemory.Error = false;
							ImageItem.ImageMemory.FilePath = null;
							break;
						}
						case TDHelpPageType.Player:
						{
							TDHelpPlayer HelpPlayer = (TDHelpPlayer)PageItem.Item;
							TDHelpImage HelpImage = HelpPlayer.Image;
							if (HelpImage != null)
							{
								HelpImage.ImageMemory.Error = false;
								HelpImage.ImageMemory.FilePath = null;
							}
							HelpPlayer.Item.Error = false;
							HelpPlayer.Item.FilePath = null;
							break;
						}
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes queued images until one needs fetching; images whose URL is already cached go
		/// straight to the download image thread. Then: with nothing left the internet thread is
		/// closed; without an internet thread the folders are created and one is started, and its
		/// Run message opens the URL; with a null message the open is sent directly; otherwise the
		/// open rides on the message being handled by setting Value, Extra and Send.
		/// </summary>
		private void NextImageDownload(TDPlayerThreadMessage Message)
		{
			if (MyDownloadImageList.Count == 0)
			{
				CloseImageInternet();
				return;
			}
			while (MyDownloadImageList.Count > 0)
			{
				MyDownloadImage = MyDownloadImageList[0];
				MyDownloadImageList.RemoveAt(0);
				if (!MyPlayerInternetDictionary.ContainsKey(MyDownloadImage.Url))
				{
					break;
				}
				MyDownloadImage.FilePath = MyPlayerInternetDictionary[MyDownloadImage.Url];
				MyDownloadImage.Item.ImageMemory.FilePath = MyDownloadImage.FilePath;
				if (MyDownloadImageThread == null)
				{
					StartDownloadImageThread();
				}
				MyDownloadImageThread.AddItem(MyDownloadImage);
				MyDownloadImageThread.RunNext();
				MyDownloadImage = null;
			}
			if (MyDownloadImage == null)
			{
				CloseImageInternet();
			}
			else if (MyImageInternet == null)
			{
				PlayerCreateFolder();
				StartImageInternet();
			}
			else if (Message == null)
			{
				MyImageInternet.SendOpenHttp(MyDownloadImage.Url);
			}
			else
			{
				Message.Value = MyDownloadImage.Url;
				Message.Extra = null;
				Message.Send = true;
			}
		}

		/// <summary>
		/// Finishes the current fetch: an error makes the item show the stop symbol; success picks
		/// a cache path, records it in the dictionary and queues the image for the download image
		/// thread. The next queued image is then started.
		/// </summary>
		private void EndedImageDownload(bool Error, TDPlayerThreadMessage Message)
		{
			if (Error)
			{
				MyDownloadImage.Item.ImageMemory.Error = true;
			}
			else
			{
				MyDownloadImage.SavePath = MyPlayerInternetFolder + "\\" + GetPlayerFileName();
				MyPlayerInternetDictionary[MyDownloadImage.Url] = MyDownloadImage.SavePath;
				if (MyDownloadImageThread == null)
				{
					StartDownloadImageThread();
				}
				MyDownloadImageThread.AddItem(MyDownloadImage);
				MyDownloadImageThread.RunNext();
			}
			MyDownloadImage = null;
			NextImageDownload(Message);
			DrawControl();
		}

		private void StartDownloadImageThread()
		{
			MyDownloadImageThread = new TDHelpDownloadImageThread();
			MyDownloadImageThread.ResultEvent += DownloadImageThread_ResultEvent;
		}

		private void CloseDownloadImageThread()
		{
			if (MyDownloadImageThread != null)
			{
				MyDownloadImageThread.Clear();
				MyDownloadImageThread.Close();
				MyDownloadImageThread.ResultEvent -= DownloadImageThread_ResultEvent;
				MyDownloadImageThread = null;
			}
		}

		private void StartImageInternet()
		{
			MyImageInternet = new TDInternetThread();
			MyImageInternet.ResultEvent += ImageInternet_ResultEvent;
			MyImageInternet.MessageEvent += ImageInternet_MessageEvent;
			MyImageInternet.Run();
		}

		private void CloseImageInternet()
		{
			if (MyImageInternet != null)
			{
				MyImageInternet.SendClose();
				MyImageInternet.ResultEvent -= ImageInternet_ResultEvent;
				MyImageInternet.MessageEvent -= ImageInternet_MessageEvent;
				MyImageInternet = null;
			}
		}

		/// <summary>
		/// Also drops the image being fetched, which ends its spinner in Timer_Tick.
		/// </summary>
		private void ImageInternetResultClose()
		{
			MyImageInternet.ResultEvent -= ImageInternet_ResultEvent;
			MyImageInternet.MessageEvent -= ImageInternet_MessageEvent;
			MyImageInternet = null;
			MyDownloadImage = null;
		}

		/// <summary>
		/// On success the download buffer is kept on the current image until the fetch ends; any
		/// other state ends the fetch as an error.
		/// </summary>
		private void ImageInternetResultOpenHttp(int State, TDPlayerThreadMessage Message)
		{
			switch (State)
			{
			default:
				EndedImageDownload(Error: true, Message);
				break;
			case TDInternetThread.Open_OK:
				MyDownloadImage.Memory = (TDDownloadMemory)Message.Extra;
				break;
			}
		}

		private void ImageInternetMessageRun()
		{
			MyImageInternet.SendAgent("TDHelpReader");
			MyImageInternet.SendReadSize(65535);
			MyImageInternet.SendOpenHttp(MyDownloadImage.Url);
		}

		private void ImageInternetMessageEnded()
		{
			EndedImageDownload(Error: false, null);
		}

		private void ImageInternetMessageErrorRelease()
		{
			EndedImageDownload(Error: true, null);
		}

		private void StartPlayerInternet()
		{
			MyPlayerInternet = new TDInternetThread();
			MyPlayerInternet.ResultEvent += PlayerInternet_ResultEvent;
			MyPlayerInternet.MessageEvent += PlayerInternet_MessageEvent;
			MyPlayerInternet.Run();
		}

		private void CloseWaitPlayerInternet()
		{
			if (MyPlayerInternet != null)
			{
				MyPlayerInternet.SendCloseWait(MyDevice);
			}
		}

		private void ErrorPlayerInternet()
		{
			if (MyPlayerInternetWait)
			{
				MyPlayerItem.Error = true;
			}
		}

		private void PlayerInternetResultClose()
		{
			MyPlayerInternet.ResultEvent -= PlayerInternet_ResultEvent;
			MyPlayerInternet.MessageEvent -= PlayerInternet_MessageEvent;
			MyPlayerInternet = null;
		}

		/// <summary>
		/// On success records the download buffer and start time; sound and video types request a
		/// trigger every 500 so PlayerInternetMessageTrigger can start playback before the download
		/// completes, while gif and picture animation wait for the end.
		/// </summary>
		private void PlayerInternetResultOpenHttp(int State, TDPlayerThreadMessage Message)
		{
			switch (State)
			{
			default:
				PlayerError();
				break;
			case TDInternetThread.Open_OK:
				MyPlayerDownload = (TDDownloadMemory)Message.Extra;
				MyPlayerInternetTime = IOTime.MilliTicks;
				switch (MyPlayerItem.PlayerMemory.Type)
				{
				case TDHelpPlayerType.Sound:
					MyPlayerInternet.SendTriggerRun(500L);
					break;
				case TDHelpPlayerType.SoundImage:
					MyPlayerInternet.SendTriggerRun(500L);
					break;
				case TDHelpPlayerType.Video:
					MyPlayerInternet.SendTriggerRun(500L);
					break;
				case TDHelpPlayerType.VideoAudio:
					MyPlayerInternet.SendTriggerRun(500L);
					break;
				}
				break;
			}
		}

		private void PlayerInternetMessageRun()
		{
			MyPlayerInternet.SendAgent("TDHelpReader");
			MyPlayerInternet.SendReadSize(65535);
			MyPlayerInternet.SendOpenHttp(MyPlayerInternetUrl);
		}

		/// <summary>
		/// Download complete: the download marker moves to the full length. Sound and video start
		/// their thread now unless a trigger already did; gif and picture animation always start
		/// here and leave the wait state.
		/// </summary>
		private void PlayerInternetMessageEnded()
		{
			CloseWaitPlayerInternet();
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				MyPlayerDownloadPosition = MyPlayerDuration;
				if (!MyPlayerThreadRun)
				{
					MyPlayerThreadRun = true;
					StartSoundThread();
				}
				else
				{
					DrawControl();
				}
				break;
			case TDHelpPlayerType.SoundImage:
				MyPlayerDownloadPosition = MyPlayerDuration;
				if (!MyPlayerThreadRun)
				{
					MyPlayerThreadRun = true;
					StartSoundThread();
				}
				else
				{
					DrawControl();
				}
				break;
			case TDHelpPlayerType.Video:
				MyPlayerDownloadPosition = MyPlayerDuration;
				if (!MyPlayerThreadRun)
				{
					MyPlayerThreadRun = true;
					StartVideoThread();
				}
				else
				{
					DrawControl();
				}
				break;
			case TDHelpPlayerType.VideoAudio:
				MyPlayerDownloadPosition = MyPlayerDuration;
				if (!MyPlayerThreadRun)
				{
					MyPlayerThreadRun = true;
					StartVideoThread();
				}
				else
				{
					DrawControl();
				}
				break;
			case TDHelpPlayerType.Gif:
				MyPlayerDownloadPosition = MyPlayerDuration;
				MyPlayerInternetWait = false;
				StartGifThread();
				break;
			case TDHelpPlayerType.PictureAnimation:
				MyPlayerDownloadPosition = MyPlayerDuration;
				MyPlayerInternetWait = false;
				StartPictureAnimationThread();
				break;
			}
		}

		/// <summary>
		/// Decides when playback of a download may start. Once a type-specific amount has arrived,
		/// the remaining time is estimated from the time spent per downloaded unit so far, with
		/// that amount added to the remainder as a margin; playback starts when MyPlayerDuration /
		/// 10000 exceeds the estimate. Example for video: size 10000000, position 2000000 after
		/// 4000 ticks gives (8000000 + 2000000) * 4000 / 2000000 = 20000. After start each trigger
		/// moves the download marker proportionally.
		/// </summary>
		private void PlayerInternetMessageTrigger(long Position)
		{
			switch (MyPlayerItem.PlayerMemory.Type)
			{
			case TDHelpPlayerType.Sound:
				if (Position >= 500000)
				{
					if (!MyPlayerThreadRun)
					{
						long Remaining = MyPlayerDownload.Size - Position;
						Remaining = (Remaining + 500000) * (IOTime.MilliTicks - MyPlayerInternetTime) / Position;
						if (MyPlayerDuration / 10000 > Remaining)
						{
							MyPlayerThreadRun = true;
							StartSoundThread();
						}
					}
					else
					{
						MyPlayerDownloadPosition = MyPlayerDuration * Position / MyPlayerDownload.Size;
						DrawControl();
					}
				}
				break;
			case TDHelpPlayerType.SoundImage:
				if (Position >= 1000000)
				{
					if (!MyPlayerThreadRun)
					{
						long Remaining = MyPlayerDownload.Size - Position;
						Remaining = (Remaining + 1000000) * (IOTime.MilliTicks - MyPlayerInternetTime) / Position;
						if (MyPlayerDuration / 10000 > Remaining)
						{
							MyPlayerThreadRun = true;
							StartSoundThread();
						}
					}
					else
					{
						MyPlayerDownloadPosition = MyPlayerDuration * Position / MyPlayerDownload.Size;
						DrawControl();
					}
				}
				break;
			case TDHelpPlayerType.Video:
				if (Position >= 2000000)
				{
					if (!MyPlayerThreadRun)
					{
						long Remaining = MyPlayerDownload.Size - Position;
						Remaining = (Remaining + 2000000) * (IOTime.MilliTicks - MyPlayerInternetTime) / Position;
						if (MyPlayerDuration / 10000 > Remaining)
						{
							MyPlayerThreadRun = true;
							StartVideoThread();
						}
					}
					else
					{
						MyPlayerDownloadPosition = MyPlayerDuration * Position / MyPlayerDownload.Size;
						DrawControl();
					}
				}
				break;
			case TDHelpPlayerType.VideoAudio:
				if (Position >= 2000000)
				{
					if (!MyPlayerThreadRun)
					{
						long Remaining = MyPlayerDownload.Size - Position;
						Remaining = (Remaining + 2000000) * (IOTime.MilliTicks - MyPlayerInternetTime) / Position;
						if (MyPlayerDuration / 10000 > Remaining)
						{
							MyPlayerThreadRun = true;
							StartVideoThread();
						}
					}
					else
					{
						MyPlayerDownloadPosition = MyPlayerDuration * Position / MyPlayerDownload.Size;
						DrawControl();
					}
				}
				break;
			}
		}

		private void PlayerInternetMessageErrorRelease()
		{
			PlayerError();
		}

		/// <summary>
		/// Hit-tests the page in two passes: lines from the top padding minus scroll down to the
		/// one under the mouse, then items across it. A hit needs the mouse inside the item's own
		/// rectangle from GetItemRectangle, not only its slot, and the search stops once it passes
		/// the visible area. Sets MyHoverRect on a hit.
		/// </summary>
		private TDHelpPageItem GetHoverItem()
		{
			if (MyPage == null)
			{
				return null;
			}
			int MouseY = MyMouseLocation.Y;
			int LineY = MyPagePadding.Top - MyScroll.PosY;
			int MaxY = MyHeight;
			List<TDHelpPageLine> LineList = MyPage.ItemList;
			TDHelpPageLine HoverLine = null;
			for (int i = 0; i < LineList.Count; i++)
			{
				TDHelpPageLine PageLine = LineList[i];
				int LineHeight = (int)(PageLine.Height * MyZoomFactor);
				if (MouseY >= LineY && MouseY < LineY + LineHeight)
				{
					HoverLine = PageLine;
					break;
				}
				LineY += LineHeight;
				if (LineY >= MaxY)
				{
					return null;
				}
			}
			if (HoverLine == null)
			{
				return null;
			}
			int MouseX = MyMouseLocation.X;
			int ItemX = MyPagePadding.Left - MyScroll.PosX;
			int MaxX = MyWidth;
			List<TDHelpPageItem> PageItemList = HoverLine.ItemList;
			for (int j = 0; j < PageItemList.Count; j++)
			{
				TDHelpPageItem PageItem = PageItemList[j];
				int ItemWidth = (int)(PageItem.Width * MyZoomFactor);
				if (MouseX >= ItemX && MouseX < ItemX + ItemWidth)
				{
					Rectangle ItemRect = PageItem.GetItemRectangle(MyZoomFactor, ItemX, LineY, HoverLine.Height);
					if (MouseX >= ItemRect.X && MouseX < ItemRect.Right && MouseY >= ItemRect.Y && MouseY < ItemRect.Bottom)
					{
						MyHoverRect = ItemRect;
						return PageItem;
					}
					return null;
				}
				ItemX += ItemWidth;
				if (ItemX >= MaxX)
				{
					return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Player controls take priority while a player runs. Empty, image and text items count
		/// only when they have an action; a player item is Index_Field when it is the one running,
		/// so clicks go to its controls, and Index_Various otherwise, so a click starts it.
		/// </summary>
		private int GetHoverIndex(TDHelpPageItem Item)
		{
			if (MyPlayerItem != null)
			{
				int FieldIndex = GetHoverPlayerField();
				if (FieldIndex != Index_Field)
				{
					return FieldIndex;
				}
			}
			if (Item == null)
			{
				return Index_Nothing;
			}
			switch (Item.Item.Type)
			{
			case TDHelpPageType.Empty:
				if (Item.UseAction)
				{
					return Index_Various;
				}
				break;
			case TDHelpPageType.Image:
				if (Item.UseAction)
				{
					return Index_Various;
				}
				break;
			case TDHelpPageType.Player:
				if (MyPlayerPageItem == Item)
				{
					return Index_Field;
				}
				return Index_Various;
			case TDHelpPageType.Text:
				if (Item.UseAction)
				{
					return Index_Various;
				}
				break;
			}
			return Index_Nothing;
		}

		/// <summary>
		/// Scans visible fields from Index_Play up, so the close button at Index_Close is not
		/// tested here; returns Index_Field when no field contains the mouse.
		/// </summary>
		private int GetHoverPlayerField()
		{
			int MouseX = MyMouseLocation.X;
			int MouseY = MyMouseLocation.Y;
			for (int i = Index_Play; i < MyPlayerFieldArray.Length; i++)
			{
				TDField Field = MyPlayerFieldArray[i];
				if (Field.Visible && MouseX >= Field.PosX && MouseX < Field.Right && MouseY >= Field.PosY && MouseY < Field.Bottom)
				{
					return Field.ID;
				}
			}
			return Index_Field;
		}

		/// <summary>
		/// Recomputes hover; when nothing changed, an activation only resets tip and cursor.
		/// Otherwise the new target gets its cursor and tip and the page repaints to move hover
		/// effects.
		/// </summary>
		private void MouseMove(bool Activated)
		{
			TDHelpPageItem HoverItem = GetHoverItem();
			int HoverIndex = GetHoverIndex(HoverItem);
			if (MyHoverPageItem == HoverItem && MyHoverPageIndex == HoverIndex)
			{
				if (Activated)
				{
					TDTipWindow.HideTip();
					MyDevice.Cursor = Cursors.Default;
				}
				return;
			}
			MyHoverPageItem = HoverItem;
			MyHoverPageIndex = HoverIndex;
			if (HoverItem != null)
			{
				MyHoverVarious = HoverItem.Various;
			}
			switch (HoverIndex)
			{
			case Index_Nothing:
				ShowCursor(Cursors.Default);
				break;
			case Index_Various:
				ShowCursor(Cursors.Hand);
				if (MyHoverVarious != null && MyHoverVarious.UseTipText)
				{
					ShowTip(MyHoverVarious.TipText, 1000);
				}
				break;
			case Index_Field:
				ShowCursor(Cursors.Default);
				break;
			case Index_Play:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Play, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipPlay]);
				break;
			case Index_Stop:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Stop, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipStop]);
				break;
			case Index_FullScreen:
				ShowCursorTipPlayerField(Cursors.Hand, Index_FullScreen, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipFullscreen]);
				break;
			case Index_Sound:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Sound, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipSound]);
				break;
			case Index_Position:
				ShowCursor(Cursors.VSplit);
				break;
			case Index_Volume:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Volume, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipVolume]);
				break;
			}
			UpdatePaint();
		}

		private void MouseLeave()
		{
			if (MyHoverPageItem != null || MyPlayerItem != null)
			{
				TDTipWindow.HideTip();
				MyHoverPageItem = null;
				MyHoverVarious = null;
				MyHoverPageIndex = Index_Nothing;
				UpdatePaint();
			}
		}

		/// <summary>
		/// Dragging across the position bar seeks continuously.
		/// </summary>
		private void MouseMoveDown()
		{
			if (MyHoverPageIndex == Index_Position)
			{
				PlayerPosition();
				UpdatePaint();
			}
		}

		/// <summary>
		/// A press on the position bar seeks, pausing first unless already paused; the volume bar
		/// acts only on release.
		/// </summary>
		private void MouseDown()
		{
			TDTipWindow.HideTip();
			switch (MyHoverPageIndex)
			{
			case Index_Nothing:
				return;
			case Index_Position:
				if (MyPlayerState == TDPlayerState.Pause)
				{
					PlayerPosition();
				}
				else
				{
					PlayerPositionPause();
				}
				break;
			case Index_Volume:
				return;
			}
			UpdatePaint();
		}

		/// <summary>
		/// Runs the hovered item's actions in order. A link has "..." replaced by the document's
		/// folder, is offered to LinkEvent (false stops here) and is opened by the shell; the hover
		/// fields are saved before and restored after, in case those calls changed them. Then a
		/// player starts, or full screen opens, or a field is shown, or the tip is shown with no
		/// time limit.
		/// </summary>
		private void MouseUpVarious()
		{
			if (MyHoverVarious != null)
			{
				TDHelpPageItem SavedPageItem = MyHoverPageItem;
				TDHelpPageVarious SavedVarious = MyHoverVarious;
				if (MyHoverVarious.UseLinkPath)
				{
					string Link = MyHoverVarious.LinkPath;
					string FileFolder = IOFile.GetDirectoryName(MyFilePath);
					Link = Link.Replace("...", FileFolder);
					if (LinkEvent != null && !LinkEvent(Link))
					{
						return;
					}
					try
					{
						// Failures to open the link are ignored, so the remaining actions still
						// run.
						System.Diagnostics.Process.Start(Link);
					}
					catch (Exception)
					{
					}
					MyHoverPageItem = SavedPageItem;
					MyHoverVarious = SavedVarious;
				}
				if (MyHoverPageItem.Item.Type == TDHelpPageType.Player)
				{
					PlayerBegin();
					return;
				}
				if (MyHoverPageItem.Item.UseFullscreen)
				{
					FullScreenBegin(MyHoverPageItem);
					return;
				}
				if (MyHoverVarious.ShowField && ShowFieldEvent != null)
				{
					ShowFieldEvent(MyHoverVarious.ShowFieldHorizontal, MyHoverVarious.ShowFieldVertical, MyHoverVarious.FieldID);
				}
				else if (MyHoverVarious.UseTipText)
				{
					ShowTip(MyHoverVarious.TipText, 0);
				}
			}
			else
			{
				if (MyHoverPageItem.Item.Type == TDHelpPageType.Player)
				{
					PlayerBegin();
					return;
				}
				if (MyHoverPageItem.Item.UseFullscreen)
				{
					FullScreenBegin(MyHoverPageItem);
				}
			}
		}

		private void MouseUp()
		{
			switch (MyHoverPageIndex)
			{
			case Index_Nothing:
				return;
			case Index_Various:
				MouseUpVarious();
				break;
			case Index_Field:
				return;
			case Index_Play:
				if (GetPlayerSymbol(Index_Play) == Symbol_Play)
				{
					PlayerPlay();
				}
				else
				{
					PlayerPause();
				}
				break;
			case Index_Stop:
				PlayerStop();
				break;
			case Index_FullScreen:
				MyPlayerFieldArray[Index_FullScreen].Symbol = Symbol_PageScreen;
				FullScreenBegin(MyPlayerPageItem);
				break;
			case Index_Position:
				if (MyPlayerState == TDPlayerState.Play)
				{
					PlayerPositionPlay();
				}
				break;
			case Index_Sound:
				if (GetPlayerSymbol(Index_Sound) == Symbol_Sound)
				{
					PlayerSound();
				}
				else
				{
					PlayerSoundless();
				}
				break;
			case Index_Volume:
				PlayerVolume();
				break;
			}
			UpdatePaint();
		}

		/// <summary>
		/// Maps the mouse to a row after rejecting points above the list or outside its horizontal
		/// span, which is at least MyLanguageListWidth wide. Row = (y - top padding + scroll) / row
		/// height; e.g. top 80, row height 25, scroll 0 and y 140 give row 2.
		/// </summary>
		private TDDrawControlLanguageItem GetHoverLanguage()
		{
			if (MyLanguageList.Count == 0)
			{
				return null;
			}
			int MouseY = MyMouseLocation.Y;
			if (MouseY < MyLanguageListPadding.Top)
			{
				return null;
			}
			int MouseX = MyMouseLocation.X;
			int ScrollX = MyScroll.PosX;
			if (MouseX < MyLanguageListPadding.Left - ScrollX)
			{
				return null;
			}
			int ListWidth = MyWidth - MyLanguageListPadding.Horizontal;
			if (ListWidth < MyLanguageListWidth)
			{
				ListWidth = MyLanguageListWidth;
			}
			if (MouseX > ListWidth - ScrollX)
			{
				return null;
			}
			int ScrollY = MyScroll.PosY;
			int Row = (MouseY - MyLanguageListPadding.Top + ScrollY) / MyLanguageRowHeight;
			if (Row >= MyLanguageList.Count)
			{
				return null;
			}
			return MyLanguageList[Row];
		}

		private void MouseMoveLanguage(bool Activated)
		{
			TDDrawControlLanguageItem HoverItem = GetHoverLanguage();
			if (MyLanguageHoverItem == HoverItem)
			{
				if (Activated)
				{
					TDTipWindow.HideTip();
					MyDevice.Cursor = Cursors.Default;
				}
			}
			else
			{
				MyLanguageHoverItem = HoverItem;
				if (HoverItem == null)
				{
					ShowCursor(Cursors.Default);
				}
				else
				{
					ShowCursor(Cursors.Hand);
				}
				UpdatePaint();
			}
		}

		private void MouseLeaveLanguage()
		{
			if (MyLanguageHoverItem != null)
			{
				TDTipWindow.HideTip();
				MyLanguageHoverItem = null;
				UpdatePaint();
			}
		}

		/// <summary>
		/// Selection follows the press immediately; the language is applied on release.
		/// </summary>
		private void MouseDownLanguage()
		{
			TDTipWindow.HideTip();
			if (MyLanguageHoverItem != null && MyLanguageSelectItem != MyLanguageHoverItem)
			{
				MyLanguageSelectItem = MyLanguageHoverItem;
				UpdatePaint();
			}
		}

		/// <summary>
		/// On release over a language other than the current one, the document stores its current
		/// language with MakeLanguage, switches to the pressed item with UpdateLanguage, listeners
		/// are told, and the control leaves language mode and reopens the page to reload its
		/// content.
		/// </summary>
		private void MouseUpLanguage()
		{
			if (MyLanguageHoverItem != null && !(MyMainItem.LanguageLetter == MyLanguageHoverItem.Letter))
			{
				if (MyMainItem.LanguageLetter != null)
				{
					MyMainItem.MakeLanguage(MyMainItem.LanguageLetter);
				}
				MyMainItem.UpdateLanguage(MyLanguageSelectItem.Letter);
				if (LanguageChooseEvent != null)
				{
					LanguageChooseEvent(MyLanguageSelectItem);
				}
				MyLanguageHoverItem = null;
				MyUseLanguage = false;
				if (MyPage == null)
				{
					UpdateList();
				}
				else
				{
					OpenPage(MyPage);
					UpdatePaint();
				}
			}
		}

		/// <summary>
		/// In image full screen everything except the close button is Index_Zoom, so any click
		/// there toggles zoom; a player uses the same control fields as on the page.
		/// </summary>
		private int GetHoverFullScreenIndex()
		{
			switch (MyFullScreenPageItem.Type)
			{
			case TDHelpPageType.Image:
			{
				int MouseX = MyMouseLocation.X;
				int MouseY = MyMouseLocation.Y;
				TDField Field = MyPlayerFieldArray[Index_Close];
				if (Field.Visible && MouseX >= Field.PosX && MouseX < Field.Right && MouseY >= Field.PosY && MouseY < Field.Bottom)
				{
					return Field.ID;
				}
				return Index_Zoom;
			}
			case TDHelpPageType.Player:
				return GetHoverPlayerField();
			default:
				return Index_Nothing;
			}
		}

		private void MouseMoveFullScreen(bool Activated)
		{
			int HoverIndex = GetHoverFullScreenIndex();
			if (MyFullScreenIndex == HoverIndex)
			{
				if (Activated)
				{
					TDTipWindow.HideTip();
					MyDevice.Cursor = Cursors.Default;
				}
				return;
			}
			MyFullScreenIndex = HoverIndex;
			switch (HoverIndex)
			{
			case Index_Nothing:
				ShowCursor(Cursors.Default);
				break;
			case Index_Close:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Close, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipClose]);
				break;
			case Index_Field:
				ShowCursor(Cursors.Default);
				break;
			case Index_Play:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Play, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipPlay]);
				break;
			case Index_Stop:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Stop, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipStop]);
				break;
			case Index_FullScreen:
				ShowCursorTipPlayerField(Cursors.Hand, Index_FullScreen, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipBack]);
				break;
			case Index_Sound:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Sound, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipSound]);
				break;
			case Index_Position:
				ShowCursor(Cursors.VSplit);
				break;
			case Index_Volume:
				ShowCursorTipPlayerField(Cursors.Hand, Index_Volume, MyLanguage[TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipVolume]);
				break;
			case Index_Zoom:
				ShowCursor(TDSymbolCursors.Zoom);
				break;
			}
			UpdatePaint();
		}

		private void MouseLeaveFullScreen()
		{
			MyFullScreenIndex = Index_Nothing;
			TDTipWindow.HideTip();
			UpdatePaint();
		}

		private void MouseMoveDownFullScreen()
		{
			if (MyFullScreenIndex == Index_Position)
			{
				PlayerPosition();
				UpdatePaint();
			}
		}

		private void MouseDownFullScreen()
		{
			TDTipWindow.HideTip();
			switch (MyFullScreenIndex)
			{
			case Index_Nothing:
			case Index_Field:
			case Index_Zoom:
			case Index_Volume:
				return;
			case Index_Position:
				if (MyPlayerState == TDPlayerState.Pause)
				{
					PlayerPosition();
				}
				else
				{
					PlayerPositionPause();
				}
				break;
			}
			UpdatePaint();
		}

		/// <summary>
		/// Zoomed sets scroll extents to the image plus padding; fitted removes scrolling; OnResize
		/// then lays the image out again.
		/// </summary>
		private void MouseUpFullScreenZoom()
		{
			MyFullScreenZoom = !MyFullScreenZoom;
			if (MyFullScreenZoom)
			{
				MyScroll.MaxX = MyFullScreenImage.Width + MyFullScreenPadding.Horizontal;
				MyScroll.MaxY = MyFullScreenImage.Height + MyFullScreenPadding.Vertical;
			}
			else
			{
				MyScroll.MaxX = 0;
				MyScroll.MaxY = 0;
			}
			OnResize();
		}

		private void MouseUpFullScreen()
		{
			switch (MyFullScreenIndex)
			{
			case Index_Nothing:
				return;
			case Index_Close:
				FullScreenEnd();
				break;
			case Index_Field:
				return;
			case Index_Play:
				if (GetPlayerSymbol(Index_Play) == Symbol_Play)
				{
					PlayerPlay();
				}
				else
				{
					PlayerPause();
				}
				break;
			case Index_Stop:
				// Full screen is left first so the page rectangles are restored before the player
				// ends.
				FullScreenEnd();
				PlayerStop();
				break;
			case Index_FullScreen:
				FullScreenEnd();
				break;
			case Index_Position:
				if (MyPlayerState == TDPlayerState.Play)
				{
					PlayerPositionPlay();
				}
				break;
			case Index_Sound:
				if (GetPlayerSymbol(Index_Sound) == Symbol_Sound)
				{
					PlayerSound();
				}
				else
				{
					PlayerSoundless();
				}
				break;
			case Index_Volume:
				PlayerVolume();
				break;
			case Index_Zoom:
				MouseUpFullScreenZoom();
				break;
			}
			UpdatePaint();
		}

		/// <summary>
		/// Draws an item image. Without a decoded image it shows the stop symbol on error or frame
		/// WaitIndex of the spinner strip. A decoded image whose size differs from the slot is
		/// stretched with the fast scaler and overlaid with the spinner; an image of matching size
		/// is drawn directly. Shadows are skipped when the item has a background and move by twice
		/// the hover offset while hovered.
		/// </summary>
		private void DrawPageItemImage(TDHelpPageItem PageItem, TDHelpImage Item, int PosX, int PosY, int Width, int Height)
		{
			TDDrawImage ItemImage = Item.Image;
			if (ItemImage == null)
			{
				if (Item.ImageMemory.Error)
				{
					PosX += (Width - MyPlayerErrorImage.Width) / 2;
					PosY += (Height - MyPlayerErrorImage.Height) / 2;
					DrawImageShadowAlphaColorAlpha(MyPlayerErrorImage, PosX + MyPlayerErrorImageShadow.X, PosY + MyPlayerErrorImageShadow.Y, 1082163328u);
					DrawImageAlpha(MyPlayerErrorImage, PosX, PosY);
				}
				else
				{
					PosX += (Width - MyWaitImageSize.Width) / 2;
					PosY += (Height - MyWaitImageSize.Height) / 2;
					DrawImageShadowAlphaColorAlpha(PosX + MyWaitImageShadow.X, PosY + MyWaitImageShadow.Y, MyWaitImageSize.Width, MyWaitImageSize.Height, MyWaitImage, Item.WaitIndex * MyWaitImageSize.Width, 0, 1082163328u);
					DrawImageAlpha(PosX, PosY, MyWaitImageSize.Width, MyWaitImageSize.Height, MyWaitImage, Item.WaitIndex * MyWaitImageSize.Width, 0);
				}
				return;
			}
			int ShadowX = (int)(PageItem.ShadowLocation.X * MyZoomFactor);
			int ShadowY = (int)(PageItem.ShadowLocation.Y * MyZoomFactor);
			bool ShowShadow = PageItem.UseShadow && !PageItem.UseBackground;
			if (ShowShadow && MyHoverPageItem == PageItem && MyPlayerPageItem != PageItem && !MyMouseDown && PageItem.Various != null && PageItem.Various.UseHover)
			{
				int HoverOffsetX = (int)(PageItem.Various.HoverX * MyZoomFactor);
				int HoverOffsetY = (int)(PageItem.Various.HoverY * MyZoomFactor);
				ShadowX += HoverOffsetX * 2;
				ShadowY += HoverOffsetY * 2;
			}
			if (ItemImage.Width != Width || ItemImage.Height != Height)
			{
				switch (Item.ImageMode)
				{
				case TDDrawMode.Speed:
					if (ShowShadow)
					{
						FillRectangle(PosX + ShadowX, PosY + ShadowY, Width, Height, PageItem.ShadowColor);
					}
					DrawImageFast(ItemImage, PosX, PosY, Width, Height);
					break;
				case TDDrawMode.Quality:
					if (ShowShadow)
					{
						DrawImageFastShadowTransparent(ItemImage, PosX + ShadowX, PosY + ShadowY, Width, Height, PageItem.ShadowColor);
					}
					DrawImageFastTransparent(ItemImage, PosX, PosY, Width, Height);
					break;
				case TDDrawMode.QualityAlpha:
					if (ShowShadow)
					{
						DrawImageFastShadowAlpha(ItemImage, PosX + ShadowX, PosY + ShadowY, Width, Height, PageItem.ShadowColor);
					}
					DrawImageFastAlpha(ItemImage, PosX, PosY, Width, Height);
					break;
				}
				PosX += (Width - MyWaitImageSize.Width) / 2;
				PosY += (Height - MyWaitImageSize.Height) / 2;
				DrawImageShadowAlphaColorAlpha(PosX + MyWaitImageShadow.X, PosY + MyWaitImageShadow.Y, MyWaitImageSize.Width, MyWaitImageSize.Height, MyWaitImage, Item.WaitIndex * MyWaitImageSize.Width, 0, 1082163328u);
				DrawImageAlpha(PosX, PosY, MyWaitImageSize.Width, MyWaitImageSize.Height, MyWaitImage, Item.WaitIndex * MyWaitImageSize.Width, 0);
				return;
			}
			switch (Item.ImageMode)
			{
			case TDDrawMode.Speed:
				if (ShowShadow)
				{
					FillRectangle(PosX + ShadowX, PosY + ShadowY, ItemImage.Width, ItemImage.Height, PageItem.ShadowColor);
				}
				DrawImage(ItemImage, PosX, PosY);
				break;
			case TDDrawMode.Quality:
				if (ShowShadow)
				{
					DrawImageShadowTransparent(ItemImage, PosX + ShadowX, PosY + ShadowY, PageItem.ShadowColor);
				}
				DrawImageTransparent(ItemImage, PosX, PosY);
				break;
			case TDDrawMode.QualityAlpha:
				if (ShowShadow)
				{
					DrawImageShadowAlpha(ItemImage, PosX + ShadowX, PosY + ShadowY, PageItem.ShadowColor);
				}
				DrawImageAlpha(ItemImage, PosX, PosY);
				break;
			}
		}

		/// <summary>
		/// The running player draws its live image; other players show their poster, or a filled
		/// box in the player color, plus the stop symbol when the last attempt failed.
		/// </summary>
		private void DrawPageItemPlayer(TDHelpPageItem PageItem, TDHelpPlayer Item, int PosX, int PosY, int Width, int Height)
		{
			TDHelpPlayerItem PlayerItem = Item.Item;
			if (MyPlayerItem == PlayerItem)
			{
				DrawPlayerImage(PageItem.UseShadow && !PageItem.UseBackground, (int)(PageItem.ShadowLocation.X * MyZoomFactor), (int)(PageItem.ShadowLocation.Y * MyZoomFactor));
			}
			else
			{
				if (Item.Image != null)
				{
					DrawPageItemImage(PageItem, Item.Image, PosX, PosY, Width, Height);
				}
				else
				{
					if (PageItem.UseShadow && !PageItem.UseBackground)
					{
						int ShadowX = (int)(PageItem.ShadowLocation.X * MyZoomFactor);
						int ShadowY = (int)(PageItem.ShadowLocation.Y * MyZoomFactor);
						if (MyHoverPageItem == PageItem && MyPlayerPageItem != PageItem && !MyMouseDown && PageItem.Various != null && PageItem.Various.UseHover)
						{
							int HoverOffsetX = (int)(PageItem.Various.HoverX * MyZoomFactor);
							int HoverOffsetY = (int)(PageItem.Various.HoverY * MyZoomFactor);
							ShadowX += HoverOffsetX * 2;
							ShadowY += HoverOffsetY * 2;
						}
						FillRectangle(PosX + ShadowX, PosY + ShadowY, Width, Height, PageItem.ShadowColor);
					}
					FillRectangle(PosX, PosY, Width, Height, PlayerItem.Color);
				}
				if (PlayerItem.Error)
				{
					PosX += (Width - MyPlayerErrorImage.Width) / 2;
					PosY += (Height - MyPlayerErrorImage.Height) / 2;
					DrawImageShadowAlphaColorAlpha(MyPlayerErrorImage, PosX + MyPlayerErrorImageShadow.X, PosY + MyPlayerErrorImageShadow.Y, 1082163328u);
					DrawImageAlpha(MyPlayerErrorImage, PosX, PosY);
				}
			}
		}

		/// <summary>
		/// Text is drawn at the inner offset and clipped to the item box, with an optional shadow
		/// shifted by the hover offset.
		/// </summary>
		private void DrawPageItemText(TDHelpPageItem PageItem, int Left, int Top, int PosX, int PosY, int Width, int Height)
		{
			TDHelpText HelpText = (TDHelpText)PageItem.Item;
			if (PageItem.UseShadow && !PageItem.UseBackground)
			{
				int ShadowX = (int)(PageItem.ShadowLocation.X * MyZoomFactor);
				int ShadowY = (int)(PageItem.ShadowLocation.Y * MyZoomFactor);
				if (MyHoverPageItem == PageItem && MyPlayerPageItem != PageItem && !MyMouseDown && PageItem.Various != null && PageItem.Various.UseHover)
				{
					int HoverOffsetX = (int)(PageItem.Various.HoverX * MyZoomFactor);
					int HoverOffsetY = (int)(PageItem.Various.HoverY * MyZoomFactor);
					ShadowX += HoverOffsetX * 2;
					ShadowY += HoverOffsetY * 2;
				}
				DrawImageLetterShadow(HelpText.DrawImageLetter, PosX + Left + ShadowX, PosY + Top + ShadowY, PosX, PosY, Width, Height, PageItem.ShadowColor);
			}
			DrawImageLetter(HelpText.DrawImageLetter, PosX + Left, PosY + Top, PosX, PosY, Width, Height);
		}

		/// <summary>
		/// Draws the item's frame-strip image: frame ImageIndex is cut from x = ImageIndex *
		/// DisplayItemWidth and placed at the zoomed image offset, clipped to the box. Shadow
		/// colors at or above 4278190080 take the opaque drawing calls, lower ones the
		/// alpha-blending calls.
		/// </summary>
		private void DrawPageImage(TDHelpPageItem Item, int PosX, int PosY, int Width, int Height)
		{
			TDDrawImage PageImage = Item.ImageMemory.DisplayImage;
			if (PageImage != null)
			{
				int ShadowX = (int)(Item.ImageShadowLocation.X * MyZoomFactor);
				int ShadowY = (int)(Item.ImageShadowLocation.Y * MyZoomFactor);
				int ImageX = (int)(Item.ImagePosX * MyZoomFactor);
				int ImageY = (int)(Item.ImagePosY * MyZoomFactor);
				int FrameWidth = Item.ImageMemory.DisplayItemWidth;
				PosX += ImageX;
				PosY += ImageY;
				// Width is clipped to one frame when the box has room, else to what is left after
				// the offset: box 100, offset 10, frame 60 gives 60; box 50 gives 40.
				if (Width > ImageX + FrameWidth)
				{
					Width = FrameWidth;
				}
				else
				{
					Width -= ImageX;
				}
				if (Height > ImageY + PageImage.Height)
				{
					Height = PageImage.Height;
				}
				else
				{
					Height -= ImageY;
				}
				switch (Item.ImageMemory.DisplayImageMode)
				{
				case TDDrawMode.Speed:
					if (Item.UseImageShadow)
					{
						if (Item.ImageShadowColor >= 4278190080u)
						{
							FillRectangle(PosX + ShadowX, PosY + ShadowY, Width, Height, Item.ImageShadowColor);
						}
						else
						{
							FillRectangleAlpha(PosX + ShadowX, PosY + ShadowY, Width, Height, Item.ImageShadowColor);
						}
					}
					DrawImage(PosX, PosY, Width, Height, PageImage, Item.ImageIndex * FrameWidth, 0);
					break;
				case TDDrawMode.Quality:
					if (Item.UseImageShadow)
					{
						if (Item.ImageShadowColor >= 4278190080u)
						{
							DrawImageShadowTransparent(PosX + ShadowX, PosY + ShadowY, Width, Height, PageImage, Item.ImageIndex * FrameWidth, 0, Item.ImageShadowColor);
						}
						else
						{
							DrawImageShadowTransparentColorAlpha(PosX + ShadowX, PosY + ShadowY, Width, Height, PageImage, Item.ImageIndex * FrameWidth, 0, Item.ImageShadowColor);
						}
					}
					DrawImageTransparent(PosX, PosY, Width, Height, PageImage, Item.ImageIndex * FrameWidth, 0);
					break;
				case TDDrawMode.QualityAlpha:
					if (Item.UseImageShadow)
					{
						if (Item.ImageShadowColor >= 4278190080u)
						{
							DrawImageShadowAlpha(PosX + ShadowX, PosY + ShadowY, Width, Height, PageImage, Item.ImageIndex * FrameWidth, 0, Item.ImageShadowColor);
						}
						else
						{
							DrawImageShadowAlphaColorAlpha(PosX + ShadowX, PosY + ShadowY, Width, Height, PageImage, Item.ImageIndex * FrameWidth, 0, Item.ImageShadowColor);
						}
					}
					DrawImageAlpha(PosX, PosY, Width, Height, PageImage, Item.ImageIndex * FrameWidth, 0);
					break;
				}
			}
		}

		/// <summary>
		/// Lays out one item in its slot: the box is the content size plus inner margins, placed by
		/// alignment inside the slot minus border padding. Hover lifts the box by the hover offset
		/// and pushes its shadow by twice that. Paint order is shadow, background, border,
		/// background image, content, foreground image, then the action marker at the top-left
		/// corner.
		/// </summary>
		private void DrawPageItem(TDHelpPageItem Item, int PosX, int PosY, int Width, int Height)
		{
			int PaddingLeft = (int)(Item.BorderPadding.Left * MyZoomFactor);
			int PaddingRight = (int)(Item.BorderPadding.Right * MyZoomFactor);
			int PaddingTop = (int)(Item.BorderPadding.Top * MyZoomFactor);
			int PaddingBottom = (int)(Item.BorderPadding.Bottom * MyZoomFactor);
			int InnerLeft = (int)(Item.ItemLeft * MyZoomFactor);
			int InnerRight = (int)(Item.ItemRight * MyZoomFactor);
			int InnerTop = (int)(Item.ItemTop * MyZoomFactor);
			int InnerBottom = (int)(Item.ItemBottom * MyZoomFactor);
			int BoxX = PosX + PaddingLeft;
			int BoxY = PosY + PaddingTop;
			int ContentWidth = (int)(Item.Item.ItemWidth * MyZoomFactor);
			int ContentHeight = (int)(Item.Item.ItemHeight * MyZoomFactor);
			if (ContentWidth < 1)
			{
				ContentWidth = 1;
			}
			if (ContentHeight < 1)
			{
				ContentHeight = 1;
			}
			int BoxWidth = ContentWidth + InnerLeft + InnerRight;
			int BoxHeight = ContentHeight + InnerTop + InnerBottom;
			switch (Item.AlignmentHorizontal)
			{
			case TDHelpPageItem.AlignmentHorizontal_Center:
				// Example: slot 200 wide, paddings 10 and 10, box 100 gives BoxX = PosX + 10 +
				// (200 - 20 - 100) / 2 = PosX + 50.
				BoxX = PosX + PaddingLeft + (Width - PaddingLeft - PaddingRight - BoxWidth) / 2;
				break;
			case TDHelpPageItem.AlignmentHorizontal_Right:
				BoxX = PosX + Width - PaddingRight - BoxWidth;
				break;
			}
			switch (Item.AlignmentVertical)
			{
			case TDHelpPageItem.AlignmentVertical_Center:
				BoxY = PosY + PaddingTop + (Height - PaddingTop - PaddingBottom - BoxHeight) / 2;
				break;
			case TDHelpPageItem.AlignmentVertical_Bottom:
				BoxY = PosY + Height - PaddingBottom - BoxHeight;
				break;
			}
			int ShadowX = (int)(Item.ShadowLocation.X * MyZoomFactor);
			int ShadowY = (int)(Item.ShadowLocation.Y * MyZoomFactor);
			int RoundWidth = (int)(Item.RoundSize.Width * MyZoomFactor);
			int RoundHeight = (int)(Item.RoundSize.Height * MyZoomFactor);
			if (RoundWidth < 1)
			{
				RoundWidth = 1;
			}
			if (RoundHeight < 1)
			{
				RoundHeight = 1;
			}
			if (MyHoverPageItem == Item && MyPlayerPageItem != Item && !MyMouseDown && Item.Various != null && Item.Various.UseHover)
			{
				int HoverOffsetX = (int)(Item.Various.HoverX * MyZoomFactor);
				int HoverOffsetY = (int)(Item.Various.HoverY * MyZoomFactor);
				ShadowX += HoverOffsetX * 2;
				ShadowY += HoverOffsetY * 2;
				BoxX -= HoverOffsetX;
				BoxY -= HoverOffsetY;
			}
			if (Item.UseShadow)
			{
				if (Item.UseBackground)
				{
					if (Item.UseRound)
					{
						FillRectangleRound(BoxX + ShadowX, BoxY + ShadowY, BoxWidth, BoxHeight, RoundWidth, RoundHeight, Item.ShadowColor);
					}
					else
					{
						FillRectangle(BoxX + ShadowX, BoxY + ShadowY, BoxWidth, BoxHeight, Item.ShadowColor);
					}
				}
				else if (Item.UseBorder)
				{
					if (Item.UseRound)
					{
						if (MyBorderSize == 1)
						{
							DrawRectangleRound(BoxX + ShadowX, BoxY + ShadowY, BoxWidth, BoxHeight, RoundWidth, RoundHeight, Item.ShadowColor);
						}
						else
						{
							DrawRectangleRoundSize(BoxX + ShadowX, BoxY + ShadowY, BoxWidth, BoxHeight, RoundWidth, RoundHeight, MyBorderSize, Item.ShadowColor);
						}
					}
					else if (MyBorderSize == 1)
					{
						DrawRectangle(BoxX + ShadowX, BoxY + ShadowY, BoxWidth, BoxHeight, Item.ShadowColor);
					}
					else
					{
						DrawBorderLine(BoxX + ShadowX, BoxY + ShadowY, BoxWidth, BoxHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, Item.ShadowColor);
					}
				}
			}
			if (Item.UseRound)
			{
				if (Item.UseBackground)
				{
					FillRectangleRound(BoxX, BoxY, BoxWidth, BoxHeight, RoundWidth, RoundHeight, Item.BackColor);
				}
				if (Item.UseBorder)
				{
					if (MyBorderSize == 1)
					{
						DrawRectangleRound(BoxX, BoxY, BoxWidth, BoxHeight, RoundWidth, RoundHeight, Item.BorderColor);
					}
					else
					{
						DrawRectangleRoundSize(BoxX, BoxY, BoxWidth, BoxHeight, RoundWidth, RoundHeight, MyBorderSize, Item.BorderColor);
					}
				}
			}
			else
			{
				if (Item.UseBackground)
				{
					FillRectangle(BoxX, BoxY, BoxWidth, BoxHeight, Item.BackColor);
				}
				if (Item.UseBorder)
				{
					if (MyBorderSize == 1)
					{
						DrawRectangle(BoxX, BoxY, BoxWidth, BoxHeight, Item.BorderColor);
					}
					else
					{
						DrawBorderLine(BoxX, BoxY, BoxWidth, BoxHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, Item.BorderColor);
					}
				}
			}
			if (Item.UseImage && !Item.UseImageForeground)
			{
				DrawPageImage(Item, BoxX, BoxY, BoxWidth, BoxHeight);
			}
			switch (Item.Item.Type)
			{
			case TDHelpPageType.Image:
				DrawPageItemImage(Item, (TDHelpImage)Item.Item, BoxX + InnerLeft, BoxY + InnerTop, ContentWidth, ContentHeight);
				break;
			case TDHelpPageType.Player:
				DrawPageItemPlayer(Item, (TDHelpPlayer)Item.Item, BoxX + InnerLeft, BoxY + InnerTop, ContentWidth, ContentHeight);
				break;
			case TDHelpPageType.Text:
				DrawPageItemText(Item, InnerLeft, InnerTop, BoxX, BoxY, BoxWidth, BoxHeight);
				break;
			}
			if (Item.UseImage && Item.UseImageForeground)
			{
				DrawPageImage(Item, BoxX, BoxY, BoxWidth, BoxHeight);
			}
			if (Item.UseAction)
			{
				DrawImageAlpha(BoxX - MyActionSymbolLocation.X, BoxY - MyActionSymbolLocation.Y, MyImageItemSize.Width, MyImageItemSize.Height, MyImageStrip, MyImageItemSize.Width * Symbol_Action, 0);
			}
		}

		/// <summary>
		/// Items entirely left of the view are skipped, and drawing stops once an item starts past
		/// the right edge.
		/// </summary>
		private void DrawPageLine(TDHelpPageLine Item, int PosX, int PosY, int Width, int Height)
		{
			List<TDHelpPageItem> PageItemList = Item.ItemList;
			for (int i = 0; i < PageItemList.Count; i++)
			{
				TDHelpPageItem PageItem = PageItemList[i];
				int ItemWidth = (int)(PageItem.Width * MyZoomFactor);
				if (PosX + ItemWidth > 0)
				{
					DrawPageItem(PageItem, PosX, PosY, ItemWidth, Height);
				}
				PosX += ItemWidth;
				if (PosX >= Width)
				{
					break;
				}
			}
		}

		private void DrawVariousSymbol(int PosX, int PosY, int Symbol)
		{
			DrawImageAlpha(PosX, PosY, MyImageItemSize.Width, MyImageItemSize.Height, MyImageStrip, MyImageItemSize.Width * Symbol, 0);
		}

		/// <summary>
		/// Top-right badge listing the hovered item's actions, one symbol each in a fixed order; it
		/// is skipped when there are none and never starts left of the player strip's end.
		/// </summary>
		private void DrawVariousStrip()
		{
			int SymbolCount = 0;
			if (MyHoverVarious != null)
			{
				if (MyHoverVarious.UseTipText)
				{
					SymbolCount++;
				}
				if (MyHoverVarious.UseLinkPath)
				{
					SymbolCount++;
				}
				if (MyHoverVarious.ShowField)
				{
					SymbolCount++;
				}
			}
			if (MyHoverPageItem.UseFullscreen)
			{
				SymbolCount++;
			}
			if (MyHoverPageItem.Item.Type == TDHelpPageType.Player)
			{
				SymbolCount++;
			}
			if (SymbolCount != 0)
			{
				int SymbolWidth = MyImageItemSize.Width;
				int StripWidth = SymbolCount * SymbolWidth + MyButtonBorderDistance * 2;
				int StripHeight = MyButtonSize.Height;
				int PosX = MyWidth - MyButtonBorderDistance - StripWidth;
				int PosY = MyButtonBorderDistance;
				if (PosX < MyPlayerStripEndX)
				{
					PosX = MyPlayerStripEndX;
				}
				FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, StripWidth, StripHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, 545292416u);
				FillRectangleRoundXColorArray(PosX, PosY, StripWidth, StripHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
				DrawRectangleRoundSize(PosX, PosY, StripWidth, StripHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColor.End);
				PosX += MyButtonBorderDistance;
				PosY += (StripHeight - MyImageItemSize.Height) / 2;
				if (MyHoverVarious != null)
				{
					if (MyHoverVarious.UseTipText)
					{
						DrawVariousSymbol(PosX, PosY, Symbol_Tip);
						PosX += SymbolWidth;
					}
					if (MyHoverVarious.UseLinkPath)
					{
						DrawVariousSymbol(PosX, PosY, Symbol_Link);
						PosX += SymbolWidth;
					}
					if (MyHoverVarious.ShowField)
					{
						DrawVariousSymbol(PosX, PosY, Symbol_ShowField);
						PosX += SymbolWidth;
					}
				}
				if (MyHoverPageItem.UseFullscreen)
				{
					DrawVariousSymbol(PosX, PosY, Symbol_FullScreen);
					PosX += SymbolWidth;
				}
				if (MyHoverPageItem.Item.Type == TDHelpPageType.Player)
				{
					DrawVariousSymbol(PosX, PosY, Symbol_Player);
					PosX += SymbolWidth;
				}
			}
		}

		/// <summary>
		/// Lines are drawn from the top padding minus scroll until one reaches the bottom edge; the
		/// action badge and the player controls are drawn over the page afterwards.
		/// </summary>
		private void DrawPage()
		{
			if (MyPage != null)
			{
				int AreaWidth = MyWidth;
				int AreaHeight = MyHeight;
				int LineX = MyPagePadding.Left - MyScroll.PosX;
				int LineY = MyPagePadding.Top - MyScroll.PosY;
				List<TDHelpPageLine> LineList = MyPage.ItemList;
				for (int i = 0; i < LineList.Count; i++)
				{
					TDHelpPageLine PageLine = LineList[i];
					int LineHeight = (int)(PageLine.Height * MyZoomFactor);
					if (LineY + LineHeight > 0)
					{
						DrawPageLine(PageLine, LineX, LineY, AreaWidth, LineHeight);
					}
					LineY += LineHeight;
					if (LineY >= AreaHeight)
					{
						break;
					}
				}
				if (MyHoverPageItem != null)
				{
					DrawVariousStrip();
				}
				if (MyPlayerItem != null)
				{
					DrawPlayerStrip();
				}
			}
		}

		private void DrawLanguageRow(TDDrawControlLanguageItem Item, int PosX, int PosY, int Width)
		{
			DrawTextLine(MyFont, Item.Name, PosX + MyLanguageTextPadding.Left, PosY + MyLanguageTextPadding.Top, MyLanguageTextColor);
			if (MyLanguageDefaultItem == Item)
			{
				DrawImageAlpha(PosX + Item.NameWidth, PosY + MyLanguageSymbolLocation.Y, MyImageItemSize.Width, MyImageItemSize.Height, MyImageStrip, MyImageItemSize.Width * Symbol_Default, 0);
			}
			if (MyLanguageHoverItem == Item)
			{
				DrawImageAlpha(PosX + MyLanguageSymbolLocation.X, PosY + MyLanguageSymbolLocation.Y, MyImageItemSize.Width, MyImageItemSize.Height, MyImageStrip, MyImageItemSize.Width, 0);
				DrawRectangle(PosX, PosY, Width, MyLanguageRowHeight + 1, MyLanguageHoverBorderColor);
				return;
			}
			if (MyLanguageSelectItem == Item)
			{
				DrawImageAlpha(PosX + MyLanguageSymbolLocation.X, PosY + MyLanguageSymbolLocation.Y, MyImageItemSize.Width, MyImageItemSize.Height, MyImageStrip, MyImageItemSize.Width, 0);
			}
			DrawLineX(PosX, PosY + MyLanguageRowHeight, Width, MyLanguageBorderColor);
		}

		private void DrawLanguageColumn(int PosX, int PosY, int Width)
		{
			DrawLineXColorArray(PosX, PosY + 1, Width, MyLanguageDrawColor.ColorArray);
			DrawTextLine(MyFont, MyLanguageColumnText, PosX + MyLanguageColumnPadding.Left, PosY + MyLanguageColumnPadding.Top, MyLanguageTextColor);
			DrawRectangle(PosX, PosY, Width, MyLanguageColumnHeight, MyLanguageDrawColor.End);
		}

		/// <summary>
		/// Draws the list body, its right and bottom shadow and side borders, then only the visible
		/// rows, then repaints the area above the list with the back color and draws the column
		/// header there, so rows scrolled upward disappear behind it.
		/// </summary>
		private void DrawLanguage()
		{
			int ScrollX = MyScroll.PosX;
			int ScrollY = MyScroll.PosY;
			int AreaWidth = MyWidth;
			int AreaHeight = MyHeight;
			int ListX = MyLanguageListPadding.Left - ScrollX;
			int RowY = MyLanguageListPadding.Top - ScrollY;
			int ListHeight = MyLanguageList.Count * MyLanguageRowHeight;
			int ListWidth = AreaWidth - MyLanguageListPadding.Horizontal;
			if (ListWidth < MyLanguageListWidth)
			{
				ListWidth = MyLanguageListWidth;
			}
			FillRectangle(ListX, RowY, ListWidth, ListHeight, MyLanguageBackColor);
			int ShadowTop = RowY;
			if (ShadowTop < MyLanguageListPadding.Top - ListHeight)
			{
				ShadowTop = MyLanguageListPadding.Top - ListHeight;
			}
			FillRectangle(ListX + ListWidth, ShadowTop + MyLanguageShadowLocation.Y - MyLanguageColumnHeight, MyLanguageShadowLocation.X, ListHeight + MyLanguageColumnHeight, MyLanguageShadowColor);
			FillRectangle(ListX + MyLanguageShadowLocation.X, ShadowTop + ListHeight, ListWidth, MyLanguageShadowLocation.Y, MyLanguageShadowColor);
			DrawLineY(ListX, RowY, ListHeight, MyLanguageBorderColor);
			DrawLineY(ListX + ListWidth - 1, RowY, ListHeight, MyLanguageBorderColor);
			// First visible row from the scroll offset, e.g. scroll 60 with 25-pixel rows gives
			// row 2, drawn 50 pixels lower than row 0.
			int FirstRow = ScrollY / MyLanguageRowHeight;
			if (FirstRow < 0)
			{
				FirstRow = 0;
			}
			RowY += FirstRow * MyLanguageRowHeight;
			int EndRow = FirstRow + (AreaHeight - MyLanguageListPadding.Top) / MyLanguageRowHeight + 1;
			if (EndRow > MyLanguageList.Count)
			{
				EndRow = MyLanguageList.Count;
			}
			for (int i = FirstRow; i < EndRow; i++)
			{
				TDDrawControlLanguageItem LanguageItem = MyLanguageList[i];
				DrawLanguageRow(LanguageItem, ListX, RowY, ListWidth);
				RowY += MyLanguageRowHeight;
			}
			FillRectangle(ListX, 0, ListWidth + MyLanguageShadowLocation.X, MyLanguageListPadding.Top - MyLanguageColumnHeight + MyLanguageShadowLocation.Y, MyBackColor);
			int ColumnY = MyLanguageListPadding.Top - MyLanguageColumnHeight;
			DrawLanguageColumn(ListX, ColumnY, ListWidth);
		}

		private void DrawFullScreenClose()
		{
			TDField Field = MyPlayerFieldArray[Index_Close];
			if (Field.Visible)
			{
				DrawPlayerButton(Index_Close, Field.PosX, Field.PosY, Field.Symbol);
			}
		}

		/// <summary>
		/// Zoomed draws at native size shifted by scroll; fitted draws scaled into
		/// MyFullScreenRect, with Quality and QualityAlpha both taking the alpha path.
		/// </summary>
		private void DrawFullScreenImage()
		{
			if (MyFullScreenZoom)
			{
				int ImageX = MyFullScreenRect.X - MyScroll.PosX;
				int ImageY = MyFullScreenRect.Y - MyScroll.PosY;
				switch (MyFullScreenMode)
				{
				case TDDrawMode.Speed:
					DrawImage(MyFullScreenImage, ImageX, ImageY);
					break;
				case TDDrawMode.Quality:
					DrawImageTransparent(MyFullScreenImage, ImageX, ImageY);
					break;
				case TDDrawMode.QualityAlpha:
					DrawImageAlpha(MyFullScreenImage, ImageX, ImageY);
					break;
				}
			}
			else
			{
				switch (MyFullScreenMode)
				{
				case TDDrawMode.Speed:
					DrawImageQuality(TDDrawMode.Speed, MyFullScreenRect.X, MyFullScreenRect.Y, MyFullScreenRect.Width, MyFullScreenRect.Height, MyFullScreenImage);
					break;
				case TDDrawMode.Quality:
					DrawImageQualityAlpha(MyFullScreenRect.X, MyFullScreenRect.Y, MyFullScreenRect.Width, MyFullScreenRect.Height, MyFullScreenImage);
					break;
				case TDDrawMode.QualityAlpha:
					DrawImageQualityAlpha(MyFullScreenRect.X, MyFullScreenRect.Y, MyFullScreenRect.Width, MyFullScreenRect.Height, MyFullScreenImage);
					break;
				}
			}
		}

		private void DrawFullScreen()
		{
			switch (MyFullScreenPageItem.Type)
			{
			case TDHelpPageType.Image:
				if (MyFullScreenItem.UseBackground)
				{
					FillBackground(MyFullScreenItem.BackColor);
				}
				else
				{
					FillBackground(MyBackColor);
				}
				DrawFullScreenImage();
				DrawFullScreenClose();
				break;
			case TDHelpPageType.Player:
				if (MyFullScreenItem.UseBackground)
				{
					FillBackground(MyFullScreenItem.BackColor);
				}
				else
				{
					FillBackground(MyBackColor);
				}
				DrawPlayerImage(UseShadow: false, 0, 0);
				DrawPlayerStrip();
				break;
			}
		}

		/// <summary>
		/// A hovered button is lifted by MyPlayerButtonHover with a longer shadow, or sunk with a
		/// shorter shadow while pressed; the symbol is centered in it.
		/// </summary>
		private void DrawPlayerButton(int ID, int PosX, int PosY, int Symbol)
		{
			int ButtonWidth = MyButtonSize.Width;
			int ButtonHeight = MyButtonSize.Height;
			int ShadowX = MyPlayerButtonShadow.X;
			int ShadowY = MyPlayerButtonShadow.Y;
			if (MyHoverPageIndex == ID || MyFullScreenIndex == ID)
			{
				if (MyMouseDown)
				{
					PosX += MyPlayerButtonHover;
					PosY += MyPlayerButtonHover;
					ShadowX -= MyPlayerButtonHover;
					ShadowY -= MyPlayerButtonHover;
					FillRectangleRoundAlpha(PosX + ShadowX, PosY + ShadowY, ButtonWidth, ButtonHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, 545292416u);
					FillRectangleRoundXColorArray(PosX, PosY, ButtonWidth, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
					DrawRectangleRoundSize(PosX, PosY, ButtonWidth, ButtonHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorPress.End);
				}
				else
				{
					PosX -= MyPlayerButtonHover;
					PosY -= MyPlayerButtonHover;
					ShadowX += MyPlayerButtonHover;
					ShadowY += MyPlayerButtonHover;
					FillRectangleRoundAlpha(PosX + ShadowX, PosY + ShadowY, ButtonWidth, ButtonHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, 545292416u);
					FillRectangleRoundXColorArray(PosX, PosY, ButtonWidth, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorHover.ColorArray);
					DrawRectangleRoundSize(PosX, PosY, ButtonWidth, ButtonHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
				}
			}
			else
			{
				FillRectangleRoundAlpha(PosX + ShadowX, PosY + ShadowY, ButtonWidth, ButtonHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, 545292416u);
				FillRectangleRoundXColorArray(PosX, PosY, ButtonWidth, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
				DrawRectangleRoundSize(PosX, PosY, ButtonWidth, ButtonHeight, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColor.End);
			}
			int SymbolWidth = MyImageItemSize.Width;
			int SymbolHeight = MyImageItemSize.Height;
			PosX += (ButtonWidth - SymbolWidth) / 2;
			PosY += (ButtonHeight - SymbolHeight) / 2;
			DrawImageAlpha(PosX, PosY, SymbolWidth, SymbolHeight, MyImageStrip, SymbolWidth * Symbol, 0);
		}

		private void DrawPlayerButtonStrip()
		{
			for (int Index = Index_Sound; Index >= Index_Play; Index--)
			{
				TDField Field = MyPlayerFieldArray[Index];
				if (Field.Visible)
				{
					DrawPlayerButton(Field.ID, Field.PosX, Field.PosY, Field.Symbol);
				}
			}
		}

		/// <summary>
		/// Draws the bar with the played part, the downloaded part beyond it and the rest, plus a
		/// marker at the mouse while hovered or at the played position otherwise. Example: inner
		/// width 300 and duration 1000, position 250 gives 75 played, download 600 loads to 180.
		/// </summary>
		private void DrawPlayerPosition()
		{
			TDField Field = MyPlayerFieldArray[Index_Position];
			if (Field.Visible)
			{
				int BarX = Field.PosX + MyPlayerPositionDistance;
				int BarY = Field.PosY;
				int BarWidth = Field.Width - MyPlayerPositionDistance * 2;
				int BarHeight = Field.Height;
				int InnerX = BarX + MyPlayerPositionPadding.Left;
				int InnerY = BarY + MyPlayerPositionPadding.Top;
				int InnerWidth = BarWidth - MyPlayerPositionPadding.Horizontal;
				int InnerHeight = BarHeight - MyPlayerPositionPadding.Vertical;
				int PlayedWidth = 0;
				int LoadedWidth = 0;
				int MarkerX = 0;
				if (MyPlayerDuration > 0)
				{
					PlayedWidth = (int)(MyPlayerPosition * InnerWidth / MyPlayerDuration);
					LoadedWidth = (int)(MyPlayerDownloadPosition * InnerWidth / MyPlayerDuration);
					if (MyHoverPageIndex == Index_Position || MyFullScreenIndex == Index_Position)
					{
						MarkerX = MyMouseLocation.X - InnerX;
						if (MarkerX < 0)
						{
							MarkerX = 0;
						}
						if (MarkerX >= InnerWidth)
						{
							MarkerX = InnerWidth - MyBorderSize;
						}
					}
					else
					{
						MarkerX = PlayedWidth;
					}
				}
				FillRectangleAlpha(BarX + MyPlayerButtonShadow.X, BarY + MyPlayerButtonShadow.Y, BarWidth, BarHeight, 545292416u);
				DrawBorderLine(BarX, BarY, BarWidth, BarHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 4288737448u);
				if (PlayedWidth > 0)
				{
					FillRectangle(InnerX, InnerY, PlayedWidth, InnerHeight, 4290838472u);
				}
				if (LoadedWidth > PlayedWidth)
				{
					FillRectangle(InnerX + PlayedWidth, InnerY, LoadedWidth - PlayedWidth, InnerHeight, 4289788088u);
				}
				else
				{
					LoadedWidth = PlayedWidth;
				}
				FillRectangle(InnerX + LoadedWidth, InnerY, InnerWidth - LoadedWidth, InnerHeight, 4288737448u);
				if (MyBorderSize == 1)
				{
					DrawLineY(InnerX + MarkerX, InnerY, InnerHeight, 4291877119u);
				}
				else
				{
					FillRectangle(InnerX + MarkerX, InnerY, MyBorderSize, InnerHeight, 4291877119u);
				}
			}
		}

		/// <summary>
		/// Lit items equal the current level, or 0 when muted, or the level under the mouse while
		/// hovered; volume 0.6 lights 3.
		/// </summary>
		private void DrawPlayerVolume()
		{
			TDField Field = MyPlayerFieldArray[Index_Volume];
			if (Field.Visible)
			{
				int BoxX = Field.PosX;
				int BoxY = Field.PosY;
				int BoxWidth = Field.Width;
				int BoxHeight = Field.Height;
				int ItemX = BoxX + MyPlayerVolumePadding.Left;
				int ItemY = BoxY + MyPlayerVolumePadding.Top;
				int ItemHeight = BoxHeight - MyPlayerVolumePadding.Vertical;
				int Level = Convert.ToInt32(MyPlayerVolume * 5.0);
				int ShownLevel = 0;
				if (MyPlayerFieldArray[Index_Sound].Symbol == Symbol_Sound)
				{
					Level = 0;
				}
				if (MyHoverPageIndex == Index_Volume || MyFullScreenIndex == Index_Volume)
				{
					ShownLevel = (MyMouseLocation.X - ItemX) / MyPlayerVolumeItemWidth + 1;
					if (ShownLevel < 1)
					{
						ShownLevel = 1;
					}
					if (ShownLevel > 5)
					{
						ShownLevel = 5;
					}
				}
				else
				{
					ShownLevel = Level;
				}
				FillRectangleAlpha(BoxX + MyPlayerButtonShadow.X, BoxY + MyPlayerButtonShadow.Y, BoxWidth, BoxHeight, 545292416u);
				DrawBorderLine(BoxX, BoxY, BoxWidth, BoxHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 4288737448u);
				int ItemWidth = MyPlayerVolumeItemWidth - MyBorderSize;
				for (int i = 0; i < 5; i++)
				{
					if (ShownLevel > i)
					{
						FillRectangle(ItemX, ItemY, ItemWidth, ItemHeight, 4289788088u);
					}
					else
					{
						FillRectangle(ItemX, ItemY, ItemWidth, ItemHeight, 4288737448u);
					}
					ItemX += ItemWidth + MyBorderSize;
				}
			}
		}

		/// <summary>
		/// Controls are drawn only while the control is activated.
		/// </summary>
		private void DrawPlayerStrip()
		{
			if (MyActivated)
			{
				DrawPlayerButtonStrip();
				DrawPlayerPosition();
				DrawPlayerVolume();
			}
		}

		/// <summary>
		/// Draws the player at MyPlayerRect minus scroll. An error shows the back color and stop
		/// symbol; before any frame, the poster fitted into the rectangle or the back color; a
		/// frame of matching size is drawn directly and others are stretched. While waiting for a
		/// download, a progress bar along the bottom and the spinner are added on top.
		/// </summary>
		private void DrawPlayerImage(bool UseShadow, int ShadowX, int ShadowY)
		{
			int ImageX = MyPlayerRect.X - MyScroll.PosX;
			int ImageY = MyPlayerRect.Y - MyScroll.PosY;
			if (MyPlayerError)
			{
				if (UseShadow)
				{
					FillRectangle(ImageX + ShadowX, ImageY + ShadowY, MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerPageItem.ShadowColor);
				}
				FillRectangle(ImageX, ImageY, MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerBackColor);
				ImageX += (MyPlayerRect.Width - MyPlayerErrorImage.Width) / 2;
				ImageY += (MyPlayerRect.Height - MyPlayerErrorImage.Height) / 2;
				DrawImageShadowAlphaColorAlpha(MyPlayerErrorImage, ImageX + MyPlayerErrorImageShadow.X, ImageY + MyPlayerErrorImageShadow.Y, 1082163328u);
				DrawImageAlpha(MyPlayerErrorImage, ImageX, ImageY);
			}
			else
			{
				if (MyPlayerImage == null)
				{
					TDHelpImage HelpImage = ((TDHelpPlayer)MyPlayerPageItem.Item).Image;
					if (HelpImage != null && HelpImage.Image != null)
					{
						TDDrawImage ItemImage = HelpImage.Image;
						int DrawWidth = MyPlayerRect.Width;
						int DrawHeight = MyPlayerRect.Height;
						Size DisplaySize = GetImageSize(ItemImage.Width, ItemImage.Height, DrawWidth, DrawHeight);
						if (DrawWidth > DisplaySize.Width)
						{
							ImageX += (DrawWidth - DisplaySize.Width) / 2;
							DrawWidth = DisplaySize.Width;
						}
						if (DrawHeight > DisplaySize.Height)
						{
							ImageY += (DrawHeight - DisplaySize.Height) / 2;
							DrawHeight = DisplaySize.Height;
						}
						if (ItemImage.Size == DisplaySize)
						{
							switch (HelpImage.ImageMode)
							{
							case TDDrawMode.Speed:
								if (UseShadow)
								{
									FillRectangle(ImageX + DrawWidth, ImageY + ShadowY, ShadowX, DrawHeight, MyPlayerPageItem.ShadowColor);
									FillRectangle(ImageX + ShadowX, ImageY + DrawHeight, DrawWidth, ShadowY, MyPlayerPageItem.ShadowColor);
								}
								DrawImage(ItemImage, ImageX, ImageY);
								break;
							case TDDrawMode.Quality:
								if (UseShadow)
								{
									DrawImageShadowTransparent(ItemImage, ImageX + ShadowX, ImageY + ShadowY, MyPlayerPageItem.ShadowColor);
								}
								DrawImageTransparent(ItemImage, ImageX, ImageY);
								break;
							case TDDrawMode.QualityAlpha:
								if (UseShadow)
								{
									DrawImageShadowAlpha(ItemImage, ImageX + ShadowX, ImageY + ShadowY, MyPlayerPageItem.ShadowColor);
								}
								DrawImageAlpha(ItemImage, ImageX, ImageY);
								break;
							}
						}
						else
						{
							switch (HelpImage.ImageMode)
							{
							case TDDrawMode.Speed:
								if (UseShadow)
								{
									FillRectangle(ImageX + DrawWidth, ImageY + ShadowY, ShadowX, DrawHeight, MyPlayerPageItem.ShadowColor);
									FillRectangle(ImageX + ShadowX, ImageY + DrawHeight, DrawWidth, ShadowY, MyPlayerPageItem.ShadowColor);
								}
								DrawImageFast(ItemImage, ImageX, ImageY, DrawWidth, DrawHeight);
								break;
							case TDDrawMode.Quality:
								if (UseShadow)
								{
									DrawImageFastShadowTransparent(ItemImage, ImageX + ShadowX, ImageY + ShadowY, DrawWidth, DrawHeight, MyPlayerPageItem.ShadowColor);
								}
								DrawImageFastTransparent(ItemImage, ImageX, ImageY, DrawWidth, DrawHeight);
								break;
							case TDDrawMode.QualityAlpha:
								if (UseShadow)
								{
									DrawImageFastShadowAlpha(ItemImage, ImageX + ShadowX, ImageY + ShadowY, DrawWidth, DrawHeight, MyPlayerPageItem.ShadowColor);
								}
								DrawImageFastAlpha(ItemImage, ImageX, ImageY, DrawWidth, DrawHeight);
								break;
							}
						}
					}
					else
					{
						if (UseShadow)
						{
							FillRectangle(ImageX + ShadowX, ImageY + ShadowY, MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerPageItem.ShadowColor);
						}
						FillRectangle(ImageX, ImageY, MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerBackColor);
					}
				}
				else if (MyPlayerImage.Size == MyPlayerRect.Size)
				{
					switch (MyPlayerMode)
					{
					case TDDrawMode.Speed:
						if (UseShadow)
						{
							FillRectangle(ImageX + MyPlayerRect.Width, ImageY + ShadowY, ShadowX, MyPlayerRect.Height, MyPlayerPageItem.ShadowColor);
							FillRectangle(ImageX + ShadowX, ImageY + MyPlayerRect.Height, MyPlayerRect.Width, ShadowY, MyPlayerPageItem.ShadowColor);
						}
						DrawImage(MyPlayerImage, ImageX, ImageY);
						break;
					case TDDrawMode.Quality:
						if (UseShadow)
						{
							DrawImageShadowTransparent(MyPlayerImage, ImageX + ShadowX, ImageY + ShadowY, MyPlayerPageItem.ShadowColor);
						}
						DrawImageTransparent(MyPlayerImage, ImageX, ImageY);
						break;
					case TDDrawMode.QualityAlpha:
						if (UseShadow)
						{
							DrawImageShadowAlpha(MyPlayerImage, ImageX + ShadowX, ImageY + ShadowY, MyPlayerPageItem.ShadowColor);
						}
						DrawImageAlpha(MyPlayerImage, ImageX, ImageY);
						break;
					}
				}
				else
				{
					switch (MyPlayerMode)
					{
					case TDDrawMode.Speed:
						if (UseShadow)
						{
							FillRectangle(ImageX + MyPlayerRect.Width, ImageY + ShadowY, ShadowX, MyPlayerRect.Height, MyPlayerPageItem.ShadowColor);
							FillRectangle(ImageX + ShadowX, ImageY + MyPlayerRect.Height, MyPlayerRect.Width, ShadowY, MyPlayerPageItem.ShadowColor);
						}
						DrawImageFast(MyPlayerImage, ImageX, ImageY, MyPlayerRect.Width, MyPlayerRect.Height);
						break;
					case TDDrawMode.Quality:
						if (UseShadow)
						{
							DrawImageFastShadowTransparent(MyPlayerImage, ImageX + ShadowX, ImageY + ShadowY, MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerPageItem.ShadowColor);
						}
						DrawImageFastTransparent(MyPlayerImage, ImageX, ImageY, MyPlayerRect.Width, MyPlayerRect.Height);
						break;
					case TDDrawMode.QualityAlpha:
						if (UseShadow)
						{
							DrawImageFastShadowAlpha(MyPlayerImage, ImageX + ShadowX, ImageY + ShadowY, MyPlayerRect.Width, MyPlayerRect.Height, MyPlayerPageItem.ShadowColor);
						}
						DrawImageFastAlpha(MyPlayerImage, ImageX, ImageY, MyPlayerRect.Width, MyPlayerRect.Height);
						break;
					}
				}
				if (MyPlayerInternetWait)
				{
					if (MyPlayerDownload != null)
					{
						int BarWidth = MyPlayerRect.Width;
						int BarHeight = MyPlayerRect.Height;
						if (BarWidth >= 10 && BarHeight >= MyPlayerPositionHeight)
						{
							BarHeight = MyPlayerPositionHeight;
							DrawBorderLine(ImageX, ImageY + MyPlayerRect.Height - BarHeight, BarWidth, BarHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 4288737448u);
							BarWidth -= MyPlayerPositionPadding.Horizontal;
							BarHeight -= MyPlayerPositionPadding.Vertical;
							// Progress is the downloaded share of the bar width, e.g. 300 of 1000
							// over 200 pixels gives 60.
							int LoadedWidth = (int)(MyPlayerDownload.Position * BarWidth / MyPlayerDownload.Size);
							FillRectangle(ImageX + MyPlayerPositionPadding.Left, ImageY + MyPlayerRect.Height - BarHeight - MyPlayerPositionPadding.Top, LoadedWidth, BarHeight, 4288737448u);
						}
					}
					ImageX += (MyPlayerRect.Width - MyWaitImageSize.Width) / 2;
					ImageY += (MyPlayerRect.Height - MyWaitImageSize.Height) / 2;
					DrawImageShadowAlphaColorAlpha(ImageX + MyWaitImageShadow.X, ImageY + MyWaitImageShadow.Y, MyWaitImageSize.Width, MyWaitImageSize.Height, MyWaitImage, MyPlayerInternetWaitIndex * MyWaitImageSize.Width, 0, 1082163328u);
					DrawImageAlpha(ImageX, ImageY, MyWaitImageSize.Width, MyWaitImageSize.Height, MyWaitImage, MyPlayerInternetWaitIndex * MyWaitImageSize.Width, 0);
				}
			}
		}

		/// <summary>
		/// Switches itself off when nothing is pending. Animated items past their time advance a
		/// frame, wrapping to frame 0 with the start delay and otherwise waiting the frame delay;
		/// three ten-frame spinners (the decoding image, the fetched image and the player wait)
		/// step every 120 ticks. Redraws only in page mode.
		/// </summary>
		private void Timer_Tick(object Sender, EventArgs e)
		{
			if (MyTimerList.Count == 0 && MyDownloadImage == null && !MyPlayerInternetWait && (MyFieldImageThread == null || MyFieldImageThread.RunItem == null))
			{
				MyTimer.Enabled = false;
				return;
			}
			bool Redraw = false;
			long Now = IOTime.MilliTicks;
			if (MyTimerList.Count > 0)
			{
				foreach (TDHelpPageItem PageItem in MyTimerList)
				{
					if (PageItem.ImageTime >= Now)
					{
						continue;
					}
					PageItem.ImageIndex++;
					if (PageItem.ImageIndex == PageItem.ImageMemory.ItemCount)
					{
						PageItem.ImageIndex = 0;
						PageItem.ImageTime = Now + PageItem.ImageStartTime;
					}
					else
					{
						PageItem.ImageTime = Now + PageItem.ImageDisplayTime;
					}
					Redraw = true;
				}
			}
			if (MyFieldImageThread != null && MyFieldImageThread.RunItem != null && MyFieldImageThread.WaitTime < Now)
			{
				MyFieldImageThread.WaitTime = Now + 120;
				TDHelpImage LoadingImage = MyFieldImageThread.RunItem.Item;
				LoadingImage.WaitIndex++;
				if (LoadingImage.WaitIndex == 10)
				{
					LoadingImage.WaitIndex = 0;
				}
				Redraw = true;
			}
			if (MyDownloadImage != null && MyDownloadImage.WaitTime < Now)
			{
				MyDownloadImage.WaitTime = Now + 120;
				TDHelpImage DownloadingImage = MyDownloadImage.Item;
				DownloadingImage.WaitIndex++;
				if (DownloadingImage.WaitIndex == 10)
				{
					DownloadingImage.WaitIndex = 0;
				}
				Redraw = true;
			}
			if (MyPlayerInternetWait && MyPlayerInternetWaitTime < Now)
			{
				MyPlayerInternetWaitTime = Now + 120;
				MyPlayerInternetWaitIndex++;
				if (MyPlayerInternetWaitIndex == 10)
				{
					MyPlayerInternetWaitIndex = 0;
				}
				Redraw = true;
			}
			if (MyFullScreenItem == null && Redraw)
			{
				DrawControl();
			}
		}

		/// <summary>
		/// Results that arrive after the thread reference has been dropped are ignored.
		/// </summary>
		private void VideoThread_ResultEvent(int Index, TDPlayerThread Sender, TDPlayerThreadMessage Message)
		{
			if (MyVideoThread == null)
			{
				return;
			}
			switch (Index)
			{
			case TDPlayerThread.Message_Close:
				VideoResultClose();
				break;
			case TDVideoThread.Message_OpenFile:
				VideoResultOpen((int)Message.Value);
				break;
			case TDVideoThread.Message_OpenMemory:
				VideoResultOpen((int)Message.Value);
				break;
			case TDVideoThread.Message_OpenPointer:
				VideoResultOpen((int)Message.Value);
				break;
			case TDVideoThread.Message_Position:
				VideoResultPosition(Message);
				break;
			case TDVideoThread.Message_Paint:
				VideoResultPaint(Message);
				break;
			}
		}

		private bool VideoThread_MessageEvent(int Index, TDPlayerThread Sender, TDPlayerThreadMessage Message)
		{
			if (MyVideoThread == null)
			{
				return false;
			}
			switch (Index)
			{
			case TDPlayerThread.ThreadMessage_Run:
				VideoMessageRun();
				return true;
			case TDVideoThread.ThreadMessage_Image:
				VideoMessageImage(Message);
				return false;
			case TDVideoThread.ThreadMessage_Ended:
				VideoMessageEnded();
				return true;
			case TDVideoThread.ThreadMessage_ErrorImage:
				VideoMessageError(Index);
				return true;
			case TDVideoThread.ThreadMessage_ErrorRelease:
				VideoMessageError(Index);
				return true;
			default:
				return false;
			}
		}

		private void SoundThread_ResultEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MySoundThread != null)
			{
				switch (Index)
				{
				case TDPlayerThread.Message_Close:
					SoundResultClose();
					break;
				case TDSoundThread.Message_OpenFile:
					SoundResultOpen((int)Message.Value);
					break;
				case TDSoundThread.Message_OpenMemory:
					SoundResultOpen((int)Message.Value);
					break;
				case TDSoundThread.Message_OpenPointer:
					SoundResultOpen((int)Message.Value);
					break;
				case TDSoundThread.Message_Position:
					SoundResultPosition(Message);
					break;
				case TDSoundThread.Message_Paint:
					SoundResultPaint(Message);
					break;
				}
			}
		}

		private bool SoundThread_MessageEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MySoundThread == null)
			{
				return false;
			}
			switch (Index)
			{
			case TDPlayerThread.ThreadMessage_Run:
				SoundMessageRun();
				return true;
			case TDSoundThread.ThreadMessage_Trigger:
				SoundMessageTrigger((long)Message.Value);
				return true;
			case TDSoundThread.ThreadMessage_Ended:
				SoundMessageEnded();
				return true;
			case TDSoundThread.ThreadMessage_ErrorAudio:
				SoundMessageErrorAudio();
				return true;
			default:
				return false;
			}
		}

		private void GifThread_ResultEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyGifThread != null)
			{
				switch (Index)
				{
				case TDPlayerThread.Message_Close:
					GifResultClose();
					break;
				case TDGifThread.Message_OpenFile:
					GifResultOpen((int)Message.Value);
					break;
				case TDGifThread.Message_OpenMemory:
					GifResultOpen((int)Message.Value);
					break;
				case TDGifThread.Message_OpenPointer:
					GifResultOpen((int)Message.Value);
					break;
				case TDGifThread.Message_Position:
					GifResultPosition(Message);
					break;
				case TDGifThread.Message_Paint:
					GifResultPaint(Message);
					break;
				}
			}
		}

		private bool GifThread_MessageEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyGifThread == null)
			{
				return false;
			}
			switch (Index)
			{
			case TDPlayerThread.ThreadMessage_Run:
				GifMessageRun();
				return true;
			case TDGifThread.ThreadMessage_Image:
				GifMessageImage(Message);
				return true;
			case TDGifThread.ThreadMessage_Ended:
				GifMessageEnded();
				return true;
			case TDGifThread.ThreadMessage_Trigger:
				GifMessageTrigger((long)Message.Value);
				return true;
			case TDGifThread.ThreadMessage_ErrorRelease:
				GifMessageErrorRelease();
				return true;
			default:
				return false;
			}
		}

		private void PictureAnimationThread_ResultEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyPictureAnimationThread != null)
			{
				switch (Index)
				{
				case TDPlayerThread.Message_Close:
					PictureAnimationResultClose();
					break;
				case TDPictureAnimationThread.Message_OpenFile:
					PictureAnimationResultOpen((int)Message.Value);
					break;
				case TDPictureAnimationThread.Message_OpenMemory:
					PictureAnimationResultOpen((int)Message.Value);
					break;
				case TDPictureAnimationThread.Message_OpenPointer:
					PictureAnimationResultOpen((int)Message.Value);
					break;
				case TDPictureAnimationThread.Message_Position:
					PictureAnimationResultPosition(Message);
					break;
				case TDPictureAnimationThread.Message_Paint:
					PictureAnimationResultPaint(Message);
					break;
				}
			}
		}

		private bool PictureAnimationThread_MessageEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyPictureAnimationThread == null)
			{
				return false;
			}
			switch (Index)
			{
			case TDPlayerThread.ThreadMessage_Run:
				PictureAnimationMessageRun();
				return true;
			case TDPictureAnimationThread.ThreadMessage_Image:
				PictureAnimationMessageImage(Message);
				return false;
			case TDPictureAnimationThread.ThreadMessage_Ended:
				PictureAnimationMessageEnded();
				return true;
			case TDPictureAnimationThread.ThreadMessage_Trigger:
				PictureAnimationMessageTrigger((long)Message.Value);
				return true;
			case TDPictureAnimationThread.ThreadMessage_ErrorRelease:
				PictureAnimationMessageErrorRelease((int)Message.Value);
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// The next job starts first; a result is applied only when it carries an image, and an
		/// error result resets the item so it draws the stop symbol.
		/// </summary>
		private void DownloadImageThread_ResultEvent(TDThread Thread, object Object)
		{
			MyDownloadImageThread.RunNext();
			TDHelpDownloadImage DownloadImage = (TDHelpDownloadImage)Object;
			if (DownloadImage.Image != null)
			{
				DownloadImage.Item.ImageMemory.Error = DownloadImage.Error;
				if (DownloadImage.Error)
				{
					DownloadImage.Item.ImageMemory.FilePath = null;
					DownloadImage.Item.ImageMode = TDDrawMode.Speed;
					DownloadImage.Item.Image = null;
				}
				else
				{
					if (DownloadImage.SavePath != null)
					{
						DownloadImage.Item.ImageMemory.FilePath = DownloadImage.SavePath;
					}
					DownloadImage.Item.ImageMode = DownloadImage.Mode;
					DownloadImage.Item.Image = DownloadImage.Image;
				}
				DrawControl();
			}
		}

		/// <summary>
		/// A result is applied only when it was not removed and the item still holds the same byte
		/// array that was decoded, so decodes of replaced data are dropped.
		/// </summary>
		private void FieldImageThread_ResultEvent(TDThread Thread, object Object)
		{
			MyFieldImageThread.RunNext();
			TDHelpFieldImage FieldImage = (TDHelpFieldImage)Object;
			if (!FieldImage.Remove && FieldImage.Item.ImageMemory.ImageByteArray == FieldImage.ByteArray)
			{
				FieldImage.Item.ImageMode = FieldImage.Mode;
				FieldImage.Item.Image = FieldImage.Image;
				DrawControl();
			}
		}

		private void PageImageThread_ResultEvent(TDThread Thread, object Object)
		{
			MyPageImageThread.RunNext();
			TDHelpPageImage PageImage = (TDHelpPageImage)Object;
			if (!PageImage.Remove && PageImage.Item.ImageByteArray == PageImage.ByteArray)
			{
				PageImage.Item.DisplayImage = PageImage.Image;
				PageImage.Item.DisplayImageMode = PageImage.Mode;
				PageImage.Item.DisplayItemWidth = PageImage.ItemWidth;
				DrawControl();
			}
		}

		private void ImageInternet_ResultEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyImageInternet != null)
			{
				switch (Index)
				{
				case TDPlayerThread.Message_Close:
					ImageInternetResultClose();
					break;
				case TDInternetThread.Message_OpenHttp:
					ImageInternetResultOpenHttp((int)Message.Value, Message);
					break;
				case TDInternetThread.Message_Agent:
					break;
				}
			}
		}

		private bool ImageInternet_MessageEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyImageInternet == null)
			{
				return false;
			}
			switch (Index)
			{
			case TDPlayerThread.ThreadMessage_Run:
				ImageInternetMessageRun();
				return true;
			case TDInternetThread.ThreadMessage_Ended:
				// Send is cleared before the handler runs.
				Message.Send = false;
				ImageInternetMessageEnded();
				return false;
			case TDInternetThread.ThreadMessage_ErrorRelease:
				Message.Send = false;
				ImageInternetMessageErrorRelease();
				return false;
			default:
				return false;
			}
		}

		private void PlayerInternet_ResultEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyPlayerInternet != null)
			{
				switch (Index)
				{
				case TDPlayerThread.Message_Close:
					PlayerInternetResultClose();
					break;
				case TDInternetThread.Message_OpenHttp:
					PlayerInternetResultOpenHttp((int)Message.Value, Message);
					break;
				case TDInternetThread.Message_Agent:
					break;
				}
			}
		}

		private bool PlayerInternet_MessageEvent(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message)
		{
			if (MyPlayerInternet == null)
			{
				return false;
			}
			switch (Index)
			{
			case TDPlayerThread.ThreadMessage_Run:
				PlayerInternetMessageRun();
				return true;
			case TDInternetThread.ThreadMessage_Ended:
				Message.Send = false;
				PlayerInternetMessageEnded();
				return false;
			case TDInternetThread.ThreadMessage_Trigger:
				PlayerInternetMessageTrigger((long)Message.Value);
				return true;
			case TDInternetThread.ThreadMessage_ErrorRelease:
				Message.Send = false;
				PlayerInternetMessageErrorRelease();
				return false;
			default:
				return false;
			}
		}

		/// <summary>
		/// Takes the size from MyDisplayRect, then lays out full screen or the player strip for it.
		/// </summary>
		protected override void OnResize()
		{
			MyWidth = MyDisplayRect.Width;
			MyHeight = MyDisplayRect.Height;
			if (MyFullScreenItem != null)
			{
				FullScreenResize();
			}
			else if (MyPlayerItem != null)
			{
				PlayerMakeStrip();
			}
		}

		protected override void OnPaint()
		{
			if (UseLanguage)
			{
				FillBackground(MyBackColor);
				DrawLanguage();
			}
			else if (MyFullScreenItem == null)
			{
				FillBackground(MyBackColor);
				DrawPage();
			}
			else
			{
				DrawFullScreen();
			}
		}

		protected override void OnMouseMove(bool Activated)
		{
			if (MyUseLanguage)
			{
				MouseMoveLanguage(Activated);
			}
			else if (MyFullScreenItem == null)
			{
				MouseMove(Activated);
			}
			else
			{
				MouseMoveFullScreen(Activated);
			}
		}

		protected override void OnMouseLeave()
		{
			if (MyUseLanguage)
			{
				MouseLeaveLanguage();
			}
			else if (MyFullScreenItem == null)
			{
				MouseLeave();
			}
			else
			{
				MouseLeaveFullScreen();
			}
		}

		protected override void OnMouseMoveDown()
		{
			if (MyMouseDown && !MyUseLanguage)
			{
				if (MyFullScreenItem == null)
				{
					MouseMoveDown();
				}
				else
				{
					MouseMoveDownFullScreen();
				}
			}
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			if (Button == MouseButtons.Left)
			{
				MyMouseDown = true;
				if (MyUseLanguage)
				{
					MouseDownLanguage();
				}
				else if (MyFullScreenItem == null)
				{
					MouseDown();
				}
				else
				{
					MouseDownFullScreen();
				}
			}
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			if (Button == MouseButtons.Left)
			{
				MyMouseDown = false;
				if (MyUseLanguage)
				{
					MouseUpLanguage();
				}
				else if (MyFullScreenItem == null)
				{
					MouseUp();
				}
				else
				{
					MouseUpFullScreen();
				}
			}
		}

		protected override void OnMouseWheelX()
		{
			// Horizontal wheel scrolls 10 pixels per delta unit, vertical 20.
			MyScroll.PosX += MyMouseWheelXDelta * 10;
			UpdatePaint(false);
		}

		protected override void OnMouseWheelY()
		{
			MyScroll.PosY += MyMouseWheelYDelta * 20;
			UpdatePaint(false);
		}

		public void InstallThreads()
		{
			StartFieldImageThread();
			StartPageImageThread();
		}

		/// <summary>
		/// Binds a document: language list, document zoom, border size from its display factor and
		/// scaled padding, then opens the directory's page, or an empty view without a directory.
		/// </summary>
		public void InstallMain(TDHelpMain MainItem, string FilePath)
		{
			MyMainItem = MainItem;
			MyFilePath = FilePath;
			InstallLanguageList();
			MyZoomFactor = MyMainItem.ZoomFactor;
			MyBorderSize = TDGlobalSetting.ZoomInt32Min(MyMainItem.DisplayFactor, 1);
			MyPagePadding = TDGlobalSetting.ZoomPadding(MyMainItem.ZoomFactor, MyMainItem.PagePadding);
			if (MainItem.Directory == null)
			{
				OpenPage(null);
			}
			else
			{
				OpenPage(MainItem.Directory.Page);
			}
		}

		/// <summary>
		/// Switches pages: cancels fetching and animations, leaves full screen, ends the player,
		/// drops queued decodes for the old page, recomputes extents, scrolls to the origin and
		/// starts loading the new page's images. Null shows an empty page.
		/// </summary>
		public void OpenPage(TDHelpPage PageItem)
		{
			CloseImageDownload();
			FullScreenEnd();
			PlayerEnd();
			if (MyPage != null)
			{
				MyFieldImageThread.Clear();
				MyPageImageThread.Clear();
			}
			MyPage = PageItem;
			UpdateList();
			MyScroll.PosX = 0;
			MyScroll.PosY = 0;
			StartImageDownload();
		}

		public void UpdateList()
		{
			if (MyUseLanguage)
			{
				MyScroll.MaxX = MyLanguageSize.Width;
				MyScroll.MaxY = MyLanguageSize.Height;
				OnResize();
			}
			else if (MyPage == null)
			{
				MyScroll.MaxX = 0;
				MyScroll.MaxY = 0;
				OnResize();
			}
			else
			{
				// Extents are the zoomed page size plus the padding on both sides.
				Size PageSize = MyPage.UpdateSize(MyZoomFactor);
				MyScroll.MaxX = PageSize.Width + MyPagePadding.Horizontal;
				MyScroll.MaxY = PageSize.Height + MyPagePadding.Vertical;
				OnResize();
			}
		}

		/// <summary>
		/// Scrolls an item into view by summing the widths before it in its line and the heights of
		/// earlier lines, adding the padding and optionally centering on either axis. Example: item
		/// at 600, padding 40, width 100, window 500 gives PosX = 640 - 200 = 440. Needs a page;
		/// language mode leaves the scroll unchanged.
		/// </summary>
		public void ShowItem(bool UseHorizontal, bool UseVertical, TDHelpPageItem Item)
		{
			if (Item != null)
			{
				TDHelpPageLine FoundLine = null;
				int ItemX = 0;
				int LineY = 0;
				foreach (TDHelpPageLine PageLine in MyPage.ItemList)
				{
					ItemX = 0;
					foreach (TDHelpPageItem PageItem in PageLine.ItemList)
					{
						if (PageItem == Item)
						{
							FoundLine = PageLine;
							break;
						}
						ItemX += (int)(PageItem.Width * MyZoomFactor);
					}
					if (FoundLine != null)
					{
						break;
					}
					LineY += (int)(PageLine.Height * MyZoomFactor);
				}
				if (FoundLine != null)
				{
					ItemX += MyPagePadding.Left;
					LineY += MyPagePadding.Top;
					if (!MyUseLanguage)
					{
						if (UseHorizontal)
						{
							ItemX -= (MyWidth - (int)(Item.Width * MyZoomFactor)) / 2;
						}
						if (UseVertical)
						{
							LineY -= (MyHeight - (int)(FoundLine.Height * MyZoomFactor)) / 2;
						}
						MyScroll.PosX = ItemX;
						MyScroll.PosY = LineY;
					}
				}
			}
		}

		/// <summary>
		/// Drops lists and document references but leaves threads and the cache running.
		/// </summary>
		public void Clear()
		{
			MyTimer.Enabled = false;
			MyTimerList.Clear();
			MyDownloadImageList.Clear();
			MyLanguageList.Clear();
			MyPage = null;
			MyMainItem = null;
		}

		/// <summary>
		/// Final teardown: internet and decode threads, the player, then the cache folder with
		/// every downloaded file.
		/// </summary>
		public void Close()
		{
			MyTimer.Enabled = false;
			CloseImageInternet();
			CloseDownloadImageThread();
			CloseFieldImageThread();
			ClosePageImageThread();
			PlayerEnd();
			PlayerRemoveFolder();
		}
	}
}
