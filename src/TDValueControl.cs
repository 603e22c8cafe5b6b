/*
 * Holds one value of a type chosen by a TypeCode, shows it as a single line of drawn text, and
 * lets the user edit it by typing, dragging a selection, using the clipboard, clicking step
 * buttons, turning the mouse wheel, or pressing the min, max and default buttons to the right of
 * the text. SetValue and SetFormat set the type, range, step, allowed characters and maximum
 * length. Edits change only MyText, whose pixel width and horizontal scroll are tracked in
 * MyTextRect and MyScrollMax. Each edit is re-checked by SetErrorText, whose ChangedEvent and
 * ChangingEvent handlers may override the error flag, and CloseEntry alone parses the text back
 * into MyValue and raises ValueEvent and LostFocusEvent. Step buttons and the wheel bypass the
 * text and change MyValue through SetStepValue and the per-type helpers, which clamp to the range.
 * Every repaint goes to PaintEvent when a handler is attached, and otherwise to the base class
 * drawing calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
    /// <summary>
    /// TDDraw값 입력제어
    /// </summary>
    public class TDValueControl : TDDrawControl
    {
        /// <summary>
        /// 단위증감변화 핸들러
        /// </summary>
        /// <param name="Down">증감방향</param>
        /// <param name="Value">값</param>
        public delegate void ChangedStepHandler( bool Down, object Value );

        /// <summary>
        /// 값변화 핸들러
        /// </summary>
        /// <param name="Value">변화된 값</param>
        /// <param name="Error">오류 여부</param>
        public delegate void ChangedHandler( object Value, ref bool Error );

        /// <summary>
        /// 값변경 핸들러
        /// </summary>
        /// <param name="Sender">발생자</param>
        /// <param name="Value">변경된 값</param>
        /// <param name="Error">오류 여부</param>
        public delegate void ChangingHandler( TDValueControl Sender, object Value, ref bool Error );

        /// <summary>
        /// 제어 비활성화 핸들러
        /// </summary>
        /// <param name="NewValue">값변경 여부</param>
        /// <param name="Value">입력된 값</param>
        public delegate void LostFocusHandler( bool NewValue, object Value );

        /// <summary>
        /// 그리기 핸들러
        /// </summary>
        public delegate void PaintHandler();

        /// <summary>
        /// 단계증감 핸들러
        /// </summary>
        /// <param name="Ended">증감 종료 여부</param>
        /// <param name="Sender">발생자</param>
        /// <param name="Value">값</param>
        public delegate void StepHandler( bool Ended, TDValueControl Sender, object Value );

        /// <summary>
        /// 값 확정 핸들러
        /// </summary>
        /// <param name="Sender">발생자</param>
        /// <param name="Value">값</param>
        public delegate void ValueHandler( TDValueControl Sender, object Value );

        /// <summary>
        /// 필드없음 번호
        /// </summary>
        protected const int IndexNothing = -1;

        /// <summary>
        /// 양 방향 단계버튼번호
        /// </summary>
        protected const int IndexButtonPosStep = 0;

        /// <summary>
        /// 음 방향 단계버튼 번호
        /// </summary>
        protected const int IndexButtonNegStep = 1;

        /// <summary>
        /// 최소값 버튼 번호
        /// </summary>
        protected const int IndexButtonMin = 2;

        /// <summary>
        /// 최대값 버튼 번호
        /// </summary>
        protected const int IndexButtonMax = 3;

        /// <summary>
        /// 선택 버튼 번호
        /// </summary>
        protected const int IndexButtonSelect = 4;

        /// <summary>
        /// 초기값 버튼 번호
        /// </summary>
        protected const int IndexButtonValue = 5;

        /// <summary>
        /// 텍스트 번호
        /// </summary>
        protected const int IndexText = 6;

        /// <summary>
        /// 테두리 번호
        /// </summary>
        protected const int IndexBorder = 7;

        /// <summary>
        /// 디폴트 버튼이미지
        /// </summary>
        protected static TDDrawImage MyDefaultSymbolImage;

        /// <summary>
        /// 필드번호
        /// </summary>
        protected int MyFieldIndex;

        /// <summary>
        /// 필드활성화 여부
        /// </summary>
        protected bool[] MyButtonEnable;

        /// <summary>
        /// 필드 가시화여부
        /// </summary>
        protected bool[] MyButtonVisible;

        /// <summary>
        /// 문자열
        /// </summary>
        protected string MyText;

        /// <summary>
        /// 폰트
        /// </summary>
        protected TDDrawFont MyFont;

        /// <summary>
        /// 폭
        /// </summary>
        protected int MyWidth;

        /// <summary>
        /// 높이
        /// </summary>
        protected int MyHeight;

        /// <summary>
        /// 백그라운드 색상
        /// </summary>
        protected uint MyBackColor;

        /// <summary>
        /// 읽기전용 백그라운드 색상
        /// </summary>
        protected uint MyReadOnlyColor;

        /// <summary>
        /// 선택된 백그라운드 색상
        /// </summary>
        protected uint MyBackSelectColor;

        /// <summary>
        /// 텍스트 색상
        /// </summary>
        protected uint MyTextColor;

        /// <summary>
        /// 선택된 텍스트 색상
        /// </summary>
        protected uint MyTextSelectColor;

        /// <summary>
        /// 비활성화 텍스트 색상
        /// </summary>
        protected uint MyTextDisableColor;

        /// <summary>
        /// 끝 색상
        /// </summary>
        protected uint MyBorderColor;

        /// <summary>
        /// 오류 색상
        /// </summary>
        protected uint MyErrorColor;

        /// <summary>
        /// 누름 색상
        /// </summary>
        protected uint MyPressColor;

        /// <summary>
        /// 비활성 색상
        /// </summary>
        protected uint MyDisableColor;

        /// <summary>
        /// 호버 시작 색상
        /// </summary>
        protected uint MyHoverBeginColor;

        /// <summary>
        /// 호버 종료 색상
        /// </summary>
        protected uint MyHoverEndColor;

        /// <summary>
        /// 호버 가운데 색상
        /// </summary>
        protected uint MyHoverMiddleColor;

        /// <summary>
        /// 위쪽 호버 색상 배열
        /// </summary>
        protected uint[] MyHoverTopColorArray;

        /// <summary>
        /// 아래쪽 호버 색상 배열
        /// </summary>
        protected uint[] MyHoverBottomColorArray;

        /// <summary>
        /// 문자열 그리기 사각형
        /// </summary>
        protected Rectangle MyTextRect;

        /// <summary>
        /// 캐럿 활성화 여부
        /// </summary>
        protected bool MyShowCaret;

        /// <summary>
        /// 캐럿 X 위치
        /// </summary>
        protected int MyCaretPosX;

        /// <summary>
        /// 캐럿 문자 위치
        /// </summary>
        protected int MyCaretIndex;

        /// <summary>
        /// 선택된 텍스트 컨트롤 X 위치
        /// </summary>
        protected int MySelectPosX;

        /// <summary>
        /// 선택 시작 문자 X 위치
        /// </summary>
        protected int MySelectStartPosX;

        /// <summary>
        /// 선택 폭
        /// </summary>
        protected int MySelectWidth;

        /// <summary>
        /// 선택된 시작 텍스트 위치
        /// </summary>
        protected int MySelectIndex;

        /// <summary>
        /// 선택 시작 문자 위치
        /// </summary>
        protected int MySelectStartIndex;

        /// <summary>
        /// 선택된 문자 길이
        /// </summary>
        protected int MySelectLength;

        /// <summary>
        /// 스크롤 생신 최대값
        /// </summary>
        protected int MyScrollMax;

        /// <summary>
        /// 텍스트 최대 길이
        /// 0이면 입력불가
        /// 입력 가능 형식 체크를 위해서 쓴다.
        /// </summary>
        protected int MyTextMaxLength;

        /// <summary>
        /// 단계버튼 양방향 여부
        /// true이면 양방향 false이면 음방향 증감
        /// </summary>
        protected bool MyStepPos;

        /// <summary>
        /// 단계변화 여부
        /// </summary>
        protected bool MyStepChanged;

        /// <summary>
        /// 캐럿 타이머
        /// </summary>
        protected Timer MyTimerCaret;

        /// <summary>
        /// 스크롤 타이머
        /// </summary>
        protected Timer MyTimerScroll;

        /// <summary>
        /// 단계버튼 타이머
        /// </summary>
        protected Timer MyTimerStep;

        /// <summary>
        /// 마우스 휠이벤트를 다수 처리하지 않기 위한 타이머
        /// </summary>
        protected Timer MyTimerWheel;

        /// <summary>
        /// 테두리 여백
        /// </summary>
        protected Padding MyBorderPadding;

        /// <summary>
        /// 텍스트 여백
        /// </summary>
        protected Padding MyTextPadding;

        /// <summary>
        /// 값코드
        /// </summary>
        protected TypeCode MyCode;

        /// <summary>
        /// 값
        /// </summary>
        protected object MyValue;

        /// <summary>
        /// 초기값
        /// </summary>
        protected object MyValueDefault;

        /// <summary>
        /// 최소값
        /// </summary>
        protected object MyValueMin;

        /// <summary>
        /// 최대값
        /// </summary>
        protected object MyValueMax;

        /// <summary>
        /// 단계값
        /// </summary>
        protected object MyValueStep;

        /// <summary>
        /// 에러상태
        /// </summary>
        protected bool MyError;

        /// <summary>
        /// 엔터키 사용 여부
        /// true이면 엔터키를 누를 경우에만 값이 변한다.
        /// </summary>
        protected bool MyUsePressEnter;

        /// <summary>
        /// 16진수 입력 사용 여부
        /// </summary>
        protected bool MyUseHexadecimal;

        /// <summary>
        /// 입력 비활성화 여부
        /// </summary>
        protected bool MyUseReadOnly;

        /// <summary>
        /// String 만 적용
        /// 널값을 허용할지 여부
        /// </summary>
        protected bool MyUseStringEmpty;

        /// <summary>
        /// String만 적용
        /// 문자 입력형식을 사용할지 여부
        /// </summary>
        protected bool MyUseFormatLetter;

        /// <summary>
        /// String만 적용
        /// 입력 형식
        /// </summary>
        protected string MyFormatString;

        /// <summary>
        /// 부가기능 버튼 이미지
        /// </summary>
        protected TDDrawImage MySymbolImage;

        /// <summary>
        /// 부가기능 버튼 영역
        /// </summary>
        protected Rectangle MySymbolRect;

        /// <summary>
        /// 최소 크기
        /// 0이면 무시
        /// </summary>
        protected Size MyMinSize;

        /// <summary>
        /// 툴팁
        /// </summary>
        protected TDTipItem MyTipItem;

        /// <summary>
        /// 언어
        /// </summary>
        protected string[] MyLanguage;

        /// <summary>
        /// 단계변화 이벤트
        /// </summary>
        public event ChangedStepHandler ChangedStepEvent;

        /// <summary>
        /// 값변화 이벤트
        /// </summary>
        public event ChangedHandler ChangedEvent;

        /// <summary>
        /// 값변경 사용자 오류 확인 이벤트
        /// </summary>
        public event ChangingHandler ChangingEvent;

        /// <summary>
        /// 제어 비활성화 이벤트
        /// </summary>
        public event LostFocusHandler LostFocusEvent;

        /// <summary>
        /// 값 확정 이벤트
        /// </summary>
        public event ValueHandler ValueEvent;

        /// <summary>
        /// 단계증감 이벤트
        /// </summary>
        public event StepHandler StepEvent;

        /// <summary>
        /// 그리기 이벤트
        /// </summary>
        public event PaintHandler PaintEvent;

        /// <summary>
        /// 사용여부
        /// </summary>
        public bool Enabled
        {
            set
            {
                MyEnabled = value;
            }
            get
            {
                return MyEnabled;
            }
        }

        /// <summary>
        /// 오류 여부
        /// </summary>
        public bool Error
        {
            set
            {
                // Only stores the flag. OnPaint picks the error background from it, CloseEntry
                // refuses to commit the text while it is set, and SetErrorText overwrites it on
                // the next edit.
                MyError = value;
            }
            get
            {
                return MyError;
            }
        }

        /// <summary>
        /// 널값 허용여부
        /// true이면 널값을 허용하고 폭이 0이된다.
        /// String자료형만 적용
        /// </summary>
        public bool UseStringEmpty
        {
            set
            {
                // Read by SetErrorText for String values: while it is false, an empty text is
                // flagged as an error.
                MyUseStringEmpty = value;
            }
            get
            {
                return MyUseStringEmpty;
            }
        }

        /// <summary>
        /// 16진수 값으로 표시할 경우인지 확인
        /// </summary>
        public bool UseHexadecimal
        {
            get
            {
                // Set only through SetFormat, and SetValue passes true there only for Byte,
                // UInt16, UInt32 and UInt64, so only these types ever show and parse the 0x form.
                return MyUseHexadecimal;
            }
        }

        /// <summary>
        /// 편집기능 비활성화 여부
        /// </summary>
        public bool UseReadOnly
        {
            get
            {
                // Set only through SetFormat. While it is true, OnKeyPress ignores typing, Ctrl+X
                // and Ctrl+V are refused, and of the buttons only select stays enabled.
                return MyUseReadOnly;
            }
        }

        /// <summary>
        /// 엔터키 사용 여부
        /// </summary>
        public bool UsePressEnter
        {
            set
            {
                // Passed as the cancel flag in OnLostFocus. When true, moving focus away throws
                // the typed text away, so only Enter or a button commits it; when false, moving
                // focus away commits it.
                MyUsePressEnter = value;
            }
            get
            {
                return MyUsePressEnter;
            }
        }

        /// <summary>
        /// 문자열 형식을 사용할지 여부
        /// </summary>
        public bool UseFormatLetter
        {
            set
            {
                // For String values this switches CheckChar from treating MyFormatString as a set
                // of forbidden characters to treating it as the only allowed set.
                MyUseFormatLetter = value;
            }
            get
            {
                return MyUseFormatLetter;
            }
        }

        /// <summary>
        /// 백그라운드 색상
        /// </summary>
        public uint BackColor
        {
            set
            {
                // Colour setters only store the value; nothing is repainted until the next paint
                // request.
                MyBackColor = value;
            }
            get
            {
                return MyBackColor;
            }
        }

        /// <summary>
        /// 읽기전용 백그라운드 색상
        /// </summary>
        public uint BackColorReadOnly
        {
            set
            {
                MyReadOnlyColor = value;
            }
            get
            {
                return MyReadOnlyColor;
            }
        }

        /// <summary>
        /// 선택된 백그라운드 색상
        /// </summary>
        public uint BackSelectColor
        {
            set
            {
                MyBackSelectColor = value;
            }
            get
            {
                return MyBackSelectColor;
            }
        }

        /// <summary>
        /// 테두리 색상
        /// </summary>
        public uint BorderColor
        {
            set
            {
                MyBorderColor = value;
            }
            get
            {
                return MyBorderColor;
            }
        }

        /// <summary>
        /// 비활성화 색상
        /// </summary>
        public uint DisableColor
        {
            set
            {
                MyDisableColor = value;
            }
            get
            {
                return MyDisableColor;
            }
        }

        /// <summary>
        /// 누름 색상
        /// </summary>
        public uint PressColor
        {
            set
            {
                MyPressColor = value;
            }
            get
            {
                return MyPressColor;
            }
        }

        /// <summary>
        /// 오류 색상
        /// </summary>
        public uint ErrorColor
        {
            set
            {
                MyErrorColor = value;
            }
            get
            {
                return MyErrorColor;
            }
        }

        /// <summary>
        /// 텍스트 색상
        /// </summary>
        public uint TextColor
        {
            set
            {
                MyTextColor = value;
            }
            get
            {
                return MyTextColor;
            }
        }
        
        /// <summary>
        /// 선택된 텍스트 색상
        /// </summary>
        public uint TextSelectColor
        {
            set
            {
                MyTextSelectColor = value;
            }
            get
            {
                return MyTextSelectColor;
            }
        }

        /// <summary>
        /// 텍스트 최대 길이
        /// 0이면 입력불가
        /// 입력 가능 형식 체크를 위해서 쓴다.
        /// </summary>
        public int TextMaxLength
        {
            set
            {
                // Zero makes OnKeyPress, KeyCut and KeyInsert refuse input and makes CloseEntry
                // skip both parsing the text and rebuilding it from the value.
                MyTextMaxLength = value;
            }
            get
            {
                return MyTextMaxLength;
            }
        }

        /// <summary>
        /// 텍스트 여백
        /// </summary>
        public Padding TextPadding
        {
            set
            {
                // The text origin jumps to the new padding, which also drops any horizontal
                // scroll, and the scroll limit is recomputed because it depends on the right
                // padding.
                MyTextPadding = value;
                MyTextRect.X = MyTextPadding.Left;
                MyTextRect.Y = MyTextPadding.Top;
                SetScrollMax();
            }
            get
            {
                return MyTextPadding;
            }
        }

        /// <summary>
        /// 텍스트 폭
        /// </summary>
        public int TextWidth
        {
            get
            {
                return MyTextRect.Width;
            }
        }

        /// <summary>
        /// 텍스트 높이
        /// </summary>
        public int TextHeight
        {
            get
            {
                return MyTextRect.Height;
            }
        }

        /// <summary>
        /// 텍스트 크기
        /// </summary>
        public Size TextSize
        {
            get
            {
                return MyTextRect.Size;
            }
        }

        /// <summary>
        /// 테두리 여백
        /// </summary>
        public Padding BorderPadding
        {
            set
            {
                // Only stores the padding. Unlike TextPadding, the hover gradients, text padding
                // and scroll limit are not recalculated here.
                MyBorderPadding = value;
            }
            get
            {
                return MyBorderPadding;
            }
        }

        /// <summary>
        /// 테두리 여백 왼쪽
        /// </summary>
        public int BorderLeft
        {
            set
            {
                // Padding is a struct held in a field, so setting one side changes the stored
                // value in place.
                MyBorderPadding.Left = value;
            }
            get
            {
                return MyBorderPadding.Left;
            }
        }

        /// <summary>
        /// 테두리 여백 오른쪽
        /// </summary>
        public int BorderRight
        {
            set
            {
                MyBorderPadding.Right = value;
            }
            get
            {
                return MyBorderPadding.Right;
            }
        }

        /// <summary>
        /// 테두리 여백 위쪽
        /// </summary>
        public int BorderTop
        {
            set
            {
                MyBorderPadding.Top = value;
            }
            get
            {
                return MyBorderPadding.Top;
            }
        }

        /// <summary>
        /// 테두리 여백 아래쪽
        /// </summary>
        public int BorderBottom
        {
            set
            {
                MyBorderPadding.Bottom = value;
            }
            get
            {
                return MyBorderPadding.Bottom;
            }
        }

        /// <summary>
        /// 폭
        /// </summary>
        public int Width
        {
            set
            {
                // The scroll limit depends on the width, so it is refreshed here. OnResize later
                // replaces MyWidth with the display rectangle width.
                MyWidth = value;
                SetScrollMax();
            }
            get
            {
                return MyWidth;
            }
        }

        /// <summary>
        /// 높이
        /// </summary>
        public int Height
        {
            set
            {
                // The symbol is centred on the assumption that it is 16 pixels tall; for example,
                // height 26 gives Y = (26 - 16) / 2 = 5. The hover gradient arrays are not rebuilt
                // here.
                MyHeight = value;
                MySymbolRect.Y = ( MyHeight - 16 ) / 2;
            }
            get
            {
                return MyHeight;
            }
        }

        /// <summary>
        /// 전체 크기
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size( MyWidth, MyHeight );
            }
        }

        /// <summary>
        /// 최소 크기
        /// 0이면 무시
        /// </summary>
        public Size MinSize
        {
            set
            {
                // Applied only in OnResize, which never lets the width or height drop below these
                // values.
                MyMinSize = value;
            }
            get
            {
                return MyMinSize;
            }
        }

        /// <summary>
        /// 값코드
        /// </summary>
        public TypeCode ValueCode
        {
            get
            {
                return MyCode;
            }
        }

        /// <summary>
        /// 값
        /// </summary>
        public object Value
        {
            set
            {
                // Stores the object as given, without converting it to MyCode, then rebuilds the
                // text and its width. No validation, range check or event runs on this path.
                MyValue = value;
                SetValueText( value, MyCode );
            }
            get
            {
                return MyValue;
            }
        }

        /// <summary>
        /// 최소값
        /// </summary>
        public object ValueMin
        {
            get
            {
                return MyValueMin;
            }
        }

        /// <summary>
        /// 최대값
        /// </summary>
        public object ValueMax
        {
            get
            {
                return MyValueMax;
            }
        }

        /// <summary>
        /// 초기값
        /// </summary>
        public object ValueDefault
        {
            get
            {
                return MyValueDefault;
            }
        }

        /// <summary>
        /// 폰트
        /// </summary>
        public TDDrawFont Font
        {
            set
            {
                // A null font falls back to the menu font, so later width measurements always have
                // a font to measure with.
                if( value == null ) {
                    value = TDDrawFont.MenuFont;
                }

                MyFont = value;
                // The text width and height are measured again with the new font, and the scroll
                // limit follows from the new width.
                MyTextRect.Width = MyFont.GetTextWidth( MyText );
                MyTextRect.Height = MyFont.Height;
                SetScrollMax();
            }
            get
            {
                return MyFont;
            }
        }

        /// <summary>
        /// 문자열 형식
        /// </summary>
        public string FormatString
        {
            set
            {
                MyFormatString = value;
            }
            get
            {
                return MyFormatString;
            }
        }

        /// <summary>
        /// 버튼 이미지
        /// </summary>
        public TDDrawImage SymbolImage
        {
            set
            {
                // Null restores the shared image built in the static constructor.
                if( value == null ) {
                    value = MyDefaultSymbolImage;
                }

                MySymbolImage = value;
            }
            get
            {
                return MySymbolImage;
            }
        }

        /// <summary>
        /// 버튼 영역
        /// </summary>
        public Rectangle SymbolRect
        {
            set
            {
                // The caller's Y is replaced so the symbol is centred vertically in the control
                // height. X and the size are kept; X is the gap before the first button, used both
                // in GetFieldIndex and in OnPaint.
                MySymbolRect = value;
                MySymbolRect.Y = ( MyHeight - MySymbolRect.Height ) / 2;
            }
            get
            {
                return MySymbolRect;
            }
        }

        /// <summary>
        /// 값 목록 선택시 인덱스
        /// </summary>
        public int Index
        {
            set;
            get;
        }

        /// <summary>
        /// static 생성자
        /// </summary>
        static TDValueControl()
        {
            // Passes three sizes of the same image and a 16 by 16 base size to the global zoom
            // helper. The result is shared by every instance as its default symbol image strip.
            MyDefaultSymbolImage
                = TDGlobalSetting.ZoomImage( Properties.Resources.ImageValueControlSmall,
                                             Properties.Resources.ImageValueControlMiddle,
                                             Properties.Resources.ImageValueControlLarge, 16, 16 );
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public TDValueControl()
        {
            // The base values below go through the zoom helpers. A 75-pixel right border leaves
            // room for the button strip, and an 80-pixel right text padding keeps the text out of
            // it.
            MyUseDoubleClick = true;

            MyUsePressEnter = true;

            MyTextColor = 0xff000000;
            MyTextSelectColor = 0xffffffff;
            MyTextDisableColor = 0xffa0a0a0;

            MyBackColor = 0xffffffff;
            MyReadOnlyColor = 0xfff4f4f4;
            MyBackSelectColor = 0xff80a0ff;

            MyBorderColor = 0xfff0f0f0;
            MyErrorColor = 0xffffe0ee;

            MyPressColor = 0xffe0e0e0;
            MyDisableColor = 0xffe0e0e0;

            MyHoverBeginColor = 0xffffffff;
            MyHoverMiddleColor = 0xfff4f4f4;
            MyHoverEndColor = 0xffcacaca;

            // Slots follow the Index constants: positive step, negative step, min, max, select,
            // default. The step buttons start hidden and disabled until a step value is supplied.
            MyButtonEnable = new bool[] { false, false, true, true, true, true };
            MyButtonVisible = new bool[] { false, false, true, true, true, true };

            // These are Windows Forms timers, so their Tick handlers run on the UI thread and may
            // change control state and draw directly.
            MyTimerCaret = new Timer();
            // The caret blink interval; TimerCaretTick toggles visibility once per tick.
            MyTimerCaret.Interval = 500;
            MyTimerCaret.Tick += TimerCaretTick;

            MyTimerScroll = new Timer();
            // While a drag-selection is held outside the text area, the text scrolls every 50 ms.
            MyTimerScroll.Interval = 50;
            MyTimerScroll.Tick += TimerScrollTick;

            MyTimerStep = new Timer();
            // OnMouseDown overwrites this with 500 ms as the delay before repeating, and
            // TimerStepTick then shortens it.
            MyTimerStep.Interval = 50;
            MyTimerStep.Tick += TimerStepTick;

            // The paddings are scaled with the same helpers as the fonts and images, so the layout
            // keeps its proportions.
            MyBorderPadding = TDGlobalSetting.ZoomPadding( 5, 3, 75, 3 );
            MyTextPadding = TDGlobalSetting.ZoomPadding( 10, 5, 80, 5 );

            MyTextRect.X = MyTextPadding.Left;
            MyFieldIndex = IndexNothing;

            MyFont = TDDrawFont.MenuFont;
            // The height is the font height plus the top and bottom text padding, so exactly one
            // line fits.
            MyHeight = MyFont.Height + MyTextPadding.Vertical;
            MyWidth = TDGlobalSetting.ZoomInt32( 150 );

            int Size = TDGlobalSetting.ZoomInt32( 16 );
            MySymbolImage = MyDefaultSymbolImage;
            // The symbol is a zoomed 16-pixel square centred vertically. Its X, a zoomed 5, is the
            // gap between the text area and the first button.
            MySymbolRect = new Rectangle( TDGlobalSetting.ZoomInt32( 5 ), ( MyHeight - Size ) / 2, Size, Size );

            MyTextRect.Height = MyFont.Height;
            MyTextRect.Y = MyTextPadding.Top;

            // The hover gradients span the inner height between the top and bottom border padding.
            SetHoverColorArray( MyHeight - MyBorderPadding.Vertical );
            MyTipItem = new TDTipItem();

            // These are the tooltip strings for the buttons, looked up in OnMouseMove.
            MyLanguage = TDDrawControlLanguage.ValueControlText;
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="BorderPadding">테두리 여백</param>
        public TDValueControl( Padding BorderPadding )
        {
            // Same defaults as the parameterless constructor, but the paddings, width and symbol
            // are derived without zooming from the given border padding.
            MyUsePressEnter = true;
            MyUseDoubleClick = true;

            MyTextColor = 0xff000000;
            MyTextSelectColor = 0xffffffff;
            MyTextDisableColor = 0xffa0a0a0;

            MyBackColor = 0xffffffff;
            MyReadOnlyColor = 0xfff4f4f4;
            MyBackSelectColor = 0xff80a0ff;

            MyBorderColor = 0xfff0f0f0;
            MyErrorColor = 0xffffe0ee;

            MyPressColor = 0xffe0e0e0;
            MyDisableColor = 0xffe0e0e0;

            MyHoverBeginColor = 0xffffffff;
            MyHoverMiddleColor = 0xfff4f4f4;
            MyHoverEndColor = 0xffcacaca;

            MyButtonEnable = new bool[] { false, false, true, true, true, true };
            MyButtonVisible = new bool[] { false, false, true, true, true, true };

            MyTimerCaret = new Timer();
            MyTimerCaret.Interval = 500;
            MyTimerCaret.Tick += TimerCaretTick;

            MyTimerScroll = new Timer();
            MyTimerScroll.Interval = 50;
            MyTimerScroll.Tick += TimerScrollTick;

            MyTimerStep = new Timer();
            MyTimerStep.Interval = 50;
            MyTimerStep.Tick += TimerStepTick;

            MyBorderPadding = BorderPadding;
            // The text padding is the border plus 5 horizontally and 2 vertically. A border of (5,
            // 3, 75, 3) gives (10, 5, 80, 5), the same base values the other constructors zoom.
            MyTextPadding
                = new Padding( 5 + BorderPadding.Left, BorderPadding.Top + 2, 5 + BorderPadding.Right, BorderPadding.Bottom + 2 );

            MyTextRect.X = MyTextPadding.Left;
            MyFieldIndex = IndexNothing;

            MyFont = TDDrawFont.MenuFont;
            MyHeight = MyFont.Height + MyTextPadding.Vertical;
            MyWidth = 150;

            MySymbolImage = MyDefaultSymbolImage;
            // Unlike the other constructors, the symbol size and gap are not zoomed here.
            MySymbolRect = new Rectangle( 5, ( MyHeight - 16 ) / 2, 16, 16 );

            MyTextRect.Height = MyFont.Height;
            MyTextRect.Y = MyTextPadding.Top;

            SetHoverColorArray( MyHeight - MyBorderPadding.Vertical );
            MyTipItem = new TDTipItem();

            MyLanguage = TDDrawControlLanguage.ValueControlText;
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="Enabled">활성화 여부</param>
        /// <param name="UseButton">버튼 활성화 여부</param>
        /// <param name="UseReadOnly">편집 비활성화 여부</param>
        /// <param name="UseHexadecimal">16진수 표시 여부，Byte, UInt16, UInt32, UInt64만가능</param>
        /// <param name="Code">값코드</param>
        /// <param name="Value">값</param>
        /// <param name="ValueMin">최소값</param>
        /// <param name="ValueMax">최대값</param>
        /// <param name="ValueDefault">초기값</param>
        /// <param name="ValueStep">단계값 증감</param>
        public TDValueControl( bool Enabled, bool UseButton, bool UseReadOnly, bool UseHexadecimal,
                               TypeCode Code, object Value, object ValueMin, object ValueMax, object ValueDefault, object ValueStep )
        {
            // Builds a control that is ready to edit: the buttons and paddings depend on
            // UseButton, SetValue supplies the value and range, and the width is then fitted to
            // the formatted text.
            MyUsePressEnter = true;
            MyUseDoubleClick = true;

            MyTextColor = 0xff000000;
            MyTextSelectColor = 0xffffffff;
            MyTextDisableColor = 0xffa0a0a0;

            MyBackColor = 0xffffffff;
            MyReadOnlyColor = 0xfff4f4f4;
            MyBackSelectColor = 0xff80a0ff;

            MyBorderColor = 0xfff0f0f0;
            MyErrorColor = 0xffffe0ee;

            MyPressColor = 0xffe0e0e0;
            MyDisableColor = 0xffe0e0e0;

            MyHoverBeginColor = 0xffffffff;
            MyHoverMiddleColor = 0xfff4f4f4;
            MyHoverEndColor = 0xffcacaca;

            // Step buttons become visible only when a step value is given. Without buttons, both
            // arrays stay all false, which hides and disables every button while keeping all six
            // slots that later code indexes.
            if( UseButton ) {
                MyButtonEnable = new bool[] { false, false, true, true, true, true };
                MyButtonVisible = new bool[] { ValueStep == null ? false : true, ValueStep == null ? false : true, true, true, true, true };
            } else {
                MyButtonEnable = new bool[6];
                MyButtonVisible = new bool[6];
            }

            MyTimerCaret = new Timer();
            MyTimerCaret.Interval = 500;
            MyTimerCaret.Tick += TimerCaretTick;

            MyTimerScroll = new Timer();
            MyTimerScroll.Interval = 50;
            MyTimerScroll.Tick += TimerScrollTick;

            MyTimerStep = new Timer();
            MyTimerStep.Interval = 50;
            MyTimerStep.Tick += TimerStepTick;

            // Without buttons, the right paddings shrink to match the left ones, so the text has
            // the same margin on both sides.
            if( UseButton ) {
                MyBorderPadding = TDGlobalSetting.ZoomPadding( 5, 3, 75, 3 );
                MyTextPadding = TDGlobalSetting.ZoomPadding( 10, 5, 80, 5 );
            } else {
                MyBorderPadding = TDGlobalSetting.ZoomPadding( 5, 3, 5, 3 );
                MyTextPadding = TDGlobalSetting.ZoomPadding( 10, 5, 10, 5 );
            }

            MyTextRect.X = MyTextPadding.Left;
            MyFieldIndex = IndexNothing;

            MyFont = TDDrawFont.MenuFont;
            MyHeight = MyFont.Height + MyTextPadding.Vertical;
            MyWidth = TDGlobalSetting.ZoomInt32( 150 );

            int Size = TDGlobalSetting.ZoomInt32( 16 );
            MySymbolImage = MyDefaultSymbolImage;
            MySymbolRect = new Rectangle( TDGlobalSetting.ZoomInt32( 5 ), ( MyHeight - Size ) / 2, Size, Size );

            MyTextRect.Height = MyFont.Height;
            MyTextRect.Y = MyTextPadding.Top;

            SetHoverColorArray( MyHeight - MyBorderPadding.Vertical );
            // Must come after the font, paddings and button arrays are set, because SetValue
            // measures the text and switches buttons on and off.
            SetValue( Enabled, UseReadOnly, UseHexadecimal, Code, Value, ValueMin, ValueMax, ValueDefault, ValueStep );

            // The width fits the formatted text plus both text paddings. Empty text still gets 20
            // zoomed pixels; for example, with paddings of 10 and 80 an empty control is 20 + 90 =
            // 110 wide before zooming.
            if( MyTextRect.Width == 0 ) {
                MyWidth = TDGlobalSetting.ZoomInt32( 20 ) + MyTextPadding.Horizontal;
            } else {
                MyWidth = MyTextRect.Width + MyTextPadding.Horizontal;
            }

            MyTipItem = new TDTipItem();

            MyLanguage = TDDrawControlLanguage.ValueControlText;
        }

        /// <summary>
        /// 캐럿 타이머
        /// </summary>
        private void TimerCaretTick( object sender, EventArgs e )
        {
            // Flips caret visibility on every tick. SetCaretActivated restarts this cycle, so the
            // caret stays visible right after an edit or a caret move.
            MyShowCaret = !MyShowCaret;

            // When an outside painter handles PaintEvent it does the drawing, and the device's
            // ToDeviceClip is then called. Without a handler, the control draws itself.
            if( PaintEvent != null ) {
                PaintEvent();

                if( MyDevice != null ) {
                    MyDevice.ToDeviceClip();
                }
            } else {
                DrawControl();
            }
        }

        /// <summary>
        /// 스크롤 타이머
        /// </summary>
        private void TimerScrollTick( object sender, EventArgs e )
        {
            // Runs while a drag-selection is held to the left or right of the text area. It
            // scrolls the text toward the mouse, faster the further outside the mouse is: a third
            // of the distance, plus one, per tick.
            int NewPos = MyTextRect.X;

            if( MyMouseLocation.X < MyBorderPadding.Left ) {
                // Example: with left border 5 and mouse X at -10, the step is (5 + 10 + 3) / 3 = 6
                // pixels to the right per tick. The text origin never moves past the left text
                // padding.
                NewPos += ( MyBorderPadding.Left - MyMouseLocation.X + 3 ) / 3;
                
                if( NewPos > MyTextPadding.Left ) {
                    NewPos = MyTextPadding.Left;
                }
            }

            if( MyMouseLocation.X > MyWidth - MyBorderPadding.Right ) {
                // The right side mirrors this: the origin moves left, but never below MyScrollMax,
                // the position where the text end meets the right text padding.
                NewPos -= ( MyMouseLocation.X - MyWidth + MyBorderPadding.Right + 3 ) / 3;

                if( NewPos < MyScrollMax ) {
                    NewPos = MyScrollMax;
                }
            }

            // Once the text is scrolled to its limit there is nothing to move, so the method
            // returns without repainting.
            if( MyTextRect.X == NewPos ) {
                return;
            }

            // The selection anchor is stored as a screen X, so it moves by the same delta as the
            // text and stays on the same character.
            MySelectStartPosX += ( NewPos - MyTextRect.X );
            MyTextRect.X = NewPos;

            int Index = IndexNothing;
            // After scrolling, the caret end of the selection snaps to the character boundary
            // under the mouse.
            int PosX = GetTextLocationX( MyFont, MyText, MyTextRect.X, ref Index, MyMouseLocation.X );
            SetSelectPos( PosX, Index );

            if( PaintEvent != null ) {
                PaintEvent();

                if( MyDevice != null ) {
                    MyDevice.ToDeviceClip();
                }
            } else {
                DrawControl();
            }
        }

        /// <summary>
        /// 값 단계증감 타이머
        /// </summary>
        private void TimerStepTick( object sender, EventArgs e )
        {
            // Sets the repeat rate while a step button is held. OnMouseDown starts with 500 ms as
            // the initial delay; the first tick switches to 65 and each tick lowers it by 1 down
            // to 15, so the intervals run 500, 64, 63, ... 15, and holding the button speeds it
            // up.
            int Interval = MyTimerStep.Interval;

            if( Interval == 500 ) {
                Interval = 65;
            }

            if( Interval > 15 ) {
                Interval--;
                MyTimerStep.Interval = Interval;
            }

            // Repeating stops once the value cannot move any further, that is when it already sits
            // at the bound in the step direction or when there is no step or value.
            if( false == SetStepValue( MyStepPos, MyValue ) ) {
                MyTimerStep.Enabled = false;
            }

            if( PaintEvent != null ) {
                PaintEvent();

                if( MyDevice != null ) {
                    MyDevice.ToDeviceClip();
                }
            } else {
                DrawControl();
            }
        }

        /// <summary>
        /// 마우스 휠증감 타이머
        /// </summary>
        private void TimerWheelTick( object sender, EventArgs e )
        {
            // Fires 500 ms after the last wheel notch and sends the same end notifications that
            // OnMouseUp sends for the step buttons. It is used as a one-shot, so it disables
            // itself.
            if( ChangedStepEvent != null ) {
                ChangedStepEvent( false, MyValue );
            }

            if( StepEvent != null ) {
                StepEvent( true, this, MyValue );
            }

            MyTimerWheel.Enabled = false;
        }

        /// <summary>
        /// DateTime값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">DateTime값</param>
        /// <param name="Min">DateTime값 최소값</param>
        /// <param name="Max">DateTime값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepDateTime( bool Pos, DateTime Value, DateTime Min, DateTime Max, long Step )
        {
            // Moves the value by Step ticks and clamps it to [Min, Max]. It returns false only
            // when the value already sits on the bound in the step direction, which is the signal
            // the repeat timer uses to stop.
            DateTime NewValue = Value;

            if( Pos ) {
                if( Value == Max ) {
                    return false;
                }

                // AddTicks throws when the result leaves the DateTime range. That case is treated
                // as running past the bound, and the bound is stored.
                try {
                    NewValue = Value.AddTicks( Step );
                } catch( Exception ) {
                    MyValue = Max;
                    return true;
                }

                // Example: with a step of 10,000,000 ticks (one second), a value 10 s before Max
                // moves normally, while a value 0.5 s before Max overshoots, so Max is stored and
                // true returned.
                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                // Stepping down mirrors stepping up against Min, including the false result when
                // the value is already at Min.
                if( Value == Min ) {
                    return false;
                }

                try {
                    NewValue = Value.AddTicks( -Step );
                } catch( Exception ) {
                    MyValue = Min;
                    return true;
                }
                

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// Decimal값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">Decimal값</param>
        /// <param name="Min">Decimal값 최소값</param>
        /// <param name="Max">Decimal값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepDecimal( bool Pos, Decimal Value, Decimal Min, Decimal Max, Decimal Step )
        {
            // Same clamping rules as the DateTime version. Decimal arithmetic throws
            // OverflowException beyond its range, and the catch turns that into the bound.
            Decimal NewValue = Value;

            if( Pos ) {
                if( Value == Max ) {
                    return false;
                }

                try {
                    NewValue += Step;
                } catch( Exception ) {
                    MyValue = Max;
                    return true;
                }
                

                // Example: Value 9.5, Step 1 and Max 10 give 10.5, so 10 is stored and true
                // returned. The next call sees Value == Max and returns false.
                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                if( Value == Min ) {
                    return false;
                }

                try {
                    NewValue -= Step;
                } catch( Exception ) {
                    MyValue = Min;
                    return true;
                }

                

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// Double값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">Double값</param>
        /// <param name="Min">Double값 최소값</param>
        /// <param name="Max">Double값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepDouble( bool Pos, double Value, double Min, double Max, double Step )
        {
            // Scales the step to the size of the current value before applying it. The step is
            // multiplied by 10^(floor(log10 |Value|) - 1), or by 0.1 when |Value| is below 10.
            double NewValue = Value;
            double ValueStep = Math.Abs( Value );
            ValueStep = Math.Floor( Math.Log10( ValueStep ) );

            // Examples with Step 1: Value 5 steps by 0.1; Value 0 also steps by 0.1, because log10
            // gives negative infinity; Value 12 steps by 1; Value 250 (floor 2) steps by 10.
            if( ValueStep <= 0 ) {
                Step *= 0.1d;
            } else {
                Step *= Math.Pow( 10, ValueStep - 1 );
            }

            // Clamping then works as in the decimal version, with overshoot caught by the
            // comparisons against Max and Min.
            if( Pos ) {
                if( Value == Max ) {
                    return false;
                }

                try {
                    NewValue += Step;
                } catch( Exception ) {
                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
            else {
                if( Value == Min ) {
                    return false;
                }

                try {
                    NewValue -= Step;
                } catch( Exception ) {
                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// Single값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">Single값</param>
        /// <param name="Min">Single값 최소값</param>
        /// <param name="Max">Single값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepSingle( bool Pos, float Value, float Min, float Max, float Step )
        {
            // Uses the same magnitude scaling as SetStepDouble, computed in double and converted
            // to float before it multiplies the step. For example, Value 3000 gives floor(3.47) =
            // 3 and a factor of 100.
            float NewValue = Value;
            double ValueStep = Math.Abs( Value );
            ValueStep = Math.Floor( Math.Log10( ValueStep ) );

            if( ValueStep <= 0 ) {
                ValueStep = 0.1d;
            } else {
                ValueStep = Math.Pow( 10, ValueStep - 1 );
            }

            Step *= Convert.ToSingle( ValueStep );

            if( Pos ) {
                if( Value == Max ) {
                    return false;
                }

                try {
                    NewValue += Step;
                } catch( Exception ) {
                    MyValue = Max;
                    return true;
                }
                
                // A result beyond Max, including positive infinity from a float overflow, is
                // clamped to Max.
                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                if( Value == Min ) {
                    return false;
                }

                try {
                    NewValue -= Step;
                } catch( Exception ) {
                    MyValue = Min;
                    return true;
                }
                
                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// SByte값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">SByte값</param>
        /// <param name="Min">SByte값 최소값</param>
        /// <param name="Max">SByte값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepSByte( bool Pos, sbyte Value, sbyte Min, sbyte Max, sbyte Step )
        {
            // The integer versions detect overflow by wrap-around in the default unchecked context
            // instead of by an exception. After adding, a result that is not above the old value
            // means the sum wrapped, so Max is stored, or false is returned if the value is
            // already at Max.
            sbyte NewValue = Value;

            if( Pos ) {
                NewValue += Step;

                // Example: Value 120 and Step 10 give 130, which wraps to -126. Since -126 <= 120,
                // Max is stored instead.
                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }
                
                // When nothing wraps, a sum beyond a Max below the type limit is still clamped;
                // for example, Value 90, Step 10 and Max 95 store 95.
                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                // Downward wrap mirrors it: Value -120 and Step 10 give -130, which wraps to 126,
                // a value not below the old one, so Min is stored.
                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// Int16값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">Int16값</param>
        /// <param name="Min">Int16값 최소값</param>
        /// <param name="Max">Int16값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepInt16( bool Pos, short Value, short Min, short Max, short Step )
        {
            // Same wrap check and clamp as SetStepSByte; for example, 32760 + 10 wraps to -32766,
            // so Max is stored.
            short NewValue = Value;

            if( Pos ) {
                NewValue += Step;

                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// Int32값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">Int32값</param>
        /// <param name="Min">Int32값 최소값</param>
        /// <param name="Max">Int32값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepInt32( bool Pos, int Value, int Min, int Max, int Step )
        {
            // Same pattern for Int32; for example, Int32.MaxValue - 5 plus a step of 10 wraps to a
            // negative number, so the value becomes Max.
            int NewValue = Value;

            if( Pos ) {
                NewValue += Step;

                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// Int64값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">Int64값</param>
        /// <param name="Min">Int64값 최소값</param>
        /// <param name="Max">Int64값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepInt64( bool Pos, long Value, long Min, long Max, long Step )
        {
            // Same pattern for Int64; a sum that wraps negative is replaced by Max, and a
            // difference that wraps positive by Min.
            long NewValue = Value;

            if( Pos ) {
                NewValue += Step;

                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// Byte값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">Byte값</param>
        /// <param name="Min">Byte값 최소값</param>
        /// <param name="Max">Byte값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepByte( bool Pos, byte Value, byte Min, byte Max, byte Step )
        {
            // Same wrap check as the signed helpers. For unsigned types the wrap usually shows up
            // at zero on the way down and at the type limit on the way up.
            byte NewValue = Value;

            if( Pos ) {
                // Upward example: 250 + 10 wraps to 4, which is <= 250, so Max is stored.
                NewValue += Step;

                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                // Downward example: Value 3 and Step 5 wrap to 254, which is >= 3, so Min is
                // stored rather than the wrapped number.
                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// UInt16값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">UInt16값</param>
        /// <param name="Min">UInt16값 최소값</param>
        /// <param name="Max">UInt16값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepUInt16( bool Pos, ushort Value, ushort Min, ushort Max, ushort Step )
        {
            // Same pattern for UInt16: 65530 + 10 wraps to 4 and 2 - 5 wraps to 65533, and each is
            // replaced by the bound.
            ushort NewValue = Value;

            if( Pos ) {
                NewValue += Step;

                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// UInt32값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">UInt32값</param>
        /// <param name="Min">UInt32값 최소값</param>
        /// <param name="Max">UInt32값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepUInt32( bool Pos, uint Value, uint Min, uint Max, uint Step )
        {
            // Same pattern for UInt32; a wrapped sum becomes Max and a wrapped difference becomes
            // Min.
            uint NewValue = Value;

            if( Pos ) {
                NewValue += Step;

                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// UInt64값 단계증감 설정
        /// </summary>
        /// <param name="Pos">증감방향</param>
        /// <param name="Value">UInt64값</param>
        /// <param name="Min">UInt64값 최소값</param>
        /// <param name="Max">UInt64값 최대값</param>
        /// <param name="Step">단계값</param>
        /// <returns>단계증감 여부</returns>
        private bool SetStepUInt64( bool Pos, ulong Value, ulong Min, ulong Max, ulong Step )
        {
            // Same pattern for UInt64; the wrap check is the only overflow detection, since no
            // wider type is available to compare in.
            ulong NewValue = Value;

            if( Pos ) {
                NewValue += Step;

                if( NewValue <= Value ) {
                    if( Value == Max ) {
                        return false;
                    }

                    MyValue = Max;
                    return true;
                }

                if( NewValue > Max ) {
                    MyValue = Max;
                    return true;
                }

                MyValue = NewValue;
                return true;
            } else {
                NewValue -= Step;

                if( NewValue >= Value ) {
                    if( Value == Min ) {
                        return false;
                    }

                    MyValue = Min;
                    return true;
                }

                if( NewValue < Min ) {
                    MyValue = Min;
                    return true;
                }

                MyValue = NewValue;
                return true;
            }
        }

        /// <summary>
        /// 문자열 폭으로 스크롤 최대값 설정
        /// </summary>
        protected void SetScrollMax()
        {
            // MyScrollMax is the leftmost X the text origin may reach, where the text end sits on
            // the right text padding. With width 150, right padding 80 and text 100 wide it is
            // -30; a 40-pixel text gives 30, which is capped to the left padding of 10 so short
            // text stays left-aligned.
            MyScrollMax = MyWidth - MyTextPadding.Right - MyTextRect.Width;

            if( MyScrollMax > MyTextPadding.Left ) {
                MyScrollMax = MyTextPadding.Left;
            }
        }

        /// <summary>
        /// 문자열 폭으로 텍스트 변경
        /// </summary>
        /// <param name="Text">텍스트</param>
        protected void SetTextWidth( string Text )
        {
            // Replaces the text, measures it with the current font and recomputes the scroll
            // limit. Any change to MyText must go through one of these methods so the width, the
            // selection arithmetic and the scrolling stay consistent.
            MyText = Text;
            MyTextRect.Width = MyFont.GetTextWidth( Text );
            MyScrollMax = MyWidth - MyTextPadding.Right - MyTextRect.Width;

            if( MyScrollMax > MyTextPadding.Left ) {
                MyScrollMax = MyTextPadding.Left;
            }
        }

        /// <summary>
        /// 문자열 폭 갱신
        /// </summary>
        protected void SetTextWidth()
        {
            // Measures the current text again after an in-place edit, using the same scroll-limit
            // formula as SetScrollMax.
            MyTextRect.Width = MyFont.GetTextWidth( MyText );
            MyScrollMax = MyWidth - MyTextPadding.Right - MyTextRect.Width;

            if( MyScrollMax > MyTextPadding.Left ) {
                MyScrollMax = MyTextPadding.Left;
            }
        }

        /// <summary>
        /// 캐럿을 보이게 하고 타이머 재시작
        /// </summary>
        protected void SetCaretActivated()
        {
            // Switching Enabled off and on restarts the timer, so the next blink-off comes a full
            // interval after this call.
            MyShowCaret = true;
            MyTimerCaret.Enabled = false;
            MyTimerCaret.Enabled = true;
        }

        /// <summary>
        /// 선택처리
        /// </summary>
        /// <param name="PosX">텍스트 문자 시작 X 위치</param>
        /// <param name="Index">문자 시작 위치</param>
        protected void SetSelectPos( int PosX, int Index )
        {
            // PosX and Index are the caret end of a drag, while MySelectStartPosX and
            // MySelectStartIndex are the anchor set in OnMouseDown. The selection is stored as a
            // left X and width plus a start index and length, whichever side the caret is on.
            MyCaretPosX = PosX;

            // A caret back on the anchor means no selection. Only the X and width are cleared,
            // since the rest of the code tests the width.
            if( PosX == MySelectStartPosX ) {
                MySelectPosX = 0;
                MySelectWidth = 0;
                return;
            }

            // Example: anchor at X 40, index 3, and caret at X 70, index 6 give X 40, width 30,
            // index 3, length 3. Dragging left to X 20, index 1 gives X 20, width 20, index 1,
            // length 2.
            if( PosX > MySelectStartPosX ) {
                MySelectPosX = MySelectStartPosX;
                MySelectWidth = PosX - MySelectStartPosX;
                MySelectIndex = MySelectStartIndex;
                MySelectLength = Index - MySelectStartIndex;
                return;
            }

            MySelectPosX = PosX;
            MySelectWidth = MySelectStartPosX - PosX;
            MySelectIndex = Index;
            MySelectLength = MySelectStartIndex - Index;
        }

        /// <summary>
        /// 값코드 변경
        /// </summary>
        /// <param name="Code">값코드</param>
        protected void SetValueCode( TypeCode Code )
        {
            // Resets the format, range, maximum length and button enables for a type code while
            // keeping the current value and text. In read-only mode it clears the range and length
            // and enables only the select button.
            MyCode = Code;

            if( UseReadOnly ) {
                MyFormatString = null;

                MyValueMin = null;
                MyValueMax = null;
                MyTextMaxLength = 0;

                MyButtonEnable[IndexButtonMin] = false;
                MyButtonEnable[IndexButtonMax] = false;
                MyButtonEnable[IndexButtonSelect] = true;
                MyButtonEnable[IndexButtonValue] = false;
                return;
            }

            // The editable path starts from a clean state with the min and max buttons on, and
            // each case below narrows it.
            MyFormatString = null;
            MyValueMin = null;
            MyValueMax = null;
            MyValueDefault = null;

            MyButtonEnable[IndexButtonMin] = true;
            MyButtonEnable[IndexButtonMax] = true;
            MyButtonEnable[IndexButtonSelect] = true;
            MyButtonEnable[IndexButtonValue] = false;

            // Maximum lengths count characters including a sign, so 4 for SByte fits "-128". Hex
            // lengths include the 0x prefix, so 4 for Byte fits "0xFF".
            switch( Code ) {
                // Strings and chars have no numeric range, so their min and max buttons go off and
                // only the text length limits input.
                case TypeCode.String:
                    // 문자열
                    MyButtonEnable[IndexButtonMin] = false;
                    MyButtonEnable[IndexButtonMax] = false;
                    MyTextMaxLength = Int16.MaxValue;
                    return;

                case TypeCode.Char:
                    // 문자
                    MyButtonEnable[IndexButtonMin] = false;
                    MyButtonEnable[IndexButtonMax] = false;
                    MyTextMaxLength = 1;
                    return;

                // DateTime, the floating types, Boolean and the signed types set their own
                // character sets and return before the shared unsigned assignment at the end.
                case TypeCode.DateTime:
                    // 날짜시간일 경우,  .-/ :0123456789
                    MyFormatString = " .,:0123456789";
                    MyValueMin = DateTime.MinValue;
                    MyValueMax = DateTime.MaxValue;
                    MyTextMaxLength = 19;
                    return;

                case TypeCode.Single:
                    // 소수점 32비트
                    MyFormatString = ".,-+eE0123456789";
                    MyValueMin = Single.MinValue;
                    MyValueMax = Single.MaxValue;
                    MyTextMaxLength = 13;
                    return;

                case TypeCode.Double:
                    // 소수점 64비트
                    MyFormatString = ".,-+eE0123456789";
                    MyValueMin = Double.MinValue;
                    MyValueMax = Double.MaxValue;
                    MyTextMaxLength = 22;
                    return;

                case TypeCode.Decimal:
                    // 고정소수점 128비트
                    MyFormatString = "-.,0123456789";
                    MyValueMin = Decimal.MinValue;
                    MyValueMax = Decimal.MaxValue;
                    MyTextMaxLength = 31;
                    return;

                case TypeCode.Boolean:
                    // 불린
                    MyFormatString = "tTrRuUeEfFaAsSlL";
                    MyButtonEnable[IndexButtonMin] = false;
                    MyButtonEnable[IndexButtonMax] = false;
                    MyTextMaxLength = 5;
                    return;

                case TypeCode.SByte:
                    // 부호있는 1바이트 -127 ~ 127
                    // -71 입력까지
                    MyFormatString = "-0123456789";
                    MyValueMin = SByte.MinValue;
                    MyValueMax = SByte.MaxValue;
                    MyTextMaxLength = 4;
                    return;

                case TypeCode.Int16:
                    // 부호있는 2바이트 -32767 ~ 32767
                    // -6717 입력까지
                    MyFormatString = "-0123456789";
                    MyValueMin = Int16.MinValue;
                    MyValueMax = Int16.MaxValue;
                    MyTextMaxLength = 6;
                    return;

                case TypeCode.Int32:
                    // 부호있는 4바이트 -2147483648 ~ 2147483647
                    // -214748364 입력까지
                    MyFormatString = "-0123456789";
                    MyValueMin = Int32.MinValue;
                    MyValueMax = Int32.MaxValue;
                    MyTextMaxLength = 11;
                    return;

                case TypeCode.Int64:
                    // 부호있는 8바이트 -9223372036854775808 ~ 9223372036854775807
                    // -922337203685477580 입력까지
                    MyFormatString = "-0123456789";
                    MyValueMin = Int64.MinValue;
                    MyValueMax = Int64.MaxValue;
                    MyTextMaxLength = 20;
                    return;

                // The unsigned types break instead of returning, so the code after the switch
                // chooses the hex or decimal digit set according to MyUseHexadecimal.
                case TypeCode.Byte:
                    // 1바이트 부호없는 0 ~ 255
                    // 25 입력까지
                    MyValueMin = (Byte)0;
                    MyValueMax = Byte.MaxValue;

                    if( MyUseHexadecimal ) {
                        MyTextMaxLength = 4;
                    } else {
                        MyTextMaxLength = 3;
                    }
                    break;

                case TypeCode.UInt16:
                    // 2바이트 부호없는 0 ~ 65535
                    // 6553 입력까지
                    MyValueMin = (UInt16)0;
                    MyValueMax = UInt16.MaxValue;

                    if( MyUseHexadecimal ) {
                        MyTextMaxLength = 6;
                    } else {
                        MyTextMaxLength = 5;
                    }
                    break;

                case TypeCode.UInt32:
                    // 4바이트 부호없는 0 ~ 4294967295
                    // 429496729 입력까지
                    MyValueMin = (UInt32)0;
                    MyValueMax = UInt32.MaxValue;

                    if( MyUseHexadecimal ) {
                        MyTextMaxLength = 10;
                    } else {
                        MyTextMaxLength = 10;
                    }
                    break;

                case TypeCode.UInt64:
                    // 8바이트 부호없는 0 ~ 18446744073709551615
                    // 1844674407370955161 입력까지
                    MyValueMin = (UInt64)0;
                    MyValueMax = UInt64.MaxValue;

                    if( MyUseHexadecimal ) {
                        MyTextMaxLength = 18;
                    } else {
                        MyTextMaxLength = 20;
                    }
                    break;

                // Any other code, including Object and Empty, allows no input at all: a maximum
                // length of 0 blocks typing, pasting and parsing in CloseEntry.
                default:
                    // 오브젝트
                    MyButtonEnable[IndexButtonMin] = false;
                    MyButtonEnable[IndexButtonMax] = false;
                    MyButtonEnable[IndexButtonValue] = false;
                    MyTextMaxLength = 0;
                    return;
            }

            // The hex set admits the x of the 0x prefix and both letter cases of the hex digits.
            if( MyUseHexadecimal ) {
                MyFormatString = "0123456789xXaAbBcCdDeEfF";
            } else {
                MyFormatString = "0123456789";
            }
        }

        /// <summary>
        /// 값과 문자열 폭을 설정
        /// </summary>
        /// <param name="Value">값</param>
        /// <param name="Code">값코드</param>
        protected void SetValueText( object Value, TypeCode Code )
        {
            // Formats a value for display. In hex mode the four unsigned types get a 0x prefix and
            // zero-padded upper-case digits, so Byte 10 gives "0x0A" and UInt16 10 gives "0x000A";
            // every other case uses ToString.
            switch( Code ) {
                case TypeCode.Byte:
                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + Convert.ToByte( Value ).ToString( "X2" ) );
                        return;
                    }
                    break;

                case TypeCode.UInt16:
                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + Convert.ToUInt16( Value ).ToString( "X4" ) );
                        return;
                    }
                    break;

                case TypeCode.UInt32:
                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + Convert.ToUInt32( Value ).ToString( "X8" ) );
                        return;
                    }
                    break;

                case TypeCode.UInt64:
                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + Convert.ToUInt64( Value ).ToString( "X16" ) );
                        return;
                    }
                    break;
            }

            // A null value leaves the text empty and disables the select button.
            if( Value == null ) {
                MyButtonEnable[IndexButtonSelect] = false;
                SetTextWidth( null );
                return;
            }

            SetTextWidth( Value.ToString() );
        }

        /// <summary>
        /// 값 오류 확인
        /// </summary>
        protected void SetErrorText()
        {
            // Checks the current text without changing MyValue and sets MyError. It then passes
            // the result to ChangedEvent and then ChangingEvent, which receive MyError by ref and
            // may override it.
            if( MyCode == TypeCode.String ) {
                // For strings only emptiness matters: empty text is an error unless empty strings
                // are allowed, and the handlers receive the text itself.
                MyError = MyText == string.Empty ? !MyUseStringEmpty : false;

                if( ChangedEvent != null ) {
                    ChangedEvent( MyText, ref MyError );
                }

                if( ChangingEvent != null ) {
                    ChangingEvent( this, MyText, ref MyError );
                }

                return;
            }

            // Every type other than String needs some text, so empty text is an error and the
            // handlers receive null as the value.
            if( MyText == null || MyText == string.Empty ) {
                MyError = true;

                if( ChangedEvent != null ) {
                    ChangedEvent( null, ref MyError );
                }

                if( ChangingEvent != null ) {
                    ChangingEvent( this, null, ref MyError );
                }

                return;
            }

            object ValueObject = null;

            // In hex mode, text that parses as hex for the type, with or without 0x, is
            // range-checked directly. Text that is not valid hex for the type falls through to the
            // normal parser.
            if( MyUseHexadecimal ) {
                if( null != ( ValueObject = GetHexValue( MyText ) ) ) {
                    MyError = CheckMinMax( ValueObject ) ? false : true;

                    if( ChangedEvent != null ) {
                        ChangedEvent( ValueObject, ref MyError );
                    }

                    if( ChangingEvent != null ) {
                        ChangingEvent( this, ValueObject, ref MyError );
                    }

                    return;
                }
            }

            // An error arises when the text does not convert to the type, or converts but lies
            // outside MyValueMin..MyValueMax. For example, Int32 with max 100 and text "150"
            // parses but fails the range check.
            MyError = TryParseValue( MyText, MyCode, ref ValueObject ) ? CheckMinMax( ValueObject ) ? false : true : true;

            if( MyError ) {
                if( ChangedEvent != null ) {
                    ChangedEvent( ValueObject, ref MyError );
                }

                if( ChangingEvent != null ) {
                    ChangingEvent( this, ValueObject, ref MyError );
                }

                return;
            }

            if( ChangedEvent != null ) {
                ChangedEvent( ValueObject, ref MyError );
            }

            if( ChangingEvent != null ) {
                ChangingEvent( this, ValueObject, ref MyError );
            }
        }

        /// <summary>
        /// 호버 색상 배열 만들기
        /// </summary>
        /// <param name="Height">높이</param>
        protected void SetHoverColorArray( int Height )
        {
            // Builds the two gradients drawn behind a hovered button: the top one blends the begin
            // colour into the middle colour, the bottom one the middle colour into the end colour,
            // each for half the inner height. A height below 4 is raised to 4, so each half is
            // asked for at least 2 rows.
            if( Height < 4 ) {
                Height = 4;
            }

            MyHoverTopColorArray = CreateSinusColor( Height / 2, 1.0d, GetColorS( MyHoverBeginColor ), GetColorS( MyHoverMiddleColor ) );
            MyHoverBottomColorArray = CreateCosinusColor( Height / 2, 1.0d, GetColorS( MyHoverMiddleColor ), GetColorS( MyHoverEndColor ) );
        }

        /// <summary>
        /// 값 포맷 설정
        /// </summary>
        /// <param name="UseReadOnly">편집기능 비활성화 여부</param>
        /// <param name="UseHexadecimal">16진수 표시여부</param>
        /// <param name="Format">문자 포맷</param>
        /// <param name="MaxLength">최대 문자열 길이</param>
        /// <param name="DisplayHex">16진수 표시 형식</param>
        /// <param name="MaxLengthHex">16진수 표시 문자열 최대 길이</param>
        /// <param name="Code">값코드</param>
        /// <param name="Value">값</param>
        /// <param name="ValueMin">최소값</param>
        /// <param name="ValueMax">최대값</param>
        /// <param name="ValueDefaultMin">최소 초기값</param>
        /// <param name="ValueDefaultMax">최대 초기값</param>
        /// <param name="ValueStep">단계값</param>
        protected void SetFormat( bool UseReadOnly, bool UseHexadecimal, string Format, int MaxLength, string DisplayHex, int MaxLengthHex,
                                  TypeCode Code, object Value, object ValueMin, object ValueMax, object ValueDefaultMin, object ValueDefaultMax, object ValueStep )
        {
            // Applies one type's settings. It stores the flags and code, converts and formats the
            // value, converts min, max and step to the same type, then enables the step, min and
            // max buttons. Null min or max fall back to the given defaults, and those defaults
            // also decide whether the min and max buttons are on.
            MyUseReadOnly = UseReadOnly;
            MyCode = Code;

            // Hex mode replaces the decimal character set and length with the hex ones, and
            // formats the value through UInt64. SetValue passes hex only for the unsigned types,
            // which always fit; for example, Byte 200 with "X2" gives "0xC8".
            if( UseHexadecimal ) {
                MyUseHexadecimal = true;
                MyFormatString = "0123456789xXaAbBcCdDeEfF";
                MyTextMaxLength = MaxLengthHex;

                if( Value == null ) {
                    MyValue = null;
                    SetTextWidth( null );
                } else {
                    // ChangeType throws on a value that does not fit the type, such as an Int32 of
                    // 300 for Byte, so callers must pass values in range.
                    MyValue = Convert.ChangeType( Value, Code );
                    SetTextWidth( "0x" + Convert.ToUInt64( MyValue ).ToString( DisplayHex ) );
                }
            } else {
                MyUseHexadecimal = false;
                MyFormatString = Format;
                MyTextMaxLength = MaxLength;

                if( Value == null ) {
                    MyValue = null;
                    SetTextWidth( null );
                } else {
                    MyValue = Convert.ChangeType( Value, Code );
                    SetTextWidth( MyValue.ToString() );
                }
            }

            // A range given by the caller narrows the type's full range; for example, Int32 min 0
            // and max 100 replace Int32.MinValue and Int32.MaxValue.
            if( ValueMin == null ) {
                MyValueMin = ValueDefaultMin;
            } else {
                MyValueMin = Convert.ChangeType( ValueMin, Code );
            }

            if( ValueMax == null ) {
                MyValueMax = ValueDefaultMax;
            } else {
                MyValueMax = Convert.ChangeType( ValueMax, Code );
            }

            // The step is stored in the value's own type, which is what the SetStep helpers
            // convert back from.
            if( ValueStep == null ) {
                MyValueStep = null;
            } else {
                MyValueStep = Convert.ChangeType( ValueStep, Code );
            }

            // Read-only leaves only the select button enabled, even if a default value enabled the
            // default button earlier in SetValue.
            if( UseReadOnly ) {
                MyButtonEnable[IndexButtonNegStep] = false;
                MyButtonEnable[IndexButtonPosStep] = false;
                MyButtonEnable[IndexButtonMin] = false;
                MyButtonEnable[IndexButtonMax] = false;
                MyButtonEnable[IndexButtonSelect] = true;
                MyButtonEnable[IndexButtonValue] = false;
                return;
            }

            if( ValueStep == null ) {
                MyButtonEnable[IndexButtonNegStep] = false;
                MyButtonEnable[IndexButtonPosStep] = false;
            } else {
                MyButtonEnable[IndexButtonNegStep] = true;
                MyButtonEnable[IndexButtonPosStep] = true;
            }

            // String, Empty and Object pass null defaults, which keeps their min and max buttons
            // off. Boolean passes false and true, so its two buttons switch between them.
            if( ValueDefaultMin == null ) {
                MyButtonEnable[IndexButtonMin] = false;
            }
            else {
                MyButtonEnable[IndexButtonMin] = true;
            }

            if( ValueDefaultMax == null ) {
                MyButtonEnable[IndexButtonMax] = false;
            }
            else {
                MyButtonEnable[IndexButtonMax] = true;
            }
        }

        /// <summary>
        /// 값 증감
        /// </summary>
        /// <param name="Pos">증감방향, true이면 양방향 false이면 음방향 증감</param>
        /// <param name="ValueObject">값</param>
        /// <returns>값 증감여부</returns>
        protected bool SetStepValue( bool Pos, object ValueObject )
        {
            // Applies one step from ValueObject in direction Pos through the type's helper, which
            // writes MyValue. On success it refreshes the text, raises ChangedStepEvent with true
            // and StepEvent with Ended false, and sets MyStepChanged. It returns false when
            // nothing moved, which stops the repeat timer.
            if( MyValueStep == null || ValueObject == null ) {
                return false;
            }

            // A missing min or max falls back to the type's full range, so stepping works even
            // when no range was set.
            switch( MyCode ) {
                case TypeCode.String:
                    // 문자열
                    return false;

                // A char steps as its UInt16 code and is converted back to char afterwards, so 'A'
                // with step 1 becomes 'B'.
                case TypeCode.Char:
                    // 문자
                    if( false == SetStepUInt16( Pos, Convert.ToUInt16( ValueObject ), MyValueMin == null ? (ushort)0 : Convert.ToUInt16( MyValueMin ),
                                                MyValueMax == null ? UInt16.MaxValue : Convert.ToUInt16( MyValueMax ), Convert.ToUInt16( MyValueStep ) ) ) {
                        return false;
                    }

                    MyValue = Convert.ToChar( MyValue );
                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                // DateTime steps are in ticks, the unit AddTicks uses, so a step of 10,000,000
                // moves one second.
                case TypeCode.DateTime:
                    // 날짜시간
                    if( false == SetStepDateTime( Pos, Convert.ToDateTime( ValueObject ), MyValueMin == null ? DateTime.MinValue : Convert.ToDateTime( MyValueMin ),
                                                  MyValueMax == null ? DateTime.MaxValue : Convert.ToDateTime( MyValueMax ), Convert.ToInt64( MyValueStep ) ) ) {
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Single:
                    // 부동소수점 32비트
                    if( false == SetStepSingle( Pos, Convert.ToSingle( ValueObject ), MyValueMin == null ? Single.MinValue : Convert.ToSingle( MyValueMin ),
                                                MyValueMax == null ? Single.MaxValue : Convert.ToSingle( MyValueMax ), Convert.ToSingle( MyValueStep ) ) ) {
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Double:
                    // 부동소수점 64비트
                    if( false == SetStepDouble( Pos, Convert.ToDouble( ValueObject ), MyValueMin == null ? Double.MinValue : Convert.ToDouble( MyValueMin ),
                                                MyValueMax == null ? Double.MaxValue : Convert.ToDouble( MyValueMax ), Convert.ToDouble( MyValueStep ) ) ) {
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Decimal:
                    // 고정소수점 128비트
                    if( false == SetStepDecimal( Pos, Convert.ToDecimal( ValueObject ), MyValueMin == null ? Decimal.MinValue : Convert.ToDecimal( MyValueMin ),
                                                 MyValueMax == null ? Decimal.MaxValue : Convert.ToDecimal( MyValueMax ), Convert.ToDecimal( MyValueStep ) ) ) {
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Boolean:
                    // 불린
                    return false;

                case TypeCode.SByte:
                    // 부호있는 1바이트 -127 ~ 127
                    if( false == SetStepSByte( Pos, Convert.ToSByte( ValueObject ), MyValueMin == null ? SByte.MinValue : Convert.ToSByte( MyValueMin ),
                                               MyValueMax == null ? SByte.MaxValue : Convert.ToSByte( MyValueMax ), Convert.ToSByte( MyValueStep ) ) ) {
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Int16:
                    // 부호있는 2바이트 -32767  ~ 32767
                    if( false == SetStepInt16( Pos, Convert.ToInt16( ValueObject ), MyValueMin == null ? Int16.MinValue : Convert.ToInt16( MyValueMin ), MyValueMax == null ? Int16.MaxValue : Convert.ToInt16( MyValueMax ), Convert.ToInt16( MyValueStep ) ) ) {
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Int32:
                    // 부호있는 4바이트 -2147483648 ~ 2147483647
                    if( false == SetStepInt32( Pos, Convert.ToInt32( ValueObject ), MyValueMin == null ? Int32.MinValue : Convert.ToInt32( MyValueMin ), MyValueMax == null ? Int32.MaxValue : Convert.ToInt32( MyValueMax ), Convert.ToInt32( MyValueStep ) ) ){
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Int64:
                    // 부호있는 8바이트 -9223372036854775808 ~ 9223372036854775807
                    if( false == SetStepInt64( Pos, Convert.ToInt64( ValueObject ), MyValueMin == null ? Int64.MinValue : Convert.ToInt64( MyValueMin ),
                                               MyValueMax == null ? Int64.MaxValue : Convert.ToInt64( MyValueMax ), Convert.ToInt64( MyValueStep ) ) ) {
                        return false;
                    }

                    SetTextWidth( MyValue.ToString() );

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.Byte:
                    // 1바이트 부호없는 0 ~ 255
                    if( false == SetStepByte( Pos, Convert.ToByte( ValueObject ), MyValueMin == null ? (Byte)0 : Convert.ToByte( MyValueMin ),
                                               MyValueMax == null ? Byte.MaxValue : Convert.ToByte( MyValueMax ), Convert.ToByte( MyValueStep ) ) ) {
                        return false;
                    }

                    // Hex mode shows the padded hex form. The (byte) unboxing works because
                    // SetStepByte stored a byte.
                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + ( (byte)MyValue ).ToString( "X2" ) );
                    } else {
                        SetTextWidth( MyValue.ToString() );
                    }

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.UInt16:
                    // 2바이트 부호없는 0 ~ 65535
                    if( false == SetStepUInt16( Pos, Convert.ToUInt16( ValueObject ), MyValueMin == null ? (UInt16)0 : Convert.ToUInt16( MyValueMin ),
                                                MyValueMax == null ? UInt16.MaxValue : Convert.ToUInt16( MyValueMax ), Convert.ToUInt16( MyValueStep ) ) ) {
                        return false;
                    }

                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + ( (UInt16)MyValue ).ToString( "X4" ) );
                    } else {
                        SetTextWidth( MyValue.ToString() );
                    }

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.UInt32:
                    // 4바이트 부호없는 0 ~ 4294967295
                    if( false == SetStepUInt32( Pos, Convert.ToUInt32( ValueObject ), MyValueMin == null ? (UInt32)0 : Convert.ToUInt32( MyValueMin ),
                                                MyValueMax == null ? UInt32.MaxValue : Convert.ToUInt32( MyValueMax ), Convert.ToUInt32( MyValueStep ) ) ) {
                        return false;
                    }

                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + ( (UInt32)MyValue ).ToString( "X8" ) );
                    } else {
                        SetTextWidth( MyValue.ToString() );
                    }

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;

                case TypeCode.UInt64:
                    // 8바이트 부호없는 0 ~ 18446744073709551615
                    if( false == SetStepUInt64( Pos, Convert.ToUInt64( ValueObject ), MyValueMin == null ? (UInt64)0 : Convert.ToUInt64( MyValueMin ),
                                                MyValueMax == null ? UInt64.MaxValue : Convert.ToUInt64( MyValueMax ), Convert.ToUInt64( MyValueStep ) ) ) {
                        return false;
                    }

                    if( MyUseHexadecimal ) {
                        SetTextWidth( "0x" + ( (UInt64)MyValue ).ToString( "X16" ) );
                    } else {
                        SetTextWidth( MyValue.ToString() );
                    }

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                    break;
            }

            // Reached only after a successful step. OnMouseUp reads this flag to decide whether to
            // send the end notifications.
            MyStepChanged = true;
            return true;
        }

        /// <summary>
        /// 마우스 위치로 필드번호 구한다
        /// </summary>
        /// <returns>필드번호</returns>
        protected int GetFieldIndex()
        {
            // Maps the mouse X to a field: the left border, the text area, the gap before the
            // buttons, then one column of MySymbolRect.Width for each visible button from index 1
            // on. The two step buttons share one column split at half height, which is why the
            // loop starts at 1.
            int PosX = MyMouseLocation.X;
            int EndX = MyWidth - MyBorderPadding.Right;

            // When the right border takes up the whole width there is no text field, and the
            // checks below start at the gap.
            if( EndX > 0 ) {
                // 테두리, 여백 안쪽
                if( PosX <= MyBorderPadding.Left ) {
                    return IndexBorder;
                }

                if( PosX < EndX ) {
                    return IndexText;
                }
            }

            // Example with width 150, right border 75, gap 5, symbol 16 and the default buttons:
            // text up to X 74, gap 75 to 79, min 80 to 95, max 96 to 111, select 112 to 127,
            // default 128 to 143.
            EndX += MySymbolRect.X;

            // 테두리, 여백 밖쪽
            if( PosX < EndX ) {
                return IndexBorder;
            }

            for( int i = 1; i < MyButtonVisible.Length; ++i ) {
                if( MyButtonVisible[i] ) {
                    EndX += MySymbolRect.Width;

                    if( PosX < EndX ) {
                        // The upper half of the step column belongs to the positive step button.
                        if( i == IndexButtonNegStep && MyMouseLocation.Y < MyHeight / 2 ) {
                            i = IndexButtonPosStep;
                        }

                        // A button that is visible but disabled behaves like border: no hover
                        // look, no tooltip, no press.
                        if( MyButtonEnable[i] ) {
                            return i;
                        }

                        return IndexBorder;
                    }
                }
            }

            return IndexBorder;
        }

        /// <summary>
        /// 텍스트를 스크롤바 범위로 유지하기 위해서 설정될 좌표구하기
        /// </summary>
        /// <returns>좌표</returns>
        protected int GetScrollMaxReference()
        {
            // Returns how far the text must move right so that, after getting shorter, it is not
            // left scrolled beyond MyScrollMax with a gap on the right; it returns 0 when no move
            // is needed. For example, with the origin at -50 and the new limit at -30, it returns
            // 20.
            MyScrollMax = MyWidth - MyTextPadding.Right - MyTextRect.Width;

            if( MyScrollMax > MyTextPadding.Left ) {
                MyScrollMax = MyTextPadding.Left;
            }

            if( MyTextRect.X < MyScrollMax ) {
                return MyScrollMax - MyTextRect.X;
            }
            
            return 0;
        }

        /// <summary>
        /// 텍스트를 스크롤바 범위로 유지하기 위해서 설정될 좌표구하기
        /// </summary>
        /// <param name="PosX">현재 좌표</param>
        /// <returns>좌표</returns>
        protected int GetTextPaddingReference( int PosX )
        {
            // Returns the shift that brings an X, usually the caret, back between the left and
            // right text padding. Callers add it to both the caret and the text origin, so the two
            // move together.
            if( MyWidth <= MyTextPadding.Horizontal ) {
                // When the control is too narrow for any text area, the X is moved to the centre
                // of the space inside the borders; for example, width 60 with borders of 5 each
                // gives a target of 30.
                return MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2 - PosX;
            }

            // Example: left padding 10 and caret at 4 give +6; width 150, right padding 80 and
            // caret at 90 give -20.
            if( PosX < MyTextPadding.Left ) {
                return MyTextPadding.Left - PosX;
            }

            if( PosX > MyWidth - MyTextPadding.Right ) {
                return MyWidth - MyTextPadding.Right - PosX;
            }

            return 0;
        }

        /// <summary>
        /// 문자열을 형식의 값으로 변환
        /// </summary>
        /// <param name="Text">변환할 문자열</param>
        /// <param name="Code">값의 형식</param>
        /// <param name="Value">변환된 값, 실패하면 그대로</param>
        /// <returns>변환되면 참</returns>
        protected bool TryParseValue( string Text, TypeCode Code, ref object Value )
        {
            // Read in the current culture, the way SetValueText writes the value with ToString.
            try {
                // When the conversion throws, Value stays as it was passed in, so callers keep
                // their previous object.
                Value = Convert.ChangeType( Text, Code, CultureInfo.CurrentCulture );
                return true;
            } catch( Exception ) {
                return false;
            }
        }

        /// <summary>
        /// Hex값이면 원하는 값을 리턴
        /// </summary>
        /// <param name="Text">확인할 문자열</param>
        /// <returns>바뀐 값,변경할 값이 없으면 널</returns>
        protected object GetHexValue( string Text )
        {
            // NumberStyles.HexNumber does not accept a 0x prefix, so a prefix in either case is
            // removed first. For example, "0x1F" for Byte gives 31.
            if( Text.StartsWith( "0x" ) ) {
                Text = Text.Remove( 0, 2 );
            } else if( Text.StartsWith( "0X" ) ) {
                Text = Text.Remove( 0, 2 );
            }

            // Only the four unsigned types parse as hex. Any other code, text that is not hex, or
            // a number too large for the type gives null, which callers take as a cue to try the
            // normal parser.
            switch( MyCode ) {
                case TypeCode.Byte:
                    Byte ByteValue = 0;

                    if( Byte.TryParse( Text, NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out ByteValue ) ) {
                        return ByteValue;
                    }

                    break;

                case TypeCode.UInt16:
                    UInt16 UInt16Value = 0;

                    if( UInt16.TryParse( Text, NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out UInt16Value ) ) {
                        return UInt16Value;
                    }

                    break;

                case TypeCode.UInt32:
                    UInt32 UInt32Value = 0;

                    if( UInt32.TryParse( Text, NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out UInt32Value ) ) {
                        return UInt32Value;
                    }

                    break;

                case TypeCode.UInt64:
                    UInt64 UInt64Value = 0;

                    if( UInt64.TryParse( Text, NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out UInt64Value ) ) {
                        return UInt64Value;
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// 선택된 문자열 삭제
        /// </summary>
        protected void DeleteSelectText()
        {
            // Removes the selected characters and shrinks the measured width by the selection's
            // pixel width instead of measuring again.
            if( MySelectWidth == 0 ) {
                return;
            }

            MyText = MyText.Remove( MySelectIndex, MySelectLength );
            MyTextRect.Width -= MySelectWidth;

            // If the caret is at the right end of the selection, it moves left by the removed
            // length and width; at the left end it already sits where the removed text began.
            if( MySelectPosX != MyCaretPosX ) {
                MyCaretIndex -= MySelectLength;
                MyCaretPosX -= MySelectWidth;
            }

            // First keeps the shorter text from leaving a gap on the right, then keeps the caret
            // inside the text area. Both shifts move the caret and the text together.
            int Reference = GetScrollMaxReference();
            MyTextRect.X += Reference;
            MyCaretPosX += Reference;

            Reference = GetTextPaddingReference( MyCaretPosX );
            MyTextRect.X += Reference;
            MyCaretPosX += Reference;

            // The selection is cleared through its width alone. The index and length are set again
            // before they are next used.
            MySelectWidth = 0;
        }

        /// <summary>
        /// 캐럿 위치에 문자열 추가
        /// </summary>
        /// <param name="Text">텍스트</param>
        protected void InsertText( string Text )
        {
            // Inserts at MyCaretIndex. A null or empty text is replaced outright, and a caret at
            // or past the end appends.
            if(MyText == null || MyText == string.Empty ) {
                MyText = Text;
            } else if( MyCaretIndex >= MyText.Length ) {
                MyText += Text;
            } else {
                MyText = MyText.Insert( MyCaretIndex, Text );
            }

            // The caret X moves by the measured width of the inserted text, then the caret and
            // text shift together to keep the caret in view. For example, a caret at 145 with a
            // right limit of 140 moves both 5 pixels left.
            MyCaretIndex += Text.Length;
            MyCaretPosX += MyFont.GetTextWidth( Text );

            int Reference = GetTextPaddingReference( MyCaretPosX );
            MyTextRect.X += Reference;
            MyCaretPosX += Reference;

            // The width and scroll limit are refreshed from the new text, the caret is shown for a
            // full blink, and the text is checked again before the repaint.
            SetTextWidth();
            SetCaretActivated();
            SetErrorText();

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// End키를 누른 것과 같은 조정
        /// </summary>
        protected void KeyEnd()
        {
            // Scrolls so the end of the text is visible and puts the caret after the last
            // character. In a control narrower than the text paddings, the text end is placed at
            // the centre instead, the same layout OnMouseUp and SetFocus use.
            MySelectWidth = 0;

            if( MyWidth <= MyTextPadding.Horizontal ) {
                MyTextRect.X = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2 - MyTextRect.Width;
                MyCaretPosX = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2;
            } else {
                MyTextRect.X = MyScrollMax;
                MyCaretPosX = MyScrollMax + MyTextRect.Width;
            }

            MyCaretIndex = MyText.Length;
            SetCaretActivated();
        }

        /// <summary>
        /// Home키를 누른 것과 같은 조정
        /// </summary>
        protected void KeyHome()
        {
            // Scrolls the text back to its start and puts the caret before the first character. In
            // the narrow case the text start is placed at the centre.
            MySelectWidth = 0;

            if( MyWidth <= MyTextPadding.Horizontal ) {
                MyTextRect.X = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2;
                MyCaretPosX = MyTextRect.X;
            } else {
                MyTextRect.X = MyTextPadding.Left;
                MyCaretPosX = MyTextPadding.Left;
            }

            MyCaretIndex = 0;
            SetCaretActivated();
        }

        /// <summary>
        /// 왼쪽 문자열 위치로 이동
        /// </summary>
        /// <returns>되돌림 여부</returns>
        protected bool KeyLeft()
        {
            // Moves the caret one character left by that character's width and drops any
            // selection. At the start it returns false, so OnKeyDown skips the repaint.
            MySelectWidth = 0;

            if( 1 > MyCaretIndex ) {
                return false;
            } else {
                MyCaretIndex--;
                MyCaretPosX -= GetCharDistance( MyFont, MyText[MyCaretIndex] );

                int Reference = GetTextPaddingReference( MyCaretPosX );
                MyTextRect.X += Reference;
                MyCaretPosX += Reference;
                SetCaretActivated();
                return true;
            }
        }

        /// <summary>
        /// 오른쪽 문자열 위치로 이동
        /// </summary>
        /// <returns>되돌림 여부</returns>
        protected bool KeyRight()
        {
            // Mirror of KeyLeft: the width of the character under the caret is added before the
            // index moves past it, and at the end it returns false.
            MySelectWidth = 0;

            if( MyCaretIndex >= MyText.Length ) {
                return false;
            } else {
                MyCaretPosX += GetCharDistance( MyFont, MyText[MyCaretIndex] );
                MyCaretIndex++;

                int Reference = GetTextPaddingReference( MyCaretPosX );
                MyTextRect.X += Reference;
                MyCaretPosX += Reference;
                SetCaretActivated();
                return true;
            }
        }

        /// <summary>
        /// Ctrl + x키를 누른 것과 같은 조정
        /// </summary>
        /// <returns>되돌림 여부</returns>
        protected bool KeyCut()
        {
            // Needs a selection and an editable type; it copies the selected characters to the
            // clipboard and deletes them. OnKeyDown repaints only when this returns true.
            if( MySelectWidth == 0 ) {
                System.Media.SystemSounds.Exclamation.Play();
                return false;
            }

            if( MyTextMaxLength == 0 ) {
                System.Media.SystemSounds.Exclamation.Play();
                return false;
            }

            Clipboard.SetText( MyText.Substring( MySelectIndex, MySelectLength ) );
            DeleteSelectText();
            return true;
        }

        /// <summary>
        /// Ctrl + c키를 누른 것과 같은 조정
        /// </summary>
        /// <returns>되돌림 여부</returns>
        protected bool KeyCopy()
        {
            // Copying needs only a selection, so it works in read-only mode and for types that
            // allow no input.
            if( MySelectWidth == 0 ) {
                System.Media.SystemSounds.Exclamation.Play();
                return false;
            }

            Clipboard.SetText( MyText.Substring( MySelectIndex, MySelectLength ) );
            return true;
        }

        /// <summary>
        /// Ctrl + v키를 누른 것과 같은 조정
        /// </summary>
        /// <returns>되돌림 여부</returns>
        protected bool KeyInsert()
        {
            // Pastes the first line of clipboard text at the caret after deleting any selection.
            // Each refusal re-checks and repaints, because the selection may already be gone by
            // then.
            if( MyTextMaxLength == 0 ) {
                System.Media.SystemSounds.Exclamation.Play();
                return false;
            }

            if( false == Clipboard.ContainsText() ) {
                System.Media.SystemSounds.Exclamation.Play();
                return false;
            }

            DeleteSelectText();
            string Text = Clipboard.GetText();

            if( Text == null || Text == string.Empty ) {
                System.Media.SystemSounds.Exclamation.Play();
                SetErrorText();

                if( PaintEvent != null ) {
                    PaintEvent();
                } else {
                    UpdatePaint( false );
                }

                return false;
            }

            // Tabs become single spaces, the text is split on the platform newline with empty
            // lines dropped, and only the first non-empty line is used. For example,
            // "\r\n12\r\n34" pastes "12" on Windows.
            Text = Text.Replace( '\t', ' ' );
            string[] TextArray = Text.Split( new string[]{ Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries );

            if( TextArray == null || TextArray.Length == 0 ) {
                System.Media.SystemSounds.Exclamation.Play();
                SetErrorText();

                if( PaintEvent != null ) {
                    PaintEvent();
                } else {
                    UpdatePaint( false );
                }

                return false;
            }

            Text = TextArray[0];

            // The length check uses the text left after the selection was deleted. For example,
            // max 4, text "12" and clipboard "345" give 5 > 4, so the paste is refused.
            if( Text.Length + MyText.Length > MyTextMaxLength ) {
                System.Media.SystemSounds.Exclamation.Play();
                SetErrorText();

                if( PaintEvent != null ) {
                    PaintEvent();
                } else {
                    UpdatePaint( false );
                }

                return false;
            }

            // A single disallowed character rejects the whole paste, and nothing is inserted.
            for( int i = 0; i < Text.Length; i++ ) {
                if( false == CheckChar( i, Text[i] ) ) {
                    SetErrorText();

                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    return false;
                }
            }

            InsertText( Text );
            return true;
        }

        /// <summary>
        /// 문자열 문자 확인
        /// </summary>
        /// <param name="Index">문자위치</param>
        /// <param name="Value">문자</param>
        /// <returns>확인여부</returns>
        protected bool CheckChar( int Index, char Value )
        {
            // Without a format string, every character is accepted.
            if( MyFormatString == null ) {
                return true;
            }

            // For strings without the letter format, MyFormatString lists forbidden characters;
            // otherwise it lists the only allowed ones. For Int32, "-0123456789" makes 'a' beep
            // and be refused.
            if( MyCode == TypeCode.String && false == MyUseFormatLetter ) {
                if( MyFormatString.IndexOf( Value ) != IndexNothing ) {
                    System.Media.SystemSounds.Exclamation.Play();
                    return false;
                }
            } else {
                if( MyFormatString.IndexOf( Value ) == IndexNothing ) {
                    System.Media.SystemSounds.Exclamation.Play();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 값 폭 확인
        /// </summary>
        /// <param name="ValueObject">값</param>
        /// <returns></returns>
        protected bool CheckMinMax( object ValueObject )
        {
            // Returns true when the value lies within MyValueMin..MyValueMax after converting both
            // to MyCode. A null bound is not checked, and null input fails. String, Char, Boolean
            // and any code not listed always pass.
            if( ValueObject == null ) {
                return false;
            }

            switch( MyCode ) {
                case TypeCode.String:
                    // 문자열
                    return true;

                case TypeCode.Char:
                    // 문자
                    return true;

                // Each numeric case compares in its own type, so bounds stored in that type by
                // SetFormat compare exactly.
                case TypeCode.DateTime:
                    // 날짜시간일 경우, .-/ :0123456789
                    DateTime ValueDateTime = Convert.ToDateTime( ValueObject );

                    if( MyValueMax != null ) {
                        DateTime DateTimeMax = Convert.ToDateTime( MyValueMax );

                        if( ValueDateTime > DateTimeMax ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        DateTime DateTimeMin = Convert.ToDateTime( MyValueMin );

                        if( ValueDateTime < DateTimeMin ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.Single:
                    // 소수점 32비트 -.0123456789E-38 ~ -.0123456789E-38
                    float ValueFloat = Convert.ToSingle( ValueObject );

                    if( MyValueMax != null ) {
                        float FloatMax = Convert.ToSingle( MyValueMax );

                        if( ValueFloat > FloatMax ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        float FloatMin = Convert.ToSingle( MyValueMin );

                        if( ValueFloat < FloatMin ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.Double:
                    // 소수점 64비트 -.0123456789E-307 ~ -.0123456789E-307
                    double ValueDouble = Convert.ToDouble( ValueObject );

                    if( MyValueMax != null ) {
                        double DoubleMax = Convert.ToDouble( MyValueMax );

                        if( ValueDouble > DoubleMax ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        double DoubleMin = Convert.ToDouble( MyValueMin );

                        if( ValueDouble < DoubleMin ) {
                            return false;
                        }
                    }
                    return true;

                case TypeCode.Decimal:
                    // 고정소수점 128비트 -.0123456789 ~ -.0123456789
                    decimal ValueDecimal = Convert.ToDecimal( ValueObject );

                    if( MyValueMax != null ) {
                        decimal DecimalMax = Convert.ToDecimal( MyValueMax );

                        if( ValueDecimal > DecimalMax ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        decimal DecimalMin = Convert.ToDecimal( MyValueMin );

                        if( ValueDecimal < DecimalMin ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.Boolean:
                    // 불린
                    // 항상 true || false
                    return true;

                case TypeCode.SByte:
                    // 부호있는 1바이트 -127 ~ 127
                    // -71 입력까지
                    sbyte ValueSByte = Convert.ToSByte( ValueObject );

                    if( MyValueMax != null ) {
                        sbyte SByteMax = Convert.ToSByte( MyValueMax );

                        if( ValueSByte > SByteMax ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        sbyte SByteMin = Convert.ToSByte( MyValueMin );

                        if( ValueSByte < SByteMin ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.Int16:
                    // 부호있는 2바이트 -32767 ~ 32767
                    // -6717 입력까지
                    short ValueInt16 = Convert.ToInt16( ValueObject );

                    if( MyValueMax != null ) {
                        short Int16Max = Convert.ToInt16( MyValueMax );

                        if( ValueInt16 > Int16Max ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        short Int16Min = Convert.ToInt16( MyValueMin );

                        if( ValueInt16 < Int16Min ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.Int32:
                    // 부호있는 4바이트 -2147483648 ~ 2147483647
                    // -214748364 입력까지
                    int ValueInt32 = Convert.ToInt32( ValueObject );

                    if( MyValueMax != null ) {
                        int Int32Max = Convert.ToInt32( MyValueMax );

                        if( ValueInt32 > Int32Max ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        int Int32Min = Convert.ToInt32( MyValueMin );

                        if( ValueInt32 < Int32Min ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.Int64:
                    // 부호있는 8바이트 -9223372036854775808 - 9223372036854775807
                    // -922337203685477580 입력까지
                    long ValueInt64 = Convert.ToInt64( ValueObject );

                    if( MyValueMax != null ) {
                        long Int64Max = Convert.ToInt64( MyValueMax );

                        if( ValueInt64 > Int64Max ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        long Int64Min = Convert.ToInt64( MyValueMin );

                        if( ValueInt64 < Int64Min ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.Byte:
                    // 1바이트 부호없는 0 ~ 255
                    // 25 입력까지
                    byte ValueByte = Convert.ToByte( ValueObject );

                    if( MyValueMax != null ) {
                        byte ByteMax = Convert.ToByte( MyValueMax );

                        if( ValueByte > ByteMax ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        byte ByteMin = Convert.ToByte( MyValueMin );

                        if( ValueByte < ByteMin ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.UInt16:
                    // 2바이트 부호없는 0 ~ 65535
                    // 6553 입력까지
                    ushort ValueUInt16 = Convert.ToUInt16( ValueObject );

                    if( MyValueMax != null ) {
                        ushort UInt16Max = Convert.ToUInt16( MyValueMax );

                        if( ValueUInt16 > UInt16Max ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        ushort UInt16Min = Convert.ToUInt16( MyValueMin );

                        if( ValueUInt16 < UInt16Min ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.UInt32:
                    // 4바이트 부호없는 0 ~ 4294967295
                    // 429496729 입력까지
                    uint ValueUInt32 = Convert.ToUInt32( ValueObject );

                    if( MyValueMax != null ) {
                        uint UInt32Max = Convert.ToUInt32( MyValueMax );

                        if( ValueUInt32 > UInt32Max ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        uint UInt32Min = Convert.ToUInt32( MyValueMin );

                        if( ValueUInt32 < UInt32Min ) {
                            return false;
                        }
                    }

                    return true;

                case TypeCode.UInt64:
                    // 8바이트 부호없는 0 ~ 18446744073709551615
                    // 1844674407370955161 입력까지
                    ulong ValueUInt64 = Convert.ToUInt64( ValueObject );

                    if( MyValueMax != null ) {
                        ulong UInt64Max = Convert.ToUInt64( MyValueMax );

                        if( ValueUInt64 > UInt64Max ) {
                            return false;
                        }
                    }

                    if( MyValueMin != null ) {
                        ulong UInt64Min = Convert.ToUInt64( MyValueMin );

                        if( ValueUInt64 < UInt64Min ) {
                            return false;
                        }
                    }

                    return true;
            }

            return true;
        }

        /// <summary>
        /// 값 변경 확인
        /// </summary>
        /// <param name="OldValue">원래 값</param>
        /// <param name="NewValue">변경할 값</param>
        /// <returns>변경여부</returns>
        protected bool CheckNewValue( object OldValue, object NewValue )
        {
            // Tells CloseEntry whether the parsed value differs from the old one. Both are
            // converted to MyCode first, so boxed values compare by value, and codes not listed,
            // such as Object, always count as unchanged.
            switch( MyCode ) {
                case TypeCode.String:
                    // 문자열
                    string OldString = Convert.ToString( OldValue );
                    string NewString = Convert.ToString( NewValue );

                    if( OldString == NewString ) {
                        return false;
                    }
                    return true;

                case TypeCode.Char:
                    // 문자
                    char OldChar = Convert.ToChar( OldValue );
                    char NewChar = Convert.ToChar( NewValue );

                    if( OldChar == NewChar ) {
                        return false;
                    }
                    return true;

                case TypeCode.DateTime:
                    // 날짜시간일 경우, .-/ :0123456789
                    DateTime OldDateTime = Convert.ToDateTime( OldValue );
                    DateTime NewDateTime = Convert.ToDateTime( NewValue );

                    if( OldDateTime == NewDateTime ) {
                        return false;
                    }
                    return true;

                case TypeCode.Single:
                    // 소수점 32비트 -.0123456789E-38 ~ -.0123456789E-38
                    Single OldSingle = Convert.ToSingle( OldValue );
                    Single NewSingle = Convert.ToSingle( NewValue );

                    if( OldSingle == NewSingle ) {
                        return false;
                    }

                    return true;

                case TypeCode.Double:
                    // 소수점 64비트 -.0123456789E-307 ~ -.0123456789E-307
                    Double OldDouble = Convert.ToDouble( OldValue );
                    Double NewDouble = Convert.ToDouble( NewValue );

                    if( OldDouble == NewDouble ) {
                        return false;
                    }

                    return true;

                case TypeCode.Decimal:
                    // 고정소수점 128비트 -.0123456789 ~ -.0123456789
                    Decimal OldDecimal = Convert.ToDecimal( OldValue );
                    Decimal NewDecimal = Convert.ToDecimal( NewValue );

                    if( OldDecimal == NewDecimal ) {
                        return false;
                    }

                    return true;

                case TypeCode.Boolean:
                    // 불린
                    // 항상 true || false
                    bool OldBoolean = Convert.ToBoolean( OldValue );
                    bool NewBoolean = Convert.ToBoolean( NewValue );

                    if( OldBoolean == NewBoolean ) {
                        return false;
                    }

                    return true;

                case TypeCode.SByte:
                    // 부호있는 1바이트 -127 ~ 127
                    // -71 입력까지
                    sbyte OldSByte = Convert.ToSByte( OldValue );
                    sbyte NewSByte = Convert.ToSByte( NewValue );

                    if( OldSByte == NewSByte ) {
                        return false;
                    }

                    return true;

                case TypeCode.Int16:
                    // 부호있는 2바이트 -32767 ~ 32767
                    // -6717 입력까지
                    short OldInt16 = Convert.ToInt16( OldValue );
                    short NewInt16 = Convert.ToInt16( NewValue );

                    if( OldInt16 == NewInt16 ) {
                        return false;
                    }

                    return true;

                case TypeCode.Int32:
                    // 부호있는 4바이트 -2147483648 ~ 2147483647
                    // -214748364 입력까지
                    int OldInt32 = Convert.ToInt32( OldValue );
                    int NewInt32 = Convert.ToInt32( NewValue );

                    if( OldInt32 == NewInt32 ) {
                        return false;
                    }
                    return true;

                case TypeCode.Int64:
                    // 부호있는 8바이트 -9223372036854775808 - 9223372036854775807
                    // -922337203685477580 입력까지
                    long OldInt64 = Convert.ToInt64( OldValue );
                    long NewInt64 = Convert.ToInt64( NewValue );

                    if( OldInt64 == NewInt64 ) {
                        return false;
                    }

                    return true;

                case TypeCode.Byte:
                    // 1바이트 부호없는 0 ~ 255
                    // 25 입력까지
                    byte OldByte = Convert.ToByte( OldValue );
                    byte NewByte = Convert.ToByte( NewValue );

                    if( OldByte == NewByte ) {
                        return false;
                    }

                    return true;

                case TypeCode.UInt16:
                    // 2바이트 부호없는 0 ~ 65535
                    // 6553 입력까지
                    ushort OldUInt16 = Convert.ToUInt16( OldValue );
                    ushort NewUInt16 = Convert.ToUInt16( NewValue );

                    if( OldUInt16 == NewUInt16 ) {
                        return false;
                    }

                    return true;

                case TypeCode.UInt32:
                    // 4바이트 부호없는 0 ~ 4294967295
                    // 429496729 입력까지
                    uint OldUInt32 = Convert.ToUInt32( OldValue );
                    uint NewUInt32 = Convert.ToUInt32( NewValue );

                    if( OldUInt32 == NewUInt32 ) {
                        return false;
                    }

                    return true;

                case TypeCode.UInt64:
                    // 8바이트 부호없는 0 ~ 18446744073709551615
                    // 1844674407370955161 입력까지
                    ulong OldUInt64 = Convert.ToUInt64( OldValue );
                    ulong NewUInt64 = Convert.ToUInt64( NewValue );

                    if( OldUInt64 == NewUInt64 ) {
                        return false;
                    }

                    return true;
            }

            return false;
        }

        /// <summary>
        /// 입력종료
        /// </summary>
        /// <param name="LostFocus">입력 취소 여부</param>
        protected void CloseEntry( bool LostFocus )
        {
            // Ends editing: gives up focus, stops the caret and scroll timers, scrolls back to the
            // start and drops the selection. With LostFocus false and no error, the text is parsed
            // into MyValue; otherwise MyValue stays as it was.
            MyDevice.FocusControl = null;
            MyTimerCaret.Enabled = false;
            MyTimerScroll.Enabled = false;
            MyTextRect.X = MyTextPadding.Left;
            MySelectWidth = 0;
            MyShowCaret = false;

            bool ValueChanged = false;

            // Types that allow no input have nothing to parse, and their text is left untouched.
            if( MyTextMaxLength > 0 ) {
                if( MyError == false && LostFocus == false ) {
                    object OldValue = MyValue;

                    // Hex text is tried first. If it is not hex, MyValue is null at this point and
                    // the normal parser fills it in.
                    if( MyUseHexadecimal ) {
                        MyValue = GetHexValue( MyText );

                        if( MyValue == null ) {
                            TryParseValue( MyText, MyCode, ref MyValue );
                        }
                    } else {
                        TryParseValue( MyText, MyCode, ref MyValue );
                    }

                    // The parsed value is compared with the value held before parsing, so
                    // ValueEvent fires only for a real change.
                    ValueChanged = CheckNewValue( OldValue, MyValue );
                }

                // The text is rebuilt from MyValue in every case, so a cancelled or invalid edit
                // shows the committed value again.
                SetValueText( MyValue, MyCode );
                SetTextWidth();
            }

            MyError = false;
            MyFieldIndex = IndexNothing;

            // ValueEvent is raised only for a changed value. LostFocusEvent always follows and
            // reports whether the value changed.
            if( ValueChanged ) {
                if( ValueEvent != null ) {
                    ValueEvent( this, MyValue );
                }
            }

            if( LostFocusEvent != null ) {
                LostFocusEvent( ValueChanged, MyValue );
            }

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 텍스트 툴팁 보여주기
        /// </summary>
        /// <param name="Text">텍스트</param>
        protected void ShowTipText( string Text )
        {
            // The tip covers the button strip on the right, in screen coordinates: from the start
            // of the right border to the right edge, over the full display height.
            MyTipItem.ScreenPoint = MyDevice.PointToScreen( MyDisplayRect.X + MyWidth - MyBorderPadding.Right, MyDisplayRect.Y );
            MyTipItem.ScreenSize = new Size( MyBorderPadding.Right, MyDisplayRect.Height );
            MyTipItem.Text = Text;
            TDTipWindow.ShowTip( MyTipItem, 1000 );
        }

        /// <summary>
        /// 크기 조정
        /// </summary>
        protected override void OnResize()
        {
            // Takes the new size from the display rectangle, never below MinSize, then centres the
            // text and symbol vertically and refreshes the scroll limit.
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;

            if( MyWidth < MyMinSize.Width ) {
                MyWidth = MyMinSize.Width;
            }

            if( MyHeight < MyMinSize.Height ) {
                MyHeight = MyMinSize.Height;
            }

            // Example: height 40, text padding 5 at top and bottom, and font height 16 give Y = 5
            // + (40 - 10 - 16) / 2 = 12.
            MyTextRect.Y = MyTextPadding.Top + ( MyHeight - MyTextPadding.Vertical - MyTextRect.Height ) / 2;
            MySymbolRect.Y = MyBorderPadding.Top + ( MyHeight - MyBorderPadding.Vertical - MySymbolRect.Height ) / 2;
            SetScrollMax();
        }

        /// <summary>
        /// 그림 그리기
        /// </summary>
        protected override void OnPaint()
        {
            // Buttons are drawn left to right, starting at the start of the right border plus the
            // symbol gap, in the same columns GetFieldIndex tests.
            int ButtonX = MySymbolRect.X + MyWidth - MyBorderPadding.Right;

            // 백그라운드
            if( MyEnabled ) {
                // The background colour is chosen in priority order: read-only first, then error,
                // then normal.
                if( MyUseReadOnly ) {
                    FillBackground( MyReadOnlyColor );
                } else if( MyError ) {
                    FillBackground( MyErrorColor );
                } else {
                    FillBackground( MyBackColor );
                }

                // 텍스트
                if( MySelectWidth > 0 ) {
                    // With a selection, the text is drawn with the selected range in its own text
                    // and background colours.
                    DrawTextLine( MyFont, MyText, MyTextRect.X, MyTextRect.Y, MyTextRect.Width, MyTextRect.Height, MyTextColor,
                                  MySelectIndex, MySelectLength, MyTextSelectColor, MyBackSelectColor );
                } else {
                    DrawTextLine( MyFont, MyText, MyTextRect.X, MyTextRect.Y, MyTextRect.Width, MyTextColor );
                }

                // The caret is a vertical line the height of the text, drawn only during the
                // visible half of the blink.
                if( MyShowCaret ) {
                    DrawLineY( MyCaretPosX, MyTextRect.Y, MyTextRect.Height, MyTextColor );
                }

                // 테두리
                DrawBorderLine( 0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor );

                // 필드버튼
                for( int i = 0; i < MyButtonVisible.Length; ++i ) {
                    // Indexes 0 and 1 share one column. X advances only after buttons from index 1
                    // on, so the positive step button is drawn at the same X as the negative one,
                    // in the upper half.
                    if( MyButtonVisible[i] ) {
                        if( MyFieldIndex == i ) {
                            // A pressed look applies while the left button is held on the hovered
                            // field.
                            if( ( MyMouseButton & MouseButtons.Left ) == MouseButtons.Left ) {
                                // 눌렀을 때
                                if( i < IndexButtonMin ) {
                                    // Each step button fills half the inner height; for example,
                                    // display height 26 with borders of 3 and 3 gives 10.
                                    int Size = ( MyDisplayRect.Height - MyBorderPadding.Vertical ) / 2;

                                    if( i == IndexButtonPosStep ) {
                                        // 방향 단계값
                                        FillRectangle( ButtonX, MyBorderPadding.Top, MySymbolRect.Width, Size, MyPressColor );
                                    } else {
                                        // 음방향 단계값
                                        FillRectangle( ButtonX, MyHeight - MyBorderPadding.Bottom - Size, MySymbolRect.Width, Size, MyPressColor );
                                    }
                                } else {
                                    // 최소 또는 최대
                                    FillRectangle( ButtonX, MyBorderPadding.Top,
                                                   MySymbolRect.Width, MyDisplayRect.Height - MyBorderPadding.Vertical, MyPressColor );
                                }

                            } else if( i < IndexButtonMin ) {

                                // Hovering over a step button draws only its half of the gradient,
                                // the top or the bottom one.
                                if( i == IndexButtonPosStep ) {
                                    // 방향 단계값
                                    DrawLineXColorArray( ButtonX, MyBorderPadding.Top, MySymbolRect.Width, MyHoverTopColorArray );
                                } else {
                                    // 음방향 단계값
                                    DrawLineXColorArray( ButtonX, MyHeight - MyBorderPadding.Bottom - MyHoverBottomColorArray.Length,
                                                         MySymbolRect.Width, MyHoverBottomColorArray );
                                }
                            } else {
                                // 최소 또는 최대
                                DrawLineXColorArray( ButtonX, MyBorderPadding.Top, MySymbolRect.Width, MyHoverTopColorArray );
                                DrawLineXColorArray( ButtonX, MyHeight - MyBorderPadding.Bottom - MyHoverBottomColorArray.Length, MySymbolRect.Width, MyHoverBottomColorArray );
                            }

                            // 호버 상태로 버튼
                            DrawImageAlpha( ButtonX, MySymbolRect.Y, MySymbolRect.Width, MySymbolRect.Height, MySymbolImage, MySymbolRect.Width * ( i * 2 + 1 ), 0 );
                        } else {
                            // The symbol image is a strip with two frames per button, each
                            // MySymbolRect.Width wide: frame i*2 is the normal look and i*2+1 the
                            // hover look. The max button (index 3) therefore uses offsets of 6 and
                            // 7 widths, and a disabled button uses its normal frame tinted with
                            // the disable colour.
                            if( MyButtonEnable[i] ) {
                                // 그냥 상태 버튼
                                DrawImageAlpha( ButtonX, MySymbolRect.Y, MySymbolRect.Width, MySymbolRect.Height, MySymbolImage, MySymbolRect.Width * i * 2, 0 );
                            } else {
                                // 다른 색상으로 버튼
                                DrawImageAlphaColor( ButtonX, MySymbolRect.Y, MySymbolRect.Width, MySymbolRect.Height, MySymbolImage, MySymbolRect.Width * i * 2, 0, MyDisableColor );
                            }
                        }

                        // Advancing only after index 1 and above keeps the two step buttons in one
                        // column.
                        if( i > 0 ) {
                            ButtonX += MySymbolRect.Width;
                        }
                    }
                }

                return;
            }

            // 비활성화
            FillBackground( MyReadOnlyColor );
            // The disabled look uses the read-only background and the disabled text colour, with
            // no caret, selection or hover, and every visible button tinted.
            DrawTextLine( MyFont, MyText, MyTextRect.X, MyTextRect.Y, MyTextRect.Width, MyTextDisableColor );
            DrawBorderLine( 0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor );

            // Button positions follow the same column rule as in the enabled case.
            for( int i = 0; i < MyButtonVisible.Length; ++i ) {
                if( MyButtonVisible[i] ) {
                    DrawImageTransparent( ButtonX, MySymbolRect.Y, MySymbolRect.Width, MySymbolRect.Height, MySymbolImage, MySymbolRect.Width * i * 2, 0, MyDisableColor );

                    if( i > 0 ) {
                        ButtonX += MySymbolRect.Width;
                    }
                }
            }
        }

        /// <summary>
        /// 컨트롤 비활성화시
        /// </summary>
        /// <param name="Type">비활성화 방향</param>
        protected override void OnLostFocus( TDDrawMessageLostFocus Type )
        {
            // Focus moving elsewhere ends the edit by the same path as Enter or cancel, and
            // MyUsePressEnter chooses which one.
            CloseEntry( MyUsePressEnter );
        }

        /// <summary>
        /// 마우스 이동시
        /// </summary>
        /// <param name="Activated">활성화 여부</param>
        protected override void OnMouseMove( bool Activated )
        {
            // Cursor, tooltip and hover paint are updated only when the field under the mouse
            // changes, so moving within one field does no work.
            int Index = GetFieldIndex();

            if( MyFieldIndex == Index ) {
                return;
            }

            // The new field drives the hover drawing in OnPaint and the action taken in
            // OnMouseDown and OnMouseUp.
            MyFieldIndex = Index;

            switch( Index ) {
                case IndexBorder:
                    // 테두리
                    MyDevice.Cursor = Cursors.Default;
                    TDTipWindow.HideTip();
                    break;
                
                case IndexText:
                    // 텍스트
                    MyDevice.Cursor = Cursors.IBeam;
                    TDTipWindow.HideTip();
                    break;

                default:
                    // 버튼
                    MyDevice.Cursor = Cursors.Hand;

                    // MyLanguage is indexed by the TDDrawControlLanguage.ValueControlButton* constants.
                    switch( Index ) {
                        case IndexButtonMax:
                            ShowTipText( MyLanguage[TDDrawControlLanguage.ValueControlButtonMax] );
                            break;

                        case IndexButtonMin:
                            ShowTipText( MyLanguage[TDDrawControlLanguage.ValueControlButtonMin] );
                            break;

                        case IndexButtonNegStep:
                            ShowTipText( MyLanguage[TDDrawControlLanguage.ValueControlButtonNegStep] );
                            break;

                        case IndexButtonPosStep:
                            ShowTipText( MyLanguage[TDDrawControlLanguage.ValueControlButtonPosStep] );
                            break;

                        case IndexButtonSelect:
                            ShowTipText( MyLanguage[TDDrawControlLanguage.ValueControlButtonSelect] );
                            break;

                        case IndexButtonValue:
                            ShowTipText( MyLanguage[TDDrawControlLanguage.ValueControlButtonDefault] );
                            break;
                    }

                    break;
            }

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 마우스 이동시 누른상태
        /// </summary>
        protected override void OnMouseMoveDown()
        {
            // Extends a drag-selection started in OnMouseDown, but only while this control has
            // focus and the press began in the text.
            if( MyEnabled == false ) {
                return;
            }

            if( MyFieldIndex != IndexText ) {
                return;
            }

            if( MyDevice.FocusControl != this ) {
                return;
            }

            // Outside the borders the scroll timer takes over and extends the selection as it
            // scrolls; inside them, the timer stops and the caret end follows the mouse directly.
            if( MyMouseLocation.X < MyBorderPadding.Left || MyMouseLocation.X > MyWidth - MyBorderPadding.Right ) {
                MyTimerScroll.Enabled = true;
                return;
            }

            MyTimerScroll.Enabled = false;

            int Index = IndexNothing;
            int PosX = GetTextLocationX( MyFont, MyText, MyTextRect.X, ref Index, MyMouseLocation.X );
            SetSelectPos( PosX, Index );

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 마우스 벗어나기시
        /// </summary>
        protected override void OnMouseLeave()
        {
            // Leaving the control clears the hover field so no button stays highlighted.
            MyFieldIndex = IndexNothing;

            // Stopping the wheel timer here drops its pending end notification.
            if( MyTimerWheel != null && MyTimerWheel.Enabled ){
                MyTimerWheel.Enabled = false;
            }

            TDTipWindow.HideTip();

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 마우스 버튼 눌렀을 시
        /// </summary>
        /// <param name="Button">버튼</param>
        protected override void OnMouseDown( MouseButtons Button )
        {
            // 버튼체크
            if( MyMouseButton != Button ) {
                return;
            }

            // Any press hides the button tooltip.
            TDTipWindow.HideTip();

            int Index;
            int PosX;

            switch( MyFieldIndex ) {
                case IndexText:
                    // Clicking the text takes focus and sets both the caret and the selection
                    // anchor at the nearest character boundary, with an empty selection.
                    MyDevice.FocusControl = this;

                    Index = IndexNothing;
                    PosX = GetTextLocationX( MyFont, MyText, MyTextRect.X, ref Index, MyMouseLocation.X );

                    MyCaretPosX = PosX;
                    MySelectStartPosX = PosX;
                    MySelectWidth = 0;
                    MySelectStartIndex = Index;
                    MySelectLength = 0;
                    SetCaretActivated();

                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    break;

                case IndexBorder:
                    return;

                case IndexButtonPosStep:
                    // 방향 단계증감
                    if( MyDevice.FocusControl == this ) {
                        // A pending text edit is committed before stepping, so the step starts
                        // from the typed value when that value was valid.
                        CloseEntry( false );
                    }

                    MyFieldIndex = IndexButtonPosStep;
                    // One step is taken at once. MyStepChanged is cleared first, so OnMouseUp can
                    // tell whether anything changed during the hold.
                    MyStepChanged = false;
                    SetStepValue( true, MyValue );
                    MyStepPos = true;
                    // The first repeat waits 500 ms, after which TimerStepTick speeds up.
                    MyTimerStep.Interval = 500;
                    MyTimerStep.Enabled = true;

                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    break;

                case IndexButtonNegStep:
                    // 음방향 단계증감
                    if( MyDevice.FocusControl == this ) {
                        CloseEntry( false );
                    }

                    MyFieldIndex = IndexButtonNegStep;
                    MyStepChanged = false;
                    SetStepValue( false, MyValue );
                    MyStepPos = false;
                    MyTimerStep.Interval = 500;
                    MyTimerStep.Enabled = true;

                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    break;

                // Other buttons show only their pressed look here; their action happens on release
                // in OnMouseUp.
                default:
                    // 그외 버튼
                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    break;
            }
        }

        /// <summary>
        /// 마우스 버튼 놓았을 시
        /// </summary>
        /// <param name="Button">버튼</param>
        protected override void OnMouseUp( MouseButtons Button )
        {
            // 버튼체크
            if( MyMouseButton != MouseButtons.None ) {
                // Runs only once every mouse button has been released.
                return;
            }

            switch( MyFieldIndex ) {
                case IndexText:
                    // 텍스트
                    if( MyDevice.FocusControl != this ) {
                        return;
                    }

                    // The release position is clamped inside the borders, snapped to a character
                    // and scrolled into view. The anchor moves with the text, so the selection
                    // keeps its start.
                    MyTimerScroll.Enabled = false;

                    int PosX = MyMouseLocation.X;

                    if( PosX < MyBorderPadding.Left ) {
                        PosX = MyBorderPadding.Left;
                    }

                    if( PosX > MyWidth - MyBorderPadding.Right ) {
                        PosX = MyWidth - MyBorderPadding.Right;
                    }

                    int Index = IndexNothing;
                    PosX = GetTextLocationX( MyFont, MyText, MyTextRect.X, ref Index, PosX );

                    int Reference = GetTextPaddingReference( PosX );
                    PosX += Reference;
                    MyTextRect.X += Reference;
                    MySelectStartPosX += Reference;
                    MyCaretIndex = Index;
                    SetSelectPos( PosX, Index );

                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    return;

                case IndexBorder:
                    return;

                case IndexButtonPosStep:
                    // 방향 단계증감
                    if( MyStepChanged ) {
                        // End notifications are sent only if at least one step took effect during
                        // the hold, while the repeat timer is stopped either way.
                        if( ChangedStepEvent != null ) {
                            ChangedStepEvent( false, MyValue );
                        }

                        if( StepEvent != null ) {
                            StepEvent( true, this, MyValue );
                        }
                    }

                    MyTimerStep.Enabled = false;

                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    return;

                case IndexButtonNegStep:
                    // 음방향 단계증감
                    if( MyStepChanged ) {
                        if( ChangedStepEvent != null ) {
                            ChangedStepEvent( false, MyValue );
                        }

                        if( StepEvent != null ) {
                            StepEvent( true, this, MyValue );
                        }
                    }

                    MyTimerStep.Enabled = false;

                    if( PaintEvent != null ) {
                        PaintEvent();
                    } else {
                        UpdatePaint( false );
                    }

                    return;

                // Min, max and default replace only the text, not MyValue. The code below enters
                // edit mode with that text selected and checked, and the value is set when the
                // entry closes. The select button and other fields fall through with the current
                // text.
                case IndexButtonMin:
                    // 최소값
                    SetValueText( MyValueMin, MyCode );
                    break;

                case IndexButtonMax:
                    // 최대값
                    SetValueText( MyValueMax, MyCode );
                    break;

                case IndexButtonValue:
                    // 초기값
                    SetValueText( MyValueDefault, MyCode );
                    break;
            }

            // With no room inside the borders the entry cannot be edited, so the text is checked
            // and committed at once; width 10 with borders of 5 and 5 is such a case.
            if( MyWidth <= MyBorderPadding.Horizontal + 1 ) {
                SetErrorText();
                CloseEntry( false );
                return;
            }

            // Same layout as KeyEnd: the end of the text is visible and the caret sits after it.
            if( MyWidth <= MyTextPadding.Horizontal ) {
                MyTextRect.X = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2 - MyTextRect.Width;
                MyCaretPosX = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2;
            } else {
                MyTextRect.X = MyScrollMax;
                MyCaretPosX = MyScrollMax + MyTextRect.Width;
            }

            // The whole text is selected, so the next keystroke replaces it.
            MySelectPosX = MyTextRect.X;
            MySelectWidth = MyTextRect.Width;
            MySelectIndex = 0;
            MySelectLength = MyText.Length;

            MyCaretIndex = MyText.Length;

            SetErrorText();
            SetCaretActivated();
            MyDevice.FocusControl = this;

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }

            return;
        }

        /// <summary>
        /// 마우스 더블 클릭
        /// </summary>
        protected override void OnMouseDoubleClick()
        {
            // In focused text, a double-click selects a word for strings and the whole text for
            // every other type.
            if( MyEnabled == false ) {
                return;
            }

            if( MyFieldIndex != IndexText ) {
                return;
            }

            if( MyDevice.FocusControl != this ) {
                return;
            }

            switch( MyCode ) {
                case TypeCode.String:
                    // 문자열
                    // 공백으로 자른다.
                    int BeginIndex = 0;
                    // The word ends at the first space at or after the caret and starts one past
                    // the last space before it. For example, "ab cd" with the caret at 4 selects
                    // "cd": index 3, length 2.
                    int EndIndex = MyText.Length;

                    for( int i = MyCaretIndex; i < EndIndex; ++i ) {
                        if( MyText[i] == ' ' ) {
                            EndIndex = i;
                            break;
                        }
                    }

                    // With the caret right at the word end, the backward search starts one
                    // character earlier, so the word before the caret is found rather than the
                    // space.
                    int DoubleIndex = MyCaretIndex == EndIndex ? MyCaretIndex - 1 : MyCaretIndex;

                    for( int i = DoubleIndex; i >= 0; --i ) {
                        if( MyText[i] == ' ' ) {
                            BeginIndex = i + 1;
                            break;
                        }
                    }

                    int TextWidth = EndIndex - BeginIndex;

                    // An empty word, such as a caret between two spaces, selects nothing and skips
                    // the repaint.
                    if( TextWidth < 1 ) {
                        return;
                    } 

                    MySelectIndex = BeginIndex;
                    MySelectLength = TextWidth;

                    // The selection X comes from measuring the text before the word.
                    TextWidth = MyFont.GetTextWidth( MyText.Substring( BeginIndex, TextWidth ) );
                    int LocationWidth = MyFont.GetTextWidth( MyText.Substring( 0, BeginIndex ) );
                    MyCaretPosX = MyTextRect.X + LocationWidth;
                    MyCaretIndex = BeginIndex;
                    MySelectPosX = MyTextRect.X + LocationWidth;
                    MySelectWidth = TextWidth;

                    // Everything then shifts so the caret at the start of the word is in view.
                    int Reference = GetTextPaddingReference( MyCaretPosX );
                    MyCaretPosX += Reference;
                    MyTextRect.X += Reference;
                    MySelectPosX += Reference;
                    break;

                default:
                    // 그외
                    if( MyWidth <= MyTextPadding.Horizontal ) {
                        MyTextRect.X = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2 - MyTextRect.Width;
                        MyCaretPosX = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2;
                    } else {
                        MyTextRect.X = MyScrollMax;
                        MyCaretPosX = MyScrollMax + MyTextRect.Width;
                    }

                    MySelectPosX = MyTextRect.X;
                    MySelectWidth = MyTextRect.Width;
                    MySelectIndex = 0;
                    MySelectLength = MyText.Length;
                    MyCaretIndex = MyText.Length;
                    break;
            }

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 마우스 휠 축이 돌아갔을 때
        /// </summary>
        protected override void OnMouseWheelY()
        {
            // The wheel steps the value only while hovering the text with no mouse button held,
            // and only when stepping is enabled. A pending edit is committed first.
            if( MyEnabled == false ) {
                return;
            }

            // The step buttons' enable flag also gates the wheel, so read-only controls and
            // controls without a step ignore it.
            if( MyValueStep == null || false == MyButtonEnable[IndexButtonPosStep] ) {
                return;
            }

            if( MyFieldIndex != IndexText ) {
                return;
            }

            if( MyMouseButton != MouseButtons.None ) {
                return;
            }

            // The wheel takes focus away from an entry in progress, committing its text.
            if( MyDevice.FocusControl == this ) {
                CloseEntry( false );
            }

            // A negative wheel delta steps up and a positive one steps down.
            if( SetStepValue( MyMouseWheelYDelta < 0 ? true : false, MyValue ) ) {
                if( MyStepChanged ) {
                    if( ChangedStepEvent != null || StepEvent != null ) {
                        // The timer is created on first use and restarted on every notch, so its
                        // end notification fires once, 500 ms after the last notch.
                        if( MyTimerWheel == null ) {
                            MyTimerWheel = new Timer();
                            MyTimerWheel.Interval = 500;
                            MyTimerWheel.Tick += TimerWheelTick;
                        }

                        MyTimerWheel.Enabled = false;
                        MyTimerWheel.Enabled = true;
                    }

                    if( ChangedStepEvent != null ) {
                        ChangedStepEvent( true, MyValue );
                    }

                    if( StepEvent != null ) {
                        StepEvent( false, this, MyValue );
                    }
                }
            }

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 키를 눌렀을 때
        /// </summary>
        /// <param name="Args">아규먼트</param>
        protected override void OnKeyPress( KeyPressEventArgs Args )
        {
            // Ctrl chords are left to OnKeyDown, while Ctrl together with Alt still types.
            if( MyKeyControlDown && false == MyKeyAltDown ) {
                return;
            }

            if( MyUseReadOnly || false == MyEnabled ) {
                return;
            }

            // Types that allow no input beep on every key.
            if( MyTextMaxLength == 0 ) {
                System.Media.SystemSounds.Exclamation.Play();
                return;
            }

            char KeyChar = Args.KeyChar;

            // BackSpace
            if( KeyChar == (char)8 ) {
                // Backspace without a selection builds a one-character selection to the left of
                // the caret, so DeleteSelectText does the removal. At the start there is nothing
                // to delete.
                if( MySelectWidth == 0 ) {
                    if( MyCaretIndex == 0 ) {
                        return;
                    }

                    MySelectIndex = MyCaretIndex - 1;
                    MySelectLength = 1;
                    MySelectWidth = GetCharDistance( MyFont, MyText[MySelectIndex] );
                    MySelectPosX = MyCaretPosX - MySelectWidth;
                }

                DeleteSelectText();
                SetCaretActivated();
                SetErrorText();

                if( PaintEvent != null ) {
                    PaintEvent();
                } else {
                    UpdatePaint( false );
                }

                return;
            }

            // Enter키
            if( KeyChar == '\r' ) {
                // Enter commits the text through CloseEntry.
                CloseEntry( false );
                return;
            }

            // 다른 키들
            DeleteSelectText();

            // The selection was deleted before this length check, so typing over a full selection
            // works; with max length 3 and "255" fully selected, a new digit is accepted.
            if( MyText != null && MyText.Length >= MyTextMaxLength ) {
                System.Media.SystemSounds.Exclamation.Play();
                return;
            }

            // A refused character still triggers a re-check and repaint, because a selection may
            // have been deleted above.
            if( false == CheckChar( MyCaretIndex, KeyChar ) ) {
                SetErrorText();

                if( PaintEvent != null ) {
                    PaintEvent();
                } else {
                    UpdatePaint( false );
                }

                return;
            }

            string Text = KeyChar.ToString();

            // Tab inserts four spaces; the tab character itself was what passed CheckChar.
            if( KeyChar == '\t' ) {
                Text = "    ";
            }

            InsertText( Text );
        }

        /// <summary>
        /// 컨트롤 키를 눌렀을 때
        /// </summary>
        /// <param name="Args">아규먼트</param>
        protected override void OnKeyDown( KeyEventArgs Args )
        {
            // Handles navigation and clipboard keys, while plain typing arrives through
            // OnKeyPress. Keys that change nothing return before the repaint.
            if( MyText == null ){
                return;
            }

            if( false == MyEnabled ) {
                return;
            }

            // Home and End always repaint, while Left and Right repaint only when the caret moved.
            switch( Args.KeyCode ) {
                case Keys.End:
                    KeyEnd();
                    break;

                case Keys.Home:
                    KeyHome();
                    break;

                case Keys.Left:
                    if( false == KeyLeft() ) {
                        return;
                    }
                    break;

                case Keys.Right:
                    if( false == KeyRight() ) {
                        return;
                    }
                    break;

                case Keys.X:
                    // Ctrl + x 잘라내기
                    if( MyUseReadOnly ) {
                        return;
                    }

                    if( false == MyKeyControlDown ) {
                        return;
                    }

                    // Marking the chord handled keeps it from being processed further.
                    Args.Handled = true;

                    if( KeyCut() ) {
                        break;
                    }

                    return;

                case Keys.C:
                    // Ctrl + c 복사
                    if( false == MyKeyControlDown ) {
                        return;
                    }

                    // Copy changes no state, so it returns without repainting.
                    Args.Handled = true;
                    KeyCopy();
                    return;

                case Keys.V:
                    // Ctrl + v 복사 붙여넣기
                    if( MyUseReadOnly ) {
                        return;
                    }

                    if( false == MyKeyControlDown ) {
                        return;
                    }

                    Args.Handled = true;
                    KeyInsert();
                    return;

                // Up and W are consumed with no action and no repaint.
                case Keys.Up:
                case Keys.W:
                    return;

                default:
                    return;
            }

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 값 없음으로 설정
        /// </summary>
        public void SetValueEmpty()
        {
            // Puts the control in a disabled state with no value: the value and every bound are
            // cleared and the text is empty. The type code and button enables are left as they
            // were.
            MyEnabled = false;
            MyValue = null;
            MyValueDefault = null;
            MyValueMax = null;
            MyValueMin = null;
            MyValueStep = null;

            SetTextWidth( "" );
        }

        /// <summary>
        /// 값 설정
        /// </summary>
        /// <param name="Args">아규먼트</param>
        public void SetValue( TDValueArgs Args )
        {
            // Always enabled and editable, with no default value. For strings, the empty flag and
            // format string are set after SetValue, which would otherwise leave the format null.
            SetValue( true, false, Args.UseHexadecimal,  Args.Code, Args.Value, Args.ValueMin, Args.ValueMax, null, Args.ValueStep );

            if( Args.Code == TypeCode.String ) {
                MyUseStringEmpty = Args.UseStringEmpty;
                MyFormatString = Args.FormatString;
            }
        }

        /// <summary>
        /// 값 설정
        /// </summary>
        /// <param name="Enabled">사용여부</param>
        /// <param name="UseReadOnly">읽기전용 여부</param>
        /// <param name="UseHexadecimal">16진수 표시 여부，Byte, UInt16, UInt32, UInt64만가능</param>
        /// <param name="Code">값코드</param>
        /// <param name="Value">값</param>
        /// <param name="ValueMin">최소값</param>
        /// <param name="ValueMax">최대값</param>
        /// <param name="ValueDefault">초기값</param>
        /// <param name="ValueStep">단계</param>
        public void SetValue( bool Enabled, bool UseReadOnly, bool UseHexadecimal, TypeCode Code, object Value, object ValueMin, object ValueMax, object ValueDefault, object ValueStep )
        {
            // Main configuration entry. It converts the default value, then dispatches on the code
            // to SetFormat with the type's character set, text length, hex format and full range.
            MyEnabled = Enabled;

            if( ValueDefault == null ) {
                MyValueDefault = null;
                MyButtonEnable[IndexButtonValue] = false;
            } else {
                // A default value enables the default button; ChangeType throws if the value does
                // not fit the type.
                MyValueDefault = Convert.ChangeType( ValueDefault, Code );
                MyButtonEnable[IndexButtonValue] = true;
            }

            switch( Code ) {
                // Empty becomes read-only, with no text and no input.
                case TypeCode.Empty:
                    // 아무것도 아님
                    SetFormat(true, false,  null, 0, null, 0, TypeCode.Empty, null, null, null, null, null, null );
                    return;

                // For strings ValueMax is the maximum text length, not a value bound, so 8 limits
                // typing to 8 characters. Min, max and step are not passed on, so strings have no
                // range or stepping.
                case TypeCode.String:
                    // 문자열
                    int Max = ( ValueMax == null ? Int16.MaxValue : Convert.ToInt32( ValueMax ) );

                    if( Value == null ) {
                        Value = string.Empty;
                    }

                    SetFormat( UseReadOnly, false,  null, Max, null, 0, Code, Value, null, null, null, null, null );
                    break;

                // A char steps through its UInt16 code, so that type's range serves as the default
                // bounds.
                case TypeCode.Char:
                    // 문자
                    SetFormat( UseReadOnly, false,  null, 1, null, 0, Code, Value, ValueMin, ValueMax, (UInt16)0, UInt16.MaxValue, ValueStep );
                    break;

                // DateTime gets no step from SetFormat; the step is stored below as Int64 ticks,
                // because ChangeType cannot turn a number into a DateTime.
                case TypeCode.DateTime:
                    // 날짜시간일 경우, .-/ :0123456789
                    SetFormat( UseReadOnly, false,  " .,:0123456789", 19, null, 0, Code, Value, ValueMin, ValueMax, DateTime.MinValue, DateTime.MaxValue, null );

                    // Step buttons are enabled only in editable mode, just as SetFormat does for
                    // the other types.
                    if( UseReadOnly == false && ValueStep != null ) {
                        MyValueStep = Convert.ToInt64( ValueStep );
                        MyButtonEnable[IndexButtonNegStep] = true;
                        MyButtonEnable[IndexButtonPosStep] = true;
                    }

                    break;

                case TypeCode.Single:
                    // 소수점 32비트 -.0123456789E-38 ~ -.0123456789E-38
                    SetFormat( UseReadOnly, false, ".,-+eE0123456789", 13, null, 0, Code, Value, ValueMin, ValueMax, Single.MinValue, Single.MaxValue, ValueStep );
                    break;

                case TypeCode.Double:
                    // 소수점 64비트 -.0123456789E-307 ~ -.0123456789E-307
                    SetFormat( UseReadOnly, false, ".,-+eE0123456789", 22, null, 0, Code, Value, ValueMin, ValueMax, Double.MinValue, Double.MaxValue, ValueStep );
                    break;

                case TypeCode.Decimal:
                    // 고정소수점 128비트 -.0123456789 ~ -.0123456789
                    SetFormat( UseReadOnly, false, "-.,0123456789", 31, null, 0, Code, Value, ValueMin, ValueMax, Decimal.MinValue, Decimal.MaxValue, ValueStep );
                    break;

                // Boolean has no range. False and true are passed only as defaults, so the min and
                // max buttons select them.
                case TypeCode.Boolean:
                    // 불린
                    SetFormat( UseReadOnly, false,  "tTrRuUeEfFaAsSlL", 5, null, 0, Code, Value, null, null, false, true, null );
                    break;

                case TypeCode.SByte:
                    // 부호있는 1바이트 -127 ~ 127
                    // -71 입력까지
                    SetFormat( UseReadOnly, false, "-0123456789", 4, null, 0, Code, Value, ValueMin, ValueMax, SByte.MinValue, SByte.MaxValue, ValueStep );
                    break;

                case TypeCode.Int16:
                    // 부호있는 2바이트 -32767 ~ 32767
                    // -6717 입력까지
                    SetFormat( UseReadOnly, false, "-0123456789", 6, null, 0, Code, Value, ValueMin, ValueMax, Int16.MinValue, Int16.MaxValue, ValueStep );
                    break;

                case TypeCode.Int32:
                    // 부호있는 4바이트 -2147483648 ~ 2147483647
                    // -214748364 입력까지
                    SetFormat( UseReadOnly, false, "-0123456789", 11, null, 0, Code, Value, ValueMin, ValueMax, Int32.MinValue, Int32.MaxValue, ValueStep );
                    break;

                case TypeCode.Int64:
                    // 부호있는 8바이트 -9223372036854775808 - 9223372036854775807
                    // -922337203685477580 입력까지
                    SetFormat( UseReadOnly, false, "-0123456789", 20, null, 0, Code, Value, ValueMin, ValueMax, Int64.MinValue, Int64.MaxValue, ValueStep );
                    break;

                // Only the unsigned types honour UseHexadecimal, and their hex lengths include the
                // 0x prefix, such as 4 for "0xFF".
                case TypeCode.Byte:
                    // 1바이트 부호없는 0 ~ 255
                    // 25 입력까지
                    SetFormat( UseReadOnly, UseHexadecimal, "0123456789", 3, "X2", 4, Code, Value, ValueMin, ValueMax, (Byte)0, Byte.MaxValue, ValueStep );
                    break;

                case TypeCode.UInt16:
                    // 2바이트 부호없는 0 ~ 65535
                    // 6553 입력까지
                    SetFormat( UseReadOnly, UseHexadecimal, "0123456789", 5, "X4", 6, Code, Value, ValueMin, ValueMax, (UInt16)0, UInt16.MaxValue, ValueStep );
                    break;

                case TypeCode.UInt32:
                    // 4바이트 부호없는 0 ~ 4294967295
                    // 429496729 입력까지
                    SetFormat( UseReadOnly, UseHexadecimal, "0123456789", 10, "X8", 10, Code, Value, ValueMin, ValueMax, (UInt32)0, UInt32.MaxValue, ValueStep );
                    break;

                case TypeCode.UInt64:
                    // 8바이트 부호없는 0 ~ 18446744073709551615
                    // 1844674407370955161 입력까지
                    SetFormat( UseReadOnly, UseHexadecimal, "0123456789", 20, "X16", 18, Code, Value, ValueMin, ValueMax, (UInt64)0, UInt64.MaxValue, ValueStep );
                    break;

                // Any other code becomes a read-only Object display.
                default:
                    // 오브젝트
                    SetFormat( true, false, null, 0, null, 0, TypeCode.Object, null, null, null, null, null, null );

                    // The value is kept exactly as given, without conversion, and shown with
                    // ToString.
                    if( Value != null ) {
                        MyValue = Value;
                        SetTextWidth( Value.ToString() );
                    }

                    break;
            }
        }

        /// <summary>
        /// 버튼 가시화 설정
        /// </summary>
        /// <param name="Step">단계 버튼</param>
        /// <param name="Min">최소값 버튼</param>
        /// <param name="Max">최대값 버튼</param>
        /// <param name="Select">선택값 버튼</param>
        /// <param name="Default">초기값 버튼</param>
        public void SetButtonVisible( bool Step, bool Min, bool Max, bool Select, bool Default )
        {
            // Both step buttons share one visibility flag and one column.
            MyButtonVisible[IndexButtonNegStep] = Step;
            MyButtonVisible[IndexButtonPosStep] = Step;
            MyButtonVisible[IndexButtonMin] = Min;
            MyButtonVisible[IndexButtonMax] = Max;
            MyButtonVisible[IndexButtonSelect] = Select;
            MyButtonVisible[IndexButtonValue] = Default;

            // Counting from index 1 counts the step pair once, matching the columns in
            // GetFieldIndex and OnPaint.
            int Count = 0;
            
            for( int i = 1; i < MyButtonVisible.Length; ++i )
            {
                if( MyButtonVisible[i] ) {
                    ++Count;
                }
            }
            
            // The right border becomes the button strip. Five visible columns of 16 with a gap of
            // 5 give 16 * 5 + 5 * 2 = 90; with no buttons, it equals the left border.
            if( Count == 0 ) {
                MyBorderPadding.Right = MyBorderPadding.Left;
            } else {
                MyBorderPadding.Right = MySymbolRect.Width * Count + MySymbolRect.X * 2;
            }

            // The right text padding adds the left border as a margin, so 90 + 5 = 95.
            MyTextPadding.Right = MyBorderPadding.Right + MyBorderPadding.Left;

            // The width is fitted to the text again, with 20 pixels for empty text, because the
            // paddings just changed.
            if( MyTextRect.Width == 0 ) {
                MyWidth = 20 + MyTextPadding.Horizontal;
            } else {
                MyWidth = MyTextRect.Width + MyTextPadding.Horizontal;
            }
        }

        /// <summary>
        /// 호버 색상 배열 설정하기
        /// </summary>
        /// <param name="BeginColor">첫 번째 색상</param>
        /// <param name="MiddleColor">두 번째 색상</param>
        /// <param name="EndColor">세 번째 색상</param>
        public void SetHoverColorArray( uint BeginColor, uint MiddleColor, uint EndColor )
        {
            // New hover colours take effect only by rebuilding both gradient arrays for the
            // current inner height.
            MyHoverBeginColor = BeginColor;
            MyHoverMiddleColor = MiddleColor;
            MyHoverEndColor = EndColor;
            SetHoverColorArray( MyHeight - MyBorderPadding.Vertical );
        }

        /// <summary>
        /// 입력 포커스 설정
        /// </summary>
        public void SetFocus()
        {
            // Does the same as releasing the mouse on a min, max or select button: enters edit
            // mode with all text selected, the end in view and the check run.
            if( MyWidth <= MyBorderPadding.Horizontal + 1 ) {
                SetErrorText();
                CloseEntry( false );
                return;
            }

            // A narrow control puts the text end at the centre of the area inside the borders.
            if( MyWidth <= MyTextPadding.Horizontal ) {
                MyTextRect.X = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2 - MyTextRect.Width;
                MyCaretPosX = MyBorderPadding.Left + ( MyWidth - MyBorderPadding.Horizontal ) / 2;
            } else {
                MyTextRect.X = MyScrollMax;
                MyCaretPosX = MyScrollMax + MyTextRect.Width;
            }

            MySelectPosX = MyTextRect.X;
            MySelectWidth = MyTextRect.Width;
            MySelectIndex = 0;
            MySelectLength = MyText.Length;

            MyCaretIndex = MyText.Length;

            SetErrorText();
            SetCaretActivated();
            MyDevice.FocusControl = this;

            if( PaintEvent != null ) {
                PaintEvent();
            } else {
                UpdatePaint( false );
            }
        }

        /// <summary>
        /// 입력 포커스 설정
        /// </summary>
        /// <param name="Args">마우스 아규먼트</param>
        public void SetFocus( MouseEventArgs Args )
        {
            // Simulates a click on the text at the given point: the device's previous mouse
            // control gets a mouse-up message, this control becomes the mouse control, and
            // OnMouseDown places the caret.
            MyMouseEventArgs = Args;
            MyMouseButton = Args.Button;
            // Mouse coordinates are made relative to the control's display rectangle, which is the
            // form the field and text code expects.
            MyMouseLocation = new Point( Args.X - MyDisplayRect.X, Args.Y - MyDisplayRect.Y );
            MyFieldIndex = IndexText;

            // The previous mouse control is released first, so it does not stay in a pressed
            // state.
            if( MyDevice.MouseControl != null ) {
                MyDevice.MouseControl.Message( TDDrawMessage.OnMouseUp, null );
            }

            MyDevice.MouseControl = this;
            OnMouseDown( MyMouseButton );
        }

        /// <summary>
        /// 입력 포커스를 전에상태로 이동
        /// </summary>
        public void LostFocus()
        {
            // Cancels the edit and keeps the previous value, but only when this control has focus.
            if( MyDevice == null || MyDevice.FocusControl != this ) {
                return;
            }

            // Passing true discards the typed text instead of parsing it.
            CloseEntry( true );

            if( MyDevice != null ) {
                MyDevice.ToDeviceClip();
            }
        }
    }
}
