/*
 * Holds the public events and properties of the image group control, together with its
 * constructor. Most properties read or write a matching My-prefixed field. Some setters clamp
 * their input, format display text, measure text width with the current font, or switch several
 * player flags at once. The PlayerPosition and PlayerDuration setters format their text according
 * to the current PlayerMode, so the mode should be assigned first. The constructor assigns
 * defaults and zoom-scaled sizes, derives several heights from the font height, and calls the
 * three Make...Color methods last.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using TDMedia;
using TDDraw;
using GDI = System.Drawing;

namespace TDDrawUser
{
	/// <summary>
	/// 画像グループコントロール
	/// </summary>
    public partial class TDImageGroupControl : TDScrollControl
    {
        #region イベント定義

        /// <summary>
        /// プレイヤーのズームイベント
        /// </summary>
        public event PlayerZoomHandle PlayerZoomEvent;

        /// <summary>
        /// プレイヤーのロケーションイベント
        /// </summary>
        public event PlayerLocationHandle PlayerLocationEvent;

        /// <summary>
        /// ドラッグ入力イベント
        /// </summary>
        public event DragHandler DragEnterEvent;

        /// <summary>
        /// ドラッグ移動イベント
        /// </summary>
        public event DragHandler DragOverEvent;

        /// <summary>
        /// ドラッグ完了イベント
        /// </summary>
        public event DragHandler DragDropEvent;

        /// <summary>
        /// ドラッグ離脱イベント
        /// </summary>
        public event DragLeaveHandler DragLeaveEvent;

        #endregion

        #region プロパティ

        /// <summary>
        /// 有効かどうか
        /// </summary>
        public bool Enabled
        {
            // Only stores the flag. The setter raises no event and updates nothing else.
            get { return MyEnabled; }
            set { MyEnabled = value; }
        }

        /// <summary>
        /// 選択可能かどうか
        /// </summary>
        public bool Selectable
        {
            // The three selection flags below only store their value. The constructor turns all of
            // them on.
            get { return MySelectable; }
            set { MySelectable = value; }
        }

        /// <summary>
        /// 複数選択可能かどうか
        /// </summary>
        public bool MultiSelectable
        {
            get { return MyMultiSelectable; }
            set { MyMultiSelectable = value; }
        }

        /// <summary>
        /// 選択移動可能かどうか
        /// </summary>
        public bool MoveSelectable
        {
            get { return MyMoveSelectable; }
            set { MyMoveSelectable = value; }
        }

        /// <summary>
        /// 選択数を表示するかどうか
        /// </summary>
        public bool ShowSelectCount
        {
            get { return MyShowSelectCount; }
            set { MyShowSelectCount = value; }
        }

        /// <summary>
        /// プレビュー表示中かどうか
        /// </summary>
        public bool PreviewShow
        {
            // Read-only to callers. There is no setter here, so the flag is changed only from
            // inside the control.
            get { return MyPreviewShow; }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public uint BackColor
        {
            // Only stores the color. Colors that the constructor derived through the Make...Color
            // calls are not rebuilt by this setter.
            get { return MyBackColor; }
            set { MyBackColor = value; }
        }

        /// <summary>
        /// フォント
        /// </summary>
        public TDDrawFont Font
        {
            // Only replaces the font. Heights the constructor derived from MyFont.Height, and text
            // widths already measured by the player text setters, are not recomputed. Text set
            // after the change is measured with the new font.
            get { return MyFont; }
            set { MyFont = value; }
        }

        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount
        {
            // Read-only, because no setter exists for the row count.
            get { return MyRowCount; }
        }

        /// <summary>
        /// カーソル
        /// </summary>
        public Cursor Cursor
        {
            // Stores no cursor of its own and forwards both directions to MyDevice, so the value
            // always matches that object's cursor.
            get { return MyDevice.Cursor; }
            set { MyDevice.Cursor = value; }
        }

        /// <summary>
        /// ドラッグ不可のカーソル
        /// </summary>
        public Cursor DragCursorNone { get; set; }

        /// <summary>
        /// ドラッグ可能のカーソル
        /// </summary>
        public Cursor DragCursorOK { get; set; }

        /// <summary>
        /// 選択行のリスト
        /// </summary>
        public List<TDImageGroupRowItem> RowSelectList
        {
            // Returns the control's own list object rather than a copy, so adding or removing
            // entries through it changes the selection directly.
            get { return MyRowSelectList; }
        }

        /// <summary>
        /// 選択行の数
        /// </summary>
        public int RowSelectCount
        {
            // Dereferences the list without a null check. The constructor creates the list, so
            // this relies on that assignment.
            get { return MyRowSelectList.Count; }
        }

        /// <summary>
        /// 単一選択時の選択行
        /// </summary>
        public TDImageGroupRowItem RowSelectItem
        {
            // Gives a single item only when exactly one row is selected.
            get
            {
                // Zero rows or two or more rows both return null. For example, with three rows
                // selected the result is null, not the first of them.
                if( MyRowSelectList.Count != 1 )
                {
                    return null;
                }
                return MyRowSelectList[0];
            }
        }

        /// <summary>
        /// 編集中のテキストアイテム
        /// </summary>
        public TDImageGroupTextItem EditTextItem
        {
            get { return MyEditTextItem; }
        }

        /// <summary>
        /// イメージストリップの描画モード
        /// </summary>
        public TDDrawMode ImageStripMode
        {
            // Defaults to TDDrawMode.BlendHalf, which the constructor assigns.
            get { return MyImageStripMode; }
            set { MyImageStripMode = value; }
        }

        /// <summary>
        /// イメージストリップ
        /// </summary>
        public TDDrawImage ImageStrip
        {
            get { return MyImageStrip; }
            set { MyImageStrip = value; }
        }

        /// <summary>
        /// イメージストリップの領域
        /// </summary>
        public Rectangle ImageStripRect
        {
            get { return MyImageStripRect; }
            set { MyImageStripRect = value; }
        }

        /// <summary>
        /// ツールイメージストリップの描画モード
        /// </summary>
        public TDDrawMode ToolImageStripMode
        {
            get { return MyToolImageStripMode; }
            set { MyToolImageStripMode = value; }
        }

        /// <summary>
        /// ツールイメージストリップ
        /// </summary>
        public TDDrawImage ToolImageStrip
        {
            get { return MyToolImageStrip; }
            set { MyToolImageStrip = value; }
        }

        /// <summary>
        /// ツールイメージストリップの領域
        /// </summary>
        public Rectangle ToolImageStripRect
        {
            get { return MyToolImageStripRect; }
            set { MyToolImageStripRect = value; }
        }

        /// <summary>
        /// ツールスライダーの余白
        /// </summary>
        public Padding ToolSliderPadding
        {
            // Read-only. The constructor sets it from ZoomPadding( 27, 7, 5, 7 ).
            get { return MyToolSliderPadding; }
        }

        /// <summary>
        /// ツールスライダーのサイズ
        /// </summary>
        public int ToolSliderSize
        {
            // Read-only. The constructor sets it from ZoomInt32( 6 ).
            get { return MyToolSliderSize; }
        }

        /// <summary>
        /// テキスト編集の背景色
        /// </summary>
        public uint TextEditBackColor
        {
            get { return MyTextEditBackColor; }
            set { MyTextEditBackColor = value; }
        }

        /// <summary>
        /// テキスト編集の枠線色
        /// </summary>
        public uint TextEditBorderColor
        {
            get { return MyTextEditBorderColor; }
            set { MyTextEditBorderColor = value; }
        }

        /// <summary>
        /// プレイヤーで音量を使うかどうか
        /// </summary>
        public bool PlayerUseVolume
        {
            // Besides this setter, the PlayerMode setter also overwrites this flag and the other
            // PlayerUse flags, so a value set here lasts only until the mode is next assigned.
            get { return MyPlayerUseVolume; }
            set { MyPlayerUseVolume = value; }
        }

        /// <summary>
        /// プレイヤーでステップを使うかどうか
        /// </summary>
        public bool PlayerUseStep
        {
            get { return MyPlayerUseStep; }
            set { MyPlayerUseStep = value; }
        }

        /// <summary>
        /// プレイヤーで位置を使うかどうか
        /// </summary>
        public bool PlayerUsePosition
        {
            get { return MyPlayerUsePosition; }
            set { MyPlayerUsePosition = value; }
        }

        /// <summary>
        /// プレイヤーでサムネイルを使うかどうか
        /// </summary>
        public bool PlayerUseThumbnail
        {
            // The PlayerImage setter clears this flag whenever it receives a non-null image.
            get { return MyPlayerUseThumbnail; }
            set { MyPlayerUseThumbnail = value; }
        }

        /// <summary>
        /// プレイヤーの消音
        /// </summary>
        public bool PlayerMute
        {
            // While true, PlayerVolume reads 0.0 but the stored volume index is kept. Assigning
            // PlayerVolume resets this flag to false.
            get { return MyPlayerMute; }
            set { MyPlayerMute = value; }
        }

        /// <summary>
        /// プレイヤーの表示
        /// </summary>
        public bool PlayerShow
        {
            get { return MyPlayerShow; }
            set { MyPlayerShow = value; }
        }

        /// <summary>
        /// プレイヤーのエラー
        /// </summary>
        public bool PlayerError
        {
            get { return MyPlayerError; }
            set { MyPlayerError = value; }
        }

        /// <summary>
        /// プレイヤーのリピート
        /// </summary>
        public bool PlayerRepeat
        {
            // The constructor sets this flag to true.
            get { return MyPlayerRepeat; }
            set { MyPlayerRepeat = value; }
        }

        /// <summary>
        /// プレイヤーの非表示
        /// </summary>
        public bool PlayerHide
        {
            get { return MyPlayerHide; }
            set { MyPlayerHide = value; }
        }

        /// <summary>
        /// プレイヤーの有効
        /// </summary>
        public bool PlayerEnable
        {
            get { return MyPlayerEnable; }
            set { MyPlayerEnable = value; }
        }

        /// <summary>
        /// プレイヤーの原寸表示
        /// </summary>
        public bool PlayerOrginalSize
        {
            get { return MyPlayerOrginalSize; }
            set { MyPlayerOrginalSize = value; }
        }

        /// <summary>
        /// プレイヤー画像の描画モード
        /// </summary>
        public TDDrawMode PlayerImageMode
        {
            get { return MyPlayerImageMode; }
            set { MyPlayerImageMode = value; }
        }

        /// <summary>
        /// プレイヤー画像
        /// </summary>
        public TDDrawImage PlayerImage
        {
            get { return MyPlayerImage; }
            set
            {
                // Clears Lock on the image being replaced before the field changes. This also
                // happens when the same object is assigned again, and the new value's Lock is not
                // touched.
                if( MyPlayerImage != null )
                {
                    MyPlayerImage.Lock = false;
                }

                MyPlayerImage = value;

                // A non-null image switches thumbnail use off. Assigning null leaves
                // MyPlayerUseThumbnail as it was.
                if( value != null )
                {
                    MyPlayerUseThumbnail = false;
                }
            }
        }

        /// <summary>
        /// プレイヤー画像の位置
        /// </summary>
        public Point PlayerImagePosition
        {
            get { return MyPlayerImagePosition; }
            set { MyPlayerImagePosition = value; }
        }

        /// <summary>
        /// プレイヤーのアイテム
        /// </summary>
        public TDImageGroupPlayerItem PlayerItem
        {
            // Read-only, because no setter exists for the player item here.
            get { return MyPlayerItem; }
        }

        /// <summary>
        /// プレイヤーの状態
        /// </summary>
        public TDImageGroupPlayerState PlayerState
        {
            get { return MyPlayerState; }
            set { MyPlayerState = value; }
        }

        /// <summary>
        /// プレイヤーのモード
        /// </summary>
        public TDImageGroupPlayerMode PlayerMode
        {
            get { return MyPlayerMode; }
            set
            {
                // Stores the mode before the switch, so a value that matches no case is still
                // stored, but then leaves every flag and the color index unchanged.
                MyPlayerMode = value;

                // Sets which player parts are active. Image: no volume, step or position. Frames:
                // step and position. Audio: volume, position and audio text. AudioImage: audio
                // text only. Video: volume, step and position.
                switch( value )
                {
                    case TDImageGroupPlayerMode.Image:
                        MyPlayerUseVolume = false;
                        MyPlayerUseStep = false;
                        MyPlayerUsePosition = false;
                        MyPlayerUseAudioText = false;
                        // Copies the per-mode color index into the active index. A later change to
                        // PlayerImageColorIndex, or to any other per-mode index, takes effect only
                        // when PlayerMode is assigned again.
                        MyPlayerColorIndex = MyPlayerImageColorIndex;
                        break;

                    case TDImageGroupPlayerMode.Frames:
                        MyPlayerUseVolume = false;
                        MyPlayerUseStep = true;
                        MyPlayerUsePosition = true;
                        MyPlayerUseAudioText = false;
                        MyPlayerColorIndex = MyPlayerFramesColorIndex;
                        break;

                    case TDImageGroupPlayerMode.Audio:
                        MyPlayerUseVolume = true;
                        MyPlayerUseStep = false;
                        MyPlayerUsePosition = true;
                        MyPlayerUseAudioText = true;
                        MyPlayerColorIndex = MyPlayerAudioColorIndex;
                        break;

                    case TDImageGroupPlayerMode.AudioImage:
                        MyPlayerUseVolume = false;
                        MyPlayerUseStep = false;
                        MyPlayerUsePosition = false;
                        MyPlayerUseAudioText = true;
                        // AudioImage shares the audio color index with Audio. No separate index
                        // exists for it.
                        MyPlayerColorIndex = MyPlayerAudioColorIndex;
                        break;

                    case TDImageGroupPlayerMode.Video:
                        MyPlayerUseVolume = true;
                        MyPlayerUseStep = true;
                        MyPlayerUsePosition = true;
                        MyPlayerUseAudioText = false;
                        MyPlayerColorIndex = MyPlayerVideoColorIndex;
                        break;
                }
            }
        }

        /// <summary>
        /// プレイヤーの再生位置
        /// </summary>
        public long PlayerPosition
        {
            get { return MyPlayerPosition; }
            set
            {
                // In Frames mode the value is a zero-based frame index and the text shows a
                // one-based number. Other modes treat the value as DateTime ticks.
                if( MyPlayerMode == TDImageGroupPlayerMode.Frames )
                {
                    // The frame number is taken before the clamp below. For -5: frameNumber
                    // becomes -4, the stored position becomes 0, frameNumber is clamped to 0, and
                    // the text reads "0". For 0 the text reads "1".
                    long frameNumber = value + 1;

                    if( value < 0 ) value = 0;

                    MyPlayerPosition = value;

                    // The slider follows the position unless the pointer is over the player slider
                    // with a mouse button held, so an update cannot move the slider during a drag.
                    if( MyHoverType != TDImageGroupHoverType.PlayerSlider || MyMouseButton == MouseButtons.None )
                    {
                        MyPlayerSliderPosition = value;
                    }

                    if( frameNumber < 0 ) frameNumber = 0;

                    MyPlayerTextPosition = frameNumber.ToString();
                    // Returns here so the time formatting below is never applied to frame numbers.
                    return;
                }

                // Outside Frames mode the value counts DateTime ticks of 100 ns each. For example,
                // 10,000,000 is one second.
                if( value < 0 ) value = 0;

                MyPlayerPosition = value;

                if( MyHoverType != TDImageGroupHoverType.PlayerSlider || MyMouseButton == MouseButtons.None )
                {
                    MyPlayerSliderPosition = value;
                }

                // The cap comes after the store and the slider update, so only the displayed text
                // is limited to MaxDisplayTime. The stored position stays uncapped.
                if( value > MaxDisplayTime ) value = MaxDisplayTime;

                // Treats the ticks as a time of day from midnight, with formatting that depends on
                // the current culture. Positions beyond one day wrap around in this text.
                MyPlayerTextPosition = new DateTime( value ).ToLongTimeString();
            }
        }

        /// <summary>
        /// プレイヤーの再生時間
        /// </summary>
        public long PlayerDuration
        {
            get { return MyPlayerDuration; }
            set
            {
                // Negative durations are stored as 0.
                if( value < 0 ) value = 0;

                MyPlayerDuration = value;

                if( MyPlayerMode == TDImageGroupPlayerMode.Frames )
                {
                    // In Frames mode the duration shows as a plain count with no +1. A 100-frame
                    // clip therefore shows "100", which matches the text at its last position, 99.
                    MyPlayerTextDuration = value.ToString();
                }
                else
                {
                    // As with PlayerPosition, only the text is capped. MyPlayerDuration keeps the
                    // uncapped value.
                    if( value > MaxDisplayTime ) value = MaxDisplayTime;

                    MyPlayerTextDuration = new DateTime( value ).ToLongTimeString();
                }

                // The width is measured with MyFont at the time of assignment, and changing Font
                // afterwards leaves it as it is.
                MyPlayerTextDurationWidth = this.GetTextWidth( MyFont, MyPlayerTextDuration );
            }
        }

        /// <summary>
        /// プレイヤーのエラーテキスト
        /// </summary>
        public string PlayerTextError
        {
            get { return MyPlayerTextError; }
            set
            {
                MyPlayerTextError = value;
                // Measured once here with the current MyFont. The width is kept next to the text
                // so it does not need measuring again.
                MyPlayerTextErrorWidth = this.GetTextWidth( MyFont, value );
            }
        }

        /// <summary>
        /// プレイヤーのタイトルテキスト
        /// </summary>
        public string PlayerTextTitle
        {
            get { return MyPlayerTextTitle; }
            set
            {
                MyPlayerTextTitle = value;
                // The title width is measured when the title is set, just as for the error text.
                MyPlayerTextTitleWidth = this.GetTextWidth( MyFont, value );
            }
        }

        /// <summary>
        /// プレイヤーのオーディオテキスト
        /// </summary>
        public string[] PlayerAudioTextArray
        {
            get { return MyPlayerAudioTextArray; }
            set
            {
                // Null and an empty array both collapse to null for the text array and the width
                // array, so readers see null, never an empty array.
                if( value == null || value.Length == 0 )
                {
                    MyPlayerAudioTextArray = null;
                    MyPlayerAudioTextWidthArray = null;
                    return;
                }

                MyPlayerAudioTextArray = value;
                // The width array runs parallel to the text array, with the same length and order.
                // Entry i holds the measured width of text i in the current font.
                MyPlayerAudioTextWidthArray = new int[ value.Length ];

                for( int i = 0; i < value.Length; i++ )
                {
                    MyPlayerAudioTextWidthArray[i] = this.GetTextWidth( MyFont, value[i] );
                }
            }
        }

        /// <summary>
        /// プレイヤーの音量 ( 0.0 ～ 1.0 )
        /// </summary>
        public double PlayerVolume
        {
            get
            {
                // Muting reports 0.0 without changing MyPlayerVolumeIndex, so the earlier level is
                // still there when mute is cleared.
                if( MyPlayerMute )
                {
                    return 0.0;
                }
                // Maps index 0 to 5 onto 0.0 to 1.0 in steps of 0.2. For example, index 3 gives
                // 0.6.
                return MyPlayerVolumeIndex / 5.0;
            }
            set
            {
                // Clamps to 0.0 to 1.0 and then quantizes to six levels. Convert.ToInt32 rounds to
                // nearest with ties to even, so 0.5 gives 2.5 and then index 2, and 0.1 gives 0.5
                // and then index 0.
                if( value < 0.0 ) value = 0.0;
                if( value > 1.0 ) value = 1.0;

                // Any assignment clears mute, even an assignment of 0.0.
                MyPlayerMute = false;
                MyPlayerVolumeIndex = Convert.ToInt32( value * 5.0 );
            }
        }

        /// <summary>
        /// プレイヤーの音量インデックス ( 0 ～ 5 )
        /// </summary>
        public int PlayerVolumeIndex
        {
            get { return MyPlayerVolumeIndex; }
            set
            {
                // Clamps to 0 to 5. Unlike PlayerVolume, this setter leaves the mute flag alone.
                if( value < 0 ) value = 0;
                if( value > 5 ) value = 5;

                MyPlayerVolumeIndex = value;
            }
        }

        /// <summary>
        /// プレイヤーの背景色
        /// </summary>
        public uint PlayerColor
        {
            // Indexes MyPlayerBackColorArray with the active index. The constructor creates that
            // array with two entries, so valid indices are 0 and 1.
            get { return MyPlayerBackColorArray[ MyPlayerColorIndex ]; }
        }

        /// <summary>
        /// プレイヤーの背景色インデックス
        /// </summary>
        public int PlayerColorIndex
        {
            get { return MyPlayerColorIndex; }
            set
            {
                // Clamps to the array bounds. With two entries, 7 becomes 1 and -3 becomes 0. The
                // PlayerMode setter overwrites this index with the per-mode value.
                if( value < 0 ) value = 0;
                if( value >= MyPlayerBackColorArray.Length ) value = MyPlayerBackColorArray.Length - 1;

                MyPlayerColorIndex = value;
            }
        }

        /// <summary>
        /// フレーム再生時の背景色インデックス
        /// </summary>
        public int PlayerFramesColorIndex
        {
            get { return MyPlayerFramesColorIndex; }
            set
            {
                // The per-mode indices clamp the same way. They are read only by the PlayerMode
                // setter, which copies them into the active index.
                if( value < 0 ) value = 0;
                if( value >= MyPlayerBackColorArray.Length ) value = MyPlayerBackColorArray.Length - 1;

                MyPlayerFramesColorIndex = value;
            }
        }

        /// <summary>
        /// 画像表示時の背景色インデックス
        /// </summary>
        public int PlayerImageColorIndex
        {
            get { return MyPlayerImageColorIndex; }
            set
            {
                if( value < 0 ) value = 0;
                if( value >= MyPlayerBackColorArray.Length ) value = MyPlayerBackColorArray.Length - 1;

                MyPlayerImageColorIndex = value;
            }
        }

        /// <summary>
        /// オーディオ再生時の背景色インデックス
        /// </summary>
        public int PlayerAudioColorIndex
        {
            get { return MyPlayerAudioColorIndex; }
            set
            {
                if( value < 0 ) value = 0;
                if( value >= MyPlayerBackColorArray.Length ) value = MyPlayerBackColorArray.Length - 1;

                MyPlayerAudioColorIndex = value;
            }
        }

        /// <summary>
        /// ビデオ再生時の背景色インデックス
        /// </summary>
        public int PlayerVideoColorIndex
        {
            get { return MyPlayerVideoColorIndex; }
            set
            {
                // The constructor assigns 1 directly to the field behind this property without the
                // clamp, while the other per-mode indices keep their default of 0.
                if( value < 0 ) value = 0;
                if( value >= MyPlayerBackColorArray.Length ) value = MyPlayerBackColorArray.Length - 1;

                MyPlayerVideoColorIndex = value;
            }
        }

        #endregion

        #region 初期化

        /// <summary>
        /// 静的フィールドを初期化します
        /// </summary>
        static TDImageGroupControl()
        {
            // デフォルトの絵文字イメージ
            MyDefaultSymbolImage = TDGlobalSetting.ZoomImage( Properties.Resources.ImageImageGroupControlSmall, Properties.Resources.ImageImageGroupControlMiddle, Properties.Resources.ImageImageGroupControlLarge, 20, 20 );
        }

        /// <summary>
        /// 初期化します
        /// </summary>
        public TDImageGroupControl()
		{
			//●フィールドの初期化

			MyMoveSelectable = true;
			// All three selection behaviours start enabled.
			MyMultiSelectable = true;
			MySelectable = true;

			MyLanguage = TDDrawControlLanguage.ImageGroupText;
			MyThumbnailHoverIndexY = -1;

			MyImageStripMode = TDDrawMode.BlendHalf;
			// The selection list is created here before any property can read it. RowSelectCount
			// and RowSelectItem depend on it being non-null.
			MyRowSelectList = new List<TDImageGroupRowItem>();
			MyTipItem = new TDTipItem();

			#region 色設定

			MyBackColor						= 0xffffffff;
			
			MyTextColor						= 0xff000000;
			MyGroupTextColor				= 0xff6f81ff;
			
			MyButtonShadowColor				= 0x20000000;

			MyImageBorderColor				= 0xffb0b0b0;
			MyImageShadowColor				= 0x20000000;

			MyTextBackColor					= 0xffffffff;
			MyTextBorderColor				= 0xffd0d0d0;

			MyTextEditBorderColor			= 0xffc0c0c0;
			MyTextEditBackColor				= 0xffffffd0;

			MyTextShadowColor				= 0x20000000;

			MyPreviewTextBackColor			= 0xffffffdb;
			MyPreviewTextShadowColor		= 0x20000000;
			MyPreviewTextColor				= 0xff000000;
			MyPreviewTextBorderColor		= 0xffc0c0c0;
			MyPreviewImageBorderColor		= 0xffb0b0b0;
			MyPreviewImageShadowColor		= 0x20000000;
			MyPreviewImageBackColor			= 0xc0ffffff;

			MyToolSliderColor				= 0xffd0d0d0;

			MyHoverColor					= 0xffe3e7ff;
			MyHoverBorderColor				= 0xffb0d0ff;

			MySelectColor					= 0xffb0c8ff;
			MySelectBorderColor				= 0xff98a8ff;

			MySelectRectColor				= 0xff000000;

			MyHoverSelectColor				= 0xffd0ddff;
			MyHoverSelectBorderColor		= 0xffa0b0ff;

			MyMoveRegionColor				= 0xfff6f6f6;
			MyMoveRegionBorderColor			= 0xfff2f2f2;

			MySelectRegionColor				= 0xfff8f8f8;
			MySelectRegionBorderColor		= 0xfff4f4f4;

			MyToolBackColor					= 0xfff4f4f4;

			MyListBorderColorA				= 0x60000000;
			MyListBorderColorB				= 0x10000000;

			MyPlayerTextColor				= 0xffe0ffe0;
			MyPlayerTextBackColor			= 0xe060d060;

			MyPlayerSliderColor				= 0xc0a0ffa0;
			MyPlayerSliderBackColor			= 0xc060d060;
			MyPlayerSliderBorderColor		= 0xff00a000;

			#endregion

			MyEnabled						= true;

			// The timer is the Windows Forms timer, so Tick runs on the UI thread. It is not
			// started here and keeps its default interval.
			MyTimer							= new Timer();
			MyTimer.Tick					+= Timer_Tick;

			MyPreviewStartTime				= 1000;

			// Every size passes through a TDGlobalSetting zoom helper, so pixel sizes scale with
			// the global setting and not with these literal values.
			MyPreviewPadding				= TDGlobalSetting.ZoomPadding( 30, 50, 30, 50 );
			MyPreviewMinimumSize			= TDGlobalSetting.ZoomSize( 70, 70 );
			MyPreviewTextPadding			= TDGlobalSetting.ZoomPadding( 10, 5, 10, 5 );
			MyPreviewShadowLocation			= TDGlobalSetting.ZoomPoint( 10, 10 );
			MyPreviewTextLocation			= TDGlobalSetting.ZoomPoint( -15, -30 );
			MyPreviewTextShadowLocation		= TDGlobalSetting.ZoomPoint( 5, 5 );
			MyPreviewAlphaBorderSize		= TDGlobalSetting.ZoomInt32( 10 );

			// Must stay ahead of every line that uses MyFont.Height or GetTextWidth further down.
			// The group, tool, column, list, thumbnail and player-slider heights all derive from
			// it.
			MyFont							= TDDrawFont.MenuFont;

			MyBorderSize					= TDGlobalSetting.ZoomInt32Min( 1 );
			MyHoverSize						= TDGlobalSetting.ZoomInt32Min( 1 );
			MyImageShadow					= TDGlobalSetting.ZoomInt32( 3 );
			MyTextShadow					= TDGlobalSetting.ZoomInt32( 2 );
			MyItemButtonShadow				= TDGlobalSetting.ZoomInt32( 2 );
			MyMoveRegionWidth				= TDGlobalSetting.ZoomInt32( 20 );
			MySelectRegionWidth				= TDGlobalSetting.ZoomInt32( 20 );
			// Group content starts after the move region and the select region. If both zoom to
			// 20, MyGroupPosX is 40.
			MyGroupPosX						= MyMoveRegionWidth + MySelectRegionWidth;

			MyControlImageStrip				= MyDefaultSymbolImage;
			MyControlImageStripSize			= TDGlobalSetting.ZoomSize( 20, 20 );

			MyGroupTextPadding				= TDGlobalSetting.ZoomPadding( 20, 5, 20, 5 );
			// Group height is the font height plus the vertical padding, which is 5 + 5 before
			// zoom. The scroll steps below reuse it.
			MyGroupHeight					= MyFont.Height + MyGroupTextPadding.Vertical;
			MyToolHeight					= MyFont.Height + TDGlobalSetting.ZoomInt32( 10 );

			// Insets the image 3 (zoomed) from the left and centers it vertically with a 1-pixel
			// downward nudge. With a group height of 30 and an image height of 20: (30 - 20) / 2 +
			// 1 = 6.
			MyGroupButtonImageLocation		= new Point(
				TDGlobalSetting.ZoomInt32( 3 ),
				( MyGroupHeight - MyControlImageStripSize.Height ) / 2 + 1 );

			// The button is the image width plus the X inset on both sides. For example, 20 + 3 *
			// 2 = 26, which makes MyGroupWidth five buttons, or 130.
			MyGroupButtonWidth				= MyControlImageStripSize.Width + MyGroupButtonImageLocation.X * 2;
			MyGroupWidth					= MyGroupButtonWidth * 5;
			MyGroupBorderSize				= TDGlobalSetting.ZoomInt32Min( 1 );

			MyPageButtonSize				= TDGlobalSetting.ZoomSize( 23, 21 );
			MyPageButtonLocation			= TDGlobalSetting.ZoomPointMin( 1, 1 );
			MyPageButtonShadowSize			= TDGlobalSetting.ZoomInt32( 4 );

			// Centers the image in the page button using integer division. With 23x21 and 20x20: X
			// = 3 / 2 + 1 = 2, and Y = 1 / 2 = 0.
			MyPageImageLocation		= new Point(
				( MyPageButtonSize.Width - MyControlImageStripSize.Width ) / 2 + 1,
				( MyPageButtonSize.Height - MyControlImageStripSize.Height ) / 2 );

			MyColumnItemHeight				= MyFont.Height + TDGlobalSetting.ZoomInt32( 9 );
			MyColumnTextLeft				= TDGlobalSetting.ZoomInt32( 10 );
			MyColumnTextRight				= TDGlobalSetting.ZoomInt32( 10 );
			MyColumnTextHorizontal			= TDGlobalSetting.ZoomInt32( 20 );
			// A column can never be narrower than its combined text margins plus 5 (zoomed).
			MyColumnMinWidth				= MyColumnTextHorizontal + TDGlobalSetting.ZoomInt32( 5 );
			MyColumnSortImageLocation		= TDGlobalSetting.ZoomPoint( 2, 3 );
			MyColumnSortWidth				= TDGlobalSetting.ZoomInt32( 15 );
			MyColumnSizeDistance			= TDGlobalSetting.ZoomInt32( 5 );
			MyColumnBorderSize				= TDGlobalSetting.ZoomInt32Min( 1 );

			MyListBorderPadding				= TDGlobalSetting.ZoomPaddingMin( 1, 1, 1, 1 );
			MyListImagePadding				= TDGlobalSetting.ZoomPadding( 10, 10, 10, 10 );
			MyListTextPadding				= TDGlobalSetting.ZoomPadding( 10, 5, 10, 5 );
			MyListTextHeight				= MyFont.Height + TDGlobalSetting.ZoomInt32( 8 );
			MyListTextLeft					= TDGlobalSetting.ZoomInt32( 5 );
			MyListTextRight					= TDGlobalSetting.ZoomInt32( 5 );
			MyListTextHorizontal			= TDGlobalSetting.ZoomInt32( 10 );
			MyListTextDistanceY				= TDGlobalSetting.ZoomInt32( 2 );
			MyListPreviewButtonLeft			= TDGlobalSetting.ZoomInt32( 3 );
			MyListPreviewButtonBottom		= TDGlobalSetting.ZoomInt32( 4 );
			MyListOpenButtonRight			= TDGlobalSetting.ZoomInt32( 4 );
			MyListOpenButtonBottom			= TDGlobalSetting.ZoomInt32( 4 );

			MyThumbnailBorderPadding		= TDGlobalSetting.ZoomPaddingMin( 1, 1, 1, 1 );
			MyThumbnailImagePadding			= TDGlobalSetting.ZoomPadding( 10, 10, 10, 10 );
			MyThumbnailTextPadding			= TDGlobalSetting.ZoomPadding( 5, 5, 5, 0 );
			MyThumbnailTextHeight			= MyFont.Height + TDGlobalSetting.ZoomInt32( 4 );
			MyThumbnailTextLeft				= TDGlobalSetting.ZoomInt32( 5 );
			MyThumbnailTextRight			= TDGlobalSetting.ZoomInt32( 5 );
			MyThumbnailTextHorizontal		= TDGlobalSetting.ZoomInt32( 10 );
			MyThumbnailPreviewButtonLeft	= TDGlobalSetting.ZoomInt32( 3 );
			MyThumbnailPreviewButtonBottom	= TDGlobalSetting.ZoomInt32( 4 );
			MyThumbnailOpenButtonRight		= TDGlobalSetting.ZoomInt32( 4 );
			MyThumbnailOpenButtonBottom		= TDGlobalSetting.ZoomInt32( 4 );

			MyToolSliderPadding				= TDGlobalSetting.ZoomPadding( 27, 7, 5, 7 );
			MyToolSliderSize				= TDGlobalSetting.ZoomInt32( 6 );
			MyToolBorderSize				= TDGlobalSetting.ZoomInt32( 1 );
			// Centers the tool button image vertically in a tool row, whose height is the font
			// height plus 10 (zoomed).
			MyToolButtonImageY				= ( MyToolHeight - MyControlImageStripSize.Height ) / 2;
			
			MySelectCountTextPadding		= TDGlobalSetting.ZoomPadding( 10, 5, 10, 5 );
			MySelectCountShadowSize			= TDGlobalSetting.ZoomInt32( 5 );

			//●リスト初期化

			MyItemList = new List<TDImageGroupItem>();

			// Scroll buttons and the mouse wheel both move by one group header height.
			ButtonStepY = MyGroupHeight;
			WheelStepY = MyGroupHeight;

			//●プレイヤー初期化

			MyPlayerImageStrip				= TDGlobalSetting.ZoomImage( Properties.Resources.ImageImageGroupPlayerSmall, Properties.Resources.ImageImageGroupPlayerMiddle, Properties.Resources.ImageImageGroupPlayerLarge, 10, 30 );
			MyPlayerImageStrip.ChangedAlpha( 255, 192 );

			MyPlayerSymbolStrip				= TDGlobalSetting.ZoomImage( Properties.Resources.ImageImageGroupSymbolSmall, Properties.Resources.ImageImageGroupSymbolMiddle, Properties.Resources.ImageImageGroupSymbolLarge, 16, 16 );
			MyPlayerSymbolStripRect			= TDGlobalSetting.ZoomRectangle( 2, 7, 16, 16 );

			MyPlayerBackColorRect			= TDGlobalSetting.ZoomRectangle( 5, 10, 10, 10 );

			MyPlayerRepeat					= true;
			MyPlayerVolumeIndex				= 5;

			MyPlayerImageStripHeight		= TDGlobalSetting.ZoomInt32( 30 );
			MyPlayerButtonWidth				= TDGlobalSetting.ZoomInt32( 10 ) * 2;
			MyPlayerBorderWidth				= TDGlobalSetting.ZoomInt32( 10 );
			MyPlayerSeperatorWidth			= TDGlobalSetting.ZoomInt32( 10 );
			MyPlayerTextPadding				= TDGlobalSetting.ZoomPadding( 5, 3, 5, 3 );
			// The slider bar height is the font height plus the vertical text padding, so player
			// text fits inside it.
			MyPlayerSliderBarHeight			= MyFont.Height + MyPlayerTextPadding.Vertical;
			MyPlayerImagePadding			= TDGlobalSetting.ZoomPadding( 10, 5, 10, 5 );
			MyPlayerToolBarDistance			= TDGlobalSetting.ZoomInt32( 5 );
			MyPlayerAudioTextDistance		= TDGlobalSetting.ZoomInt32( 10 );
			MyPlayerSliderMouseDistanceX	= TDGlobalSetting.ZoomInt32( 5 );
			// Only the video index gets a non-zero start. The image, frames and audio indices keep
			// 0, so video uses the second background color and the other modes use the first.
			MyPlayerVideoColorIndex			= 1;
			// The index setters clamp against this array, so changing its length changes the valid
			// range of every color index property. No PlayerMode is assigned here, so
			// MyPlayerColorIndex stays at its default until the mode is first set.
			MyPlayerBackColorArray			= new uint[] { 0xffffffff, 0xff000000 };
			// DateTime(0) formats as midnight in the current culture, so both texts start as a
			// zero time rather than being empty.
			MyPlayerTextDuration			= new DateTime(0).ToLongTimeString();
			MyPlayerTextPosition			= new DateTime(0).ToLongTimeString();
			// Only the duration width is measured up front. The position text has no stored width
			// here.
			MyPlayerTextDurationWidth		= this.GetTextWidth( MyFont, MyPlayerTextDuration );

			// Runs last, after every color and size field has been assigned.
			MakeGroupColor();
			MakeToolColor();
			MakePageColor();
		}

		#endregion
	}
}
