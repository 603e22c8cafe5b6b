using System;
using TDDraw;
using TDMedia;
namespace TDDrawUser {
   #region ━━━━━━━━━━━━━━ TDDisplayControl ━━━━━━━━━━━━━━ 
   /// <summary>
   /// TD 顯示物件 控制項
   /// </summary>
   public class TDDisplayControl : TDPanelControl {
      /// <summary>
      /// 我的 群組 控制項
      /// </summary>
      private TDGroupControl MyGroup;

      /// <summary>
      /// 我的 直線 控制項
      /// </summary>
      private TDPanelLineControl MyPanelLine;

      /// <summary>
      /// 我的 標籤 控制項 陣列
      /// </summary>
      private TDLabelControl[] MyLabelArray;

      /// <summary>
      /// 我的 勾選 控制項 陣列
      /// </summary>
      private TDCheckedControl[] MyCheckedArray;

      /// <summary>
      /// 我的 值 控制項 陣列
      /// </summary>
      private TDValueControl[] MyValueArray;

      /// <summary>
      /// 我的 按鈕 控制項 陣列
      /// </summary>
      private TDButtonControl[] MyButtonArray;

      /// <summary>
      /// 我的 影像 控制項 陣列
      /// </summary>
      private TDImageControl[] MyImageArray;

      /// <summary>
      /// 我的 滑軌 控制項 陣列
      /// </summary>
      private TDSliderBarControl[] MySliderArray;

      /// <summary>
      /// 我的 群組 高度位置
      /// </summary>
      private int MyGroupY;

      /// <summary>
      /// 我的 直線 寬度位置
      /// </summary>
      private int MyLineX;

      /// <summary>
      /// 我的 直線 高度位置
      /// </summary>
      private int MyLineY;


      /// <summary>
      /// 我的 水平置中 直線 高度位置
      /// </summary>
      private int MyCenterY;

      /// <summary>
      /// 我的 最大寬度
      /// </summary>
      private int MyMaxWidth;

      /// <summary>
      /// 我的 內容 留白
      /// </summary>
      private System.Windows.Forms.Padding MyPadding;

      /// <summary>
      /// 我的 控制項 留白
      /// </summary>
      private System.Windows.Forms.Padding MyControlPadding;

      /// <summary>
      /// 我的 影像 TD Draw 影像
      /// </summary>
      private TDDrawImage MySymbolImage;

      /// <summary>
      /// 我的 影像 大小
      /// </summary>
      private System.Drawing.Size MySymbolSize;

      /// <summary>
      /// 我的 語言 陣列
      /// </summary>
      private string[] MyLanguage;

      /// <summary>
      /// 取得 或 設定 我的 影像 TD Draw 影像
      /// </summary>
      protected TDDrawImage SymbolImage {
         get { return MySymbolImage; }
         set { MySymbolImage = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 影像 大小
      /// </summary>
      protected System.Drawing.Size SymbolSize {
         get { return MySymbolSize; }
         set { MySymbolSize = value; }
      }

      /// <summary>
      /// 取得 我的 直線 寬度位置
      /// </summary>
      protected int LineX {
         get { return MyLineX; }
      }

      /// <summary>
      /// 取得 我的 直線 高度位置
      /// </summary>
      protected int LineY {
         get { return MyLineY; }
      }

      /// <summary>
      /// 取得 我的 群組 高度
      /// </summary>
      protected int GroupHeight {
         get { return MyGroup.Height; }
      }

      /// <summary>
      /// 取得 或 設定 我的 語言 陣列
      /// </summary>
      protected string[] Language {
         get { return MyLanguage; }
         set { MyLanguage = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 控制項 留白
      /// </summary>
      protected System.Windows.Forms.Padding ControlPadding {
         get { return MyControlPadding; }
         set { MyControlPadding = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 內容 留白
      /// </summary>
      protected System.Windows.Forms.Padding Padding {
         get { return MyPadding; }
         set {
            MyPadding = value;
            // Setting Padding also resets the vertical cursor to the top margin, so it must be
            // assigned before any Add call. Assigning it later moves every following row back to
            // the top.
            MyLineY = value.Top;
         }
      }

      /// <summary>
      /// 取得 或 設定 我的 標籤 控制項 陣列
      /// </summary>
      protected TDLabelControl[] LabelArray {
         get { return MyLabelArray; }
         set { MyLabelArray = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 勾選 控制項 陣列
      /// </summary>
      protected TDCheckedControl[] CheckedArray {
         get { return MyCheckedArray; }
         set { MyCheckedArray = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 值 控制項 陣列
      /// </summary>
      protected TDValueControl[] ValueArray {
         get { return MyValueArray; }
         set { MyValueArray = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 按鈕 控制項 陣列
      /// </summary>
      protected TDButtonControl[] ButtonArray {
         get { return MyButtonArray; }
         set { MyButtonArray = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 影像 控制項 陣列
      /// </summary>
      protected TDImageControl[] ImageArray {
         get { return MyImageArray; }
         set { MyImageArray = value; }
      }

      /// <summary>
      /// 取得 或 設定 我的 滑軌 控制項 陣列
      /// </summary>
      protected TDSliderBarControl[] SliderArray {
         get { return MySliderArray; }
         set { MySliderArray = value; }
      }

      #region ■■■■■■■■■■■■■■■■■■■■ 屬性
      /// <summary>
      /// 取得 最小 大小
      /// </summary>
      public System.Drawing.Size MinimumSize {
         get {
            // Minimum size is the widest row reached so far plus right padding, and the current
            // line cursor plus bottom padding. For example MyMaxWidth 200, Padding.Right 8 and
            // ControlPadding.Right 4 give a width of 212. It is only meaningful after all Add
            // calls have run, since every Add method grows MyMaxWidth and MyLineY.
            return new System.Drawing.Size(MyMaxWidth + MyPadding.Right + MyControlPadding.Right, MyLineY + MyPadding.Bottom);
         }
      }
      #endregion

      #region ━━━━━━━━━━━━━━ 建構
      public TDDisplayControl() {

      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 群組 方法
      /// <summary>
      /// 標籤 增加 群組
      /// </summary>
      /// <param name="UseBottom">控制項 是否 置底</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddGroup(bool UseBottom, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         MyGroup = new TDGroupControl(true, MyControlPadding.Left, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex],
            TDDrawColorStyle.RoundCorner, TDDrawColor.GreenLight);
         MyGroup.ClickEvent += Group_ClickEvent;
         MyGroup.Index = Index;
         MyGroup.TextColor = 0xFF004000;

         // The group's top is remembered here because its height is not known until the matching
         // AddGroupEnd, AddGroupBottom or AddGroupCenterEnd call. That call measures from this
         // point to the cursor.
         MyGroupY = MyLineY;

         // With UseBottom the group caption sits above its rows, so the cursor drops below the
         // caption and rows start at the left edge. Otherwise the rows start beside the group and
         // only the top border is skipped.
         if(UseBottom) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyGroup.Height - MyGroup.BorderPadding.Bottom;
         } else {
            MyLineX = MyPadding.Left + MyGroup.Width + MyControlPadding.Left;
            MyLineY += MyGroup.BorderPadding.Top;
         }

         // MyMaxWidth only ever grows. It is the running widest extent used by MinimumSize.
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
      }

      /// <summary>
      /// 標籤 增加 群組 結尾
      /// </summary>
      /// <param name="DistanceY">直線 距離 高度</param>
      protected void AddGroupEnd(int DistanceY) {
         MyLineY += MyControlPadding.Bottom;
         // The group height spans from the recorded MyGroupY to the current cursor, including the
         // bottom control padding just added. This must run after all rows of the group, or the
         // frame will not enclose them.
         MyGroup.Height = MyLineY - MyGroupY;

         // The group control is added after its rows, so this relies on the base panel to place it
         // by coordinates rather than by insertion order.
         AddControl(true, MyPadding.Right, MyGroup, new System.Drawing.Point(MyPadding.Left, MyGroupY), MyGroup.Height);

         // DistanceY is the gap after the group. It is added after the height is fixed so that it
         // is not counted inside the frame.
         MyLineY += DistanceY;
      }

      /// <summary>
      /// 標籤 增加 群組 置底
      /// </summary>
      protected void AddGroupBottom() {
         MyLineY += MyControlPadding.Bottom;
         MyGroup.Height = MyLineY - MyGroupY;
         // Unlike AddGroupEnd, the group is anchored left, top, right and bottom, so it stretches
         // with the panel down to the bottom padding. No DistanceY gap follows, which suits it
         // being the last group.
         AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom, MyPadding.Left, MyGroupY, MyPadding.Right, MyPadding.Bottom,
            MyGroup, MyGroup.Size);
      }

      /// <summary>
      /// 標籤 增加 群組 水平置中
      /// </summary>
      /// <param name="UseBottom">控制項 是否 置底</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddGroupCenter(bool UseBottom, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         MyGroup = new TDGroupControl(true, MyControlPadding.Left, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex],
            TDDrawColorStyle.RoundCorner, TDDrawColor.GreenLight);
         MyGroup.ClickEvent += Group_ClickEvent;
         MyGroup.Index = Index;
         MyGroup.TextColor = 0xFF004000;

         // MyCenterY is advanced alongside MyLineY in the centred variants, so controls anchored
         // to the vertical centre keep the same relative offset.
         MyGroupY = MyLineY;

         if(UseBottom) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyGroup.Height - MyGroup.BorderPadding.Bottom;

            MyCenterY += MyGroup.Height - MyGroup.BorderPadding.Bottom;
         } else {
            MyLineX = MyPadding.Left + MyGroup.Width + MyControlPadding.Left;
            MyLineY += MyGroup.BorderPadding.Top;

            MyCenterY += MyGroup.BorderPadding.Top;
         }

         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
      }

      /// <summary>
      /// 標籤 增加 群組 水平置中 結尾
      /// </summary>
      /// <param name="UseTop">控制項 是否 置上</param>
      /// <param name="UseBottom">控制項 是否 置下</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      protected void AddGroupCenterEnd(bool UseTop, bool UseBottom, int DistanceY) {
         // MyLineY and MyCenterY must receive the same increments throughout a centred group.
         // Otherwise the centre-anchored controls drift away from the absolute layout.
         MyLineY += MyControlPadding.Bottom;
         MyCenterY += MyControlPadding.Bottom;
         MyGroup.Height = MyLineY - MyGroupY;

         // With UseTop the group is anchored to the vertical centre, so its top is MyCenterY minus
         // its height, placing the bottom of the frame on the centre line. UseBottom additionally
         // stretches it to the bottom padding.
         if(UseTop) {
            if(UseBottom) {
               AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Center, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom, MyPadding.Left, MyCenterY - MyGroup.Height,
                  MyPadding.Right, MyPadding.Bottom, MyGroup, MyGroup.Size);
            } else {
               AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Center, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, MyPadding.Left, MyCenterY - MyGroup.Height,
                  MyPadding.Right, 0, MyGroup, MyGroup.Size);
            }
            MyCenterY += DistanceY;
         } else {
            AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Center, MyPadding.Left, MyGroupY, MyPadding.Right, 0,
               MyGroup, MyGroup.Size);
            // In the top-anchored case MyCenterY is reset to DistanceY rather than incremented.
            // This starts a new centre-relative offset for the section that follows.
            MyCenterY = DistanceY;
         }

         MyLineY += DistanceY;
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 直線 方法
      /// <summary>
      /// 標籤 增加 直線
      /// </summary>
      /// <param name="DistanceY">直線 距離 高度</param>
      protected void AddLine(int DistanceY) {
         // This only starts a new line container. The line is not placed until AddLineEnd or
         // AddLineCenterEnd, and controls are added to it with the *Line methods in between.
         MyLineY += DistanceY;

         // MyPanelLine is replaced on every call. Calling a *Line method before any AddLine would
         // dereference null.
         MyPanelLine = new TDPanelLineControl();
      }

      /// <summary>
      /// 標籤 增加 直線 水平置中
      /// </summary>
      /// <param name="DistanceY">直線 距離 高度</param>
      protected void AddLineCenter(int DistanceY) {
         MyLineY += DistanceY;
         MyCenterY += DistanceY;

         MyPanelLine = new TDPanelLineControl();
      }

      /// <summary>
      /// 標籤 增加 直線 結尾
      /// </summary>
      /// <param name="UseBegin">直線 使用 開頭 距離</param>
      /// <param name="UseEnd">直線 使用 結尾 距離</param>
      protected void AddLineEnd(bool UseBegin, bool UseEnd) {
         // The line is placed with right-side stretching, so its width follows the panel. Its
         // width and height are read after the child controls were added to it.
         if(UseBegin) MyLineY += MyControlPadding.Top;
         AddControl(true, MyPadding.Right + MyControlPadding.Right, MyPanelLine, new System.Drawing.Point(MyLineX, MyLineY), MyPanelLine.Height);

         MyLineX += MyPanelLine.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyPanelLine.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 直線 水平置中 結尾
      /// </summary>
      /// <param name="UseBegin">直線 使用 開頭 距離</param>
      /// <param name="UseEnd">直線 使用 結尾 距離</param>
      protected void AddLineCenterEnd(bool UseBegin, bool UseEnd) {
         if(UseBegin) {
            MyLineY += MyControlPadding.Top;
            MyCenterY += MyControlPadding.Top;
         }
         // Only the line's height is given and its width is 0, because the right anchor supplies
         // the width. The vertical position is relative to the centre through MyCenterY.
         AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Center, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing,
            MyLineX, MyCenterY, MyPadding.Right + MyControlPadding.Right, 0, MyPanelLine, new System.Drawing.Size(0, MyPanelLine.Height));

         MyLineX += MyPanelLine.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyPanelLine.Height;
            MyCenterY += MyPanelLine.Height;
         }
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 標籤 方法
      /// <summary>
      /// 標籤 增加 標籤
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddLabel(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDLabelControl MyLabel = new TDLabelControl(true, TDControlStyle.Button, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         // Controls are stored by caller-supplied Index into arrays the derived panel must
         // allocate first. A null array, or an index outside its bounds, throws here. A duplicate
         // index overwrites the earlier entry, but that control stays on the panel and keeps its
         // event handler.
         MyLabelArray[Index] = MyLabel;

         // This is the shared row pattern used by every Add method. First the optional top padding
         // is applied, then the X and Y offsets, then the control is placed at the cursor. The
         // cursor then moves right by the control's width. UseEnd ends the row by returning X to
         // the left margin and moving Y down by the control's height.
         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         // UseSize stretches the control to the right edge minus padding, so only its height is
         // fixed. Otherwise it keeps its own size.
         if(UseSize) {
            AddControl(true, MyPadding.Right + MyControlPadding.Right, MyLabel, new System.Drawing.Point(MyLineX, MyLineY), MyLabel.Height);
         } else {
            AddControl(true, MyLabel, new System.Drawing.Point(MyLineX, MyLineY), MyLabel.Size);
         }

         MyLineX += MyLabel.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyLabel.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 影像
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="SymbolIndex">影像 編號</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddImage(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, int SymbolIndex, string TipText, int TipLanguageIndex) {
         // The zoom helpers scale the numbers 1 and 28 for the current display setting. The image
         // strip and size must already be set through SymbolImage and SymbolSize before this call,
         // because they are copied onto the control here.
         TDImageControl MyControl = new TDImageControl(true, TDDrawMode.Opacity33, TDGlobalSetting.ZoomInt32Min(1), TDGlobalSetting.ZoomInt32(28), (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyControl.ImageStrip = MySymbolImage;
         MyControl.ImageSize = MySymbolSize;
         MyControl.ImageIndex = SymbolIndex;
         MyImageArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 勾選
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddChecked(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDCheckedControl MyControl = new TDCheckedControl(true, false, TDControlStyle.Button, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyControl.ChangedEvent += Checked_Changed;
         MyControl.Index = Index;
         MyCheckedArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            AddControl(true, MyPadding.Right + MyControlPadding.Right, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Height);
         } else {
            AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);
         }

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 Int32 值
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseStep">控制項 使用 步進</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="Min">控制項 值 下限</param>
      /// <param name="Max">控制項 值 上限</param>
      protected void AddValueInt32(bool UseBegin, bool UseEnd, bool UseSize, bool UseStep, int DistanceX, int DistanceY, int Index, int Value, int Min, int Max) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.StepEvent += Value_StepEvent;
         MyControl.Index = Index;

         // A step of 1 is passed only when UseStep is true. Otherwise the step is 0, and the step
         // button is hidden to match.
         MyControl.SetValue(true, false, false, System.TypeCode.Int32, Value, Min, Max, null, (UseStep) ? 1 : 0);
         MyControl.SetButtonVisible(UseStep, false, false, false, false);
         MyControl.UsePressEnter = false;
         MyValueArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            AddControl(true, MyPadding.Right + MyControlPadding.Right, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Height);
         } else {
            AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);
         }

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 文字 值
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseEmpty">控制項 使用 空白 文字</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">控制項 文字</param>
      /// <param name="TextLength">控制項 文字 長度</param>
      protected void AddValueText(bool UseBegin, bool UseEnd, bool UseSize, bool UseEmpty, int DistanceX, int DistanceY, int Index, string Text, int TextLength) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.ChangingEvent += Value_ChangingEvent;
         MyControl.Index = Index;

         // For text values the Max argument carries TextLength, and the Min, default and step
         // arguments are null.
         MyControl.SetValue(true, false, false, System.TypeCode.String, Text, null, TextLength, null, null);
         MyControl.SetButtonVisible(false, false, false, false, false);
         MyControl.UseStringEmpty = UseEmpty;
         MyControl.UsePressEnter = false;
         MyValueArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            AddControl(true, MyPadding.Right + MyControlPadding.Right, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Height);
         } else {
            AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);
         }

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 文字 值
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseEmpty">控制項 使用 空白 文字</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">控制項 文字</param>
      /// <param name="TextLength">控制項 文字 長度</param>
      /// <param name="FormatString">控制項 格式 文字</param>
      protected void AddValueText(bool UseBegin, bool UseEnd, bool UseSize, bool UseEmpty, int DistanceX, int DistanceY, int Index, string Text, int TextLength, string FormatString) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.ChangingEvent += Value_ChangingEvent;
         MyControl.Index = Index;

         MyControl.SetValue(true, false, false, System.TypeCode.String, Text, null, TextLength, null, null);
         MyControl.SetButtonVisible(false, false, false, false, false);
         MyControl.UseStringEmpty = UseEmpty;
         MyControl.UsePressEnter = false;
         MyControl.FormatString = FormatString;
         MyValueArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            AddControl(true, MyPadding.Right + MyControlPadding.Right, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Height);
         } else {
            AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);
         }

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 圖標 按鈕
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="SymbolIndex">圖標 編號</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonImage(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, int SymbolIndex, string TipText, int TipLanguageIndex) {
         // This takes MySymbolImage and MySymbolSize as they are now, so SymbolImage and
         // SymbolSize must be assigned first.
         TDButtonControl MyControl = new TDButtonControl(true, MySymbolImage, MySymbolSize, SymbolIndex);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 文字 按鈕
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="TextDistance">文字 距離</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonText(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, int TextDistance, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], TextDistance);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 文字 按鈕 水平置中
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="TextDistance">文字 距離</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonTextCenter(bool UseBegin, bool UseEnd, bool UseLeftSide, bool UseRightSide, int DistanceX, int DistanceY, int Index, int TextDistance, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], TextDistance);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         // These positions are offsets from the horizontal centre of the panel. UseLeftSide ends
         // the button at the centre, UseRightSide starts it there, and the default centres it. For
         // example, a width of 80 gives offsets of -80, 0 and -40. UseLeftSide wins if both flags
         // are set.
         if(UseLeftSide) {
            base.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Top, -MyControl.Width, MyLineY, MyControl, MyControl.Size);
         } else if(UseRightSide) {
            base.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Top, 0, MyLineY, MyControl, MyControl.Size);
         } else {
            base.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Top, -MyControl.Width / 2, MyLineY, MyControl, MyControl.Size);
         }

         // The cursor still advances by the width even though the button is centre-anchored, so
         // MyMaxWidth counts the width in the running row.
         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 文字 按鈕 右置
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="TextDistance">文字 距離</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonTextRight(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, int TextDistance, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], TextDistance);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         // The offset is measured from the right edge and includes the button's own width, so the
         // button's right side lands at the combined right paddings.
         base.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top, MyControlPadding.Right + MyPadding.Right + MyControl.Width, MyLineY, MyControl, MyControl.Size);

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 顏色 按鈕
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Color">按鈕 顏色</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonColor(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, uint Color, string TipText, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, Color, 0xFFF4F4F4, TDDrawColor.GrayLight);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 顏色 按鈕 右置
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Color">按鈕 顏色</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonColorRight(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, uint Color, string TipText, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, Color, 0xFFF4F4F4, TDDrawColor.GrayLight);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         base.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top, MyControlPadding.Right + MyPadding.Right + MyControl.Width, MyLineY, MyControl, MyControl.Size);

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 透明 顏色 按鈕
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Color">按鈕 顏色</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonColorAlpha(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, uint Color, string TipText, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, Color, 0xFFF4F4F4, TDDrawColor.GrayLight);
         // ButtonColor is assigned again after ShowAlpha is turned on. This keeps the colour set
         // through the property after alpha display is enabled, not only the value passed to the
         // constructor.
         MyControl.ShowAlpha = true;
         MyControl.ButtonColor = Color;
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 滑軌
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="Min">控制項 值 下限</param>
      /// <param name="Max">控制項 值 上限</param>
      /// <param name="Width">控制項 寬度</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddSlider(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, int Index, int Value, int Min, int Max, int Width, string InfoBegin, string InfoEnd, string TipText, int TipLanguageIndex) {
         TDSliderBarControl MyControl = new TDSliderBarControl(true, Value, Min, Max, TDControlStyle.Button, Width, (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyControl.ChangingEvent += SliderBar_ChangingEvent;
         MyControl.ChangedEvent += SliderBar_ChangedEvent;
         MyControl.Index = Index;
         MyControl.InfoBegin = InfoBegin;
         MyControl.InfoEnd = InfoEnd;
         MySliderArray[Index] = MyControl;

         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            AddControl(true, MyPadding.Right + MyControlPadding.Right, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Height);
         } else {
            AddControl(true, MyControl, new System.Drawing.Point(MyLineX, MyLineY), MyControl.Size);
         }

         MyLineX += MyControl.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += MyControl.Height;
         }
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 自動 方法
      /// <summary>
      /// 標籤 增加 自動
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Control">控制項 類別</param>
      /// <param name="Size">控制項 大小</param>
      protected void AddControl(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, TDDraw.TDDrawControl Control, System.Drawing.Size Size) {
         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            AddControl(true, MyPadding.Right + MyControlPadding.Right, Control, new System.Drawing.Point(MyLineX, MyLineY), Size.Height);
         } else {
            AddControl(true, Control, new System.Drawing.Point(MyLineX, MyLineY), Size);
         }

         MyLineX += Size.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += Size.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 自動 置底
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Control">控制項 類別</param>
      /// <param name="Size">控制項 大小</param>
      protected void AddControlBottom(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, TDDraw.TDDrawControl Control, System.Drawing.Size Size) {
         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            // UseSize anchors the control on all four sides, so it grows with the panel. Otherwise
            // it keeps its width and only the bottom follows the panel.
            AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
               MyLineX, MyLineY, MyPadding.Right + MyControlPadding.Right, MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
         } else {
            AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Bottom,
               MyLineX, MyLineY, 0, MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
         }

         MyLineX += Size.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += Size.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 自動 水平置中
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Control">控制項 類別</param>
      /// <param name="Size">控制項 大小</param>
      protected void AddControlCenter(bool UseBegin, bool UseEnd, bool UseSize, bool UseTop, bool UseBottom, int DistanceX, int DistanceY, int CenterY, TDDraw.TDDrawControl Control, System.Drawing.Size Size) {
         if(UseBegin) {
            MyLineY += MyControlPadding.Top;
            MyCenterY += MyControlPadding.Top;
         }
         MyLineX += DistanceX;
         MyLineY += DistanceY;
         MyCenterY += DistanceY;

         // CenterY is an extra bottom distance for the stretched variants. The top-anchored branch
         // subtracts the bottom control padding from it, while the centre-anchored branches add
         // both bottom paddings.
         if(UseSize) {
            if(UseTop) {
               if(UseBottom) {
                  AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Center, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                     MyLineX, MyCenterY, MyPadding.Right + MyControlPadding.Right, CenterY + MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
               } else {
                  AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Center, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing,
                     MyLineX, MyCenterY, MyPadding.Right + MyControlPadding.Right, 0, Control, Size);
               }
            } else {
               AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Center,
                  MyLineX, MyLineY, MyPadding.Right + MyControlPadding.Right, CenterY - MyControlPadding.Bottom, Control, Size);
            }
         } else {
            if(UseTop) {
               if(UseBottom) {
                  AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Center, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Bottom,
                     MyLineX, MyCenterY, 0, CenterY + MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
               } else {
                  AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Center, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Nothing,
                     MyLineX, MyCenterY, 0, 0, Control, Size);
               }
            } else {
               AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Center,
                  MyLineX, MyLineY, 0, CenterY - MyControlPadding.Bottom, Control, Size);
            }
         }

         // Only this centred method advances MyCenterY on UseEnd. The non-centred Add methods
         // leave it unchanged, so mixing the two kinds inside a centred group puts MyCenterY out
         // of step with MyLineY.
         MyLineX += Size.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += Size.Height;
            MyCenterY += Size.Height;
         }
      }

      /// <summary>
      /// 標籤 增加 自動 大小
      /// </summary>
      /// <param name="UseBegin">控制項 使用 開頭 留白</param>
      /// <param name="UseEnd">控制項 使用 結尾 留白</param>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="DistanceY">控制項 距離 高度</param>
      /// <param name="Control">控制項 類別</param>
      /// <param name="Size">控制項 大小</param>
      protected void AddControlSizing(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, TDDraw.TDDrawControl Control, System.Drawing.Size Size) {
         if(UseBegin) MyLineY += MyControlPadding.Top;
         MyLineX += DistanceX;
         MyLineY += DistanceY;

         if(UseSize) {
            AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
               MyLineX, MyLineY, MyPadding.Right + MyControlPadding.Right, MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
         } else {
            AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Bottom,
               MyLineX, MyLineY, 0, MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
         }

         MyLineX += Size.Width;
         if(MyMaxWidth < MyLineX) MyMaxWidth = MyLineX;
         if(UseEnd) {
            MyLineX = MyPadding.Left + MyControlPadding.Left;
            MyLineY += Size.Height;
         }
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 直線 方法
      /// <summary>
      /// 標籤 增加 圖標 按鈕 直線
      /// </summary>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="SymbolIndex">圖標 編號</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonImageLine(int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, MySymbolImage, MySymbolSize, SymbolIndex);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         // Controls added to the line are not stored in the panel's layout cursor. Only the line
         // itself is, in AddLineEnd.
         MyPanelLine.AddControl(false, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 文字 按鈕 直線
      /// </summary>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="TextPosX">文字 位置 寬度</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonTextLine(int DistanceX, int Index, int TextPosX, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], TextPosX);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         MyPanelLine.AddControl(false, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 顏色 按鈕 直線
      /// </summary>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Color">按鈕 顏色</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonColorLine(int DistanceX, int Index, uint Color, string TipText, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, Color, 0xFFD8D8D8, TDDrawColor.GrayLight);
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         MyPanelLine.AddControl(false, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 透明 顏色 按鈕 直線
      /// </summary>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Color">按鈕 顏色</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddButtonColorAlphaLine(int DistanceX, int Index, uint Color, string TipText, int TipLanguageIndex) {
         TDButtonControl MyControl = new TDButtonControl(true, Color, 0xFFD8D8D8, TDDrawColor.GrayLight);
         MyControl.ShowAlpha = true;
         MyControl.ButtonColor = Color;
         MyControl.TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         MyControl.ClickEvent += Button_ClickEvent;
         MyControl.Index = Index;
         MyButtonArray[Index] = MyControl;

         MyPanelLine.AddControl(false, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 Int32 值 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseStep">控制項 使用 步進</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="Min">控制項 值 下限</param>
      /// <param name="Max">控制項 值 上限</param>
      protected void AddValueInt32Line(bool UseSize, bool UseStep, int DistanceX, int Index, int Value, int Min, int Max) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.StepEvent += Value_StepEvent;
         MyControl.Index = Index;

         MyControl.SetValue(true, false, false, System.TypeCode.Int32, Value, Min, Max, null, (UseStep) ? 1 : 0);
         MyControl.SetButtonVisible(UseStep, false, false, false, false);
         MyControl.UsePressEnter = false;
         MyValueArray[Index] = MyControl;

         MyPanelLine.AddControl(UseSize, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 Decimal 值 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseStep">控制項 使用 步進</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="Min">控制項 值 下限</param>
      /// <param name="Max">控制項 值 上限</param>
      /// <param name="Step">步進 步進</param>
      protected void AddValueDecimalLine(bool UseSize, bool UseStep, int DistanceX, int Index, decimal Value, decimal Min, decimal Max, decimal Step) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.StepEvent += Value_StepEvent;
         MyControl.Index = Index;

         MyControl.SetValue(true, false, false, System.TypeCode.Decimal, Value, Min, Max, null, Step);
         MyControl.SetButtonVisible(UseStep, false, false, false, false);
         MyControl.UsePressEnter = false;
         MyValueArray[Index] = MyControl;

         MyPanelLine.AddControl(UseSize, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 文字 值 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseEmpty">控制項 使用 空白 文字</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">控制項 文字</param>
      /// <param name="TextLength">控制項 文字 長度</param>
      protected void AddValueTextLine(bool UseSize, bool UseEmpty, int DistanceX, int Index, string Text, int TextLength) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.ChangingEvent += Value_ChangingEvent;
         MyControl.Index = Index;

         MyControl.SetValue(true, false, false, System.TypeCode.String, Text, null, TextLength, null, null);
         MyControl.SetButtonVisible(false, false, false, false, false);
         MyControl.UseStringEmpty = UseEmpty;
         MyControl.UsePressEnter = false;
         MyValueArray[Index] = MyControl;

         MyPanelLine.AddControl(UseSize, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 文字 值 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseEmpty">控制項 使用 空白 文字</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">控制項 文字</param>
      /// <param name="TextLength">控制項 文字 長度</param>
      /// <param name="FormatString">控制項 格式 文字</param>
      protected void AddValueTextLine(bool UseSize, bool UseEmpty, int DistanceX, int Index, string Text, int TextLength, string FormatString) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.ChangingEvent += Value_ChangingEvent;
         MyControl.Index = Index;

         MyControl.SetValue(true, false, false, System.TypeCode.String, Text, null, TextLength, null, null);
         MyControl.SetButtonVisible(false, false, false, false, false);
         MyControl.UseStringEmpty = UseEmpty;
         MyControl.UsePressEnter = false;
         MyControl.FormatString = FormatString;

         MyValueArray[Index] = MyControl;

         MyPanelLine.AddControl(UseSize, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 值 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="UseEmpty">控制項 使用 空白 文字</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="UseReadOnly">控制項 使用 唯讀 模式</param>
      /// <param name="UseHexadecimal">控制項 使用 十六進位 顯示</param>
      /// <param name="Type">控制項 類別</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="ValueMin">控制項 值 下限</param>
      /// <param name="ValueMax">控制項 值 上限</param>
      /// <param name="ValueDefault">控制項 值 預設</param>
      /// <param name="ValueStep">控制項 值 步進</param>
      protected void AddValueLine(bool UseSize, bool UseEmpty, int DistanceX, int Index, bool UseReadOnly, bool UseHexadecimal,
         TypeCode Type, object Value, object ValueMin, object ValueMax, object ValueDefault, object ValueStep) {
         TDValueControl MyControl = new TDValueControl();
         MyControl.ValueEvent += Value_ValueEvent;
         MyControl.ChangingEvent += Value_ChangingEvent;
         MyControl.Index = Index;

         MyControl.SetValue(true, UseReadOnly, UseHexadecimal, Type, Value, ValueMin, ValueMax, ValueDefault, ValueStep);
         MyControl.SetButtonVisible(false, false, false, false, false);
         MyControl.UseStringEmpty = UseEmpty;
         MyControl.UsePressEnter = false;
         MyValueArray[Index] = MyControl;

         MyPanelLine.AddControl(UseSize, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 圖標 直線
      /// </summary>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="SymbolIndex">圖標 編號</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddImageLine(int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex) {
         TDImageControl MyControl = new TDImageControl(true, TDDrawMode.Opacity33, TDGlobalSetting.ZoomInt32Min(1), TDGlobalSetting.ZoomInt32(28), (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyControl.ImageStrip = MySymbolImage;
         MyControl.ImageSize = MySymbolSize;
         MyControl.ImageIndex = SymbolIndex;
         MyImageArray[Index] = MyControl;

         MyPanelLine.AddControl(false, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 勾選 直線
      /// </summary>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddCheckedLine(int DistanceX, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDCheckedControl MyControl = new TDCheckedControl(true, false, TDControlStyle.Button, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyControl.ChangedEvent += Checked_Changed;
         MyControl.Index = Index;
         MyCheckedArray[Index] = MyControl;

         MyPanelLine.AddControl(false, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 標籤 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddLabelLine(bool UseSize, int DistanceX, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDLabelControl MyLabel = new TDLabelControl(true, TDControlStyle.Button, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyLabelArray[Index] = MyLabel;

         MyPanelLine.AddControl(UseSize, DistanceX, MyLabel, MyLabel.Width);
      }

      /// <summary>
      /// 標籤 增加 標籤 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="TextDistanceX">文字 距離 寬度</param>
      /// <param name="BorderDistanceX">框線 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddLabelLine(bool UseSize, int DistanceX, int TextDistanceX, int BorderDistanceX, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         TDLabelControl MyLabel = new TDLabelControl(true, TDControlStyle.Button, (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex], (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);

         #region ■■■ 檢查
         // The border inset is capped at the text inset, so the border never sits inside the text
         // margin. For example, text 4 and border 6 give a border of 4.
         if(BorderDistanceX > TextDistanceX) BorderDistanceX = TextDistanceX;
         #endregion

         MyLabel.TextLeft = TextDistanceX;
         MyLabel.TextRight = TextDistanceX;
         MyLabel.BorderLeft = BorderDistanceX;
         MyLabel.BorderRight = BorderDistanceX;
         MyLabelArray[Index] = MyLabel;

         MyPanelLine.AddControl(UseSize, DistanceX, MyLabel, MyLabel.Width);
      }

      /// <summary>
      /// 標籤 增加 滑軌 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="Min">控制項 值 下限</param>
      /// <param name="Max">控制項 值 上限</param>
      /// <param name="Width">控制項 寬度</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddSliderLine(bool UseSize, int DistanceX, int Index, int Value, int Min, int Max, int Width, string TipText, int TipLanguageIndex) {
         TDSliderBarControl MyControl = new TDSliderBarControl(true, Value, Min, Max, TDControlStyle.Button, Width, (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyControl.ChangingEvent += SliderBar_ChangingEvent;
         MyControl.ChangedEvent += SliderBar_ChangedEvent;
         MyControl.Index = Index;
         MySliderArray[Index] = MyControl;

         MyPanelLine.AddControl(UseSize, DistanceX, MyControl, MyControl.Width);
      }

      /// <summary>
      /// 標籤 增加 滑軌 直線
      /// </summary>
      /// <param name="UseSize">控制項 使用 全部 大小</param>
      /// <param name="DistanceX">控制項 距離 寬度</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="Min">控制項 值 下限</param>
      /// <param name="Max">控制項 值 上限</param>
      /// <param name="Width">控制項 寬度</param>
      /// <param name="InfoBegin">值 資訊 開始 文字</param>
      /// <param name="InfoEnd">值 資訊 結尾 文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void AddSliderLine(bool UseSize, int DistanceX, int Index, int Value, int Min, int Max, int Width, string InfoBegin, string InfoEnd, string TipText, int TipLanguageIndex) {
         TDSliderBarControl MyControl = new TDSliderBarControl(true, Value, Min, Max, TDControlStyle.Button, Width, (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex]);
         MyControl.ChangingEvent += SliderBar_ChangingEvent;
         MyControl.ChangedEvent += SliderBar_ChangedEvent;
         MyControl.Index = Index;
         MyControl.InfoBegin = InfoBegin;
         MyControl.InfoEnd = InfoEnd;
         MySliderArray[Index] = MyControl;

         MyPanelLine.AddControl(UseSize, DistanceX, MyControl, MyControl.Width);
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 設定 方法
      /// <summary>
      /// 設定 標籤 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected void SetLabelEnabled(bool UpdatePaint, int Index, bool Enabled) {
         // Skipping unchanged state avoids a needless repaint. The same pattern is used by the
         // other guarded setters.
         if(MyLabelArray[Index].Enabled == Enabled) return;

         MyLabelArray[Index].Enabled = Enabled;
         if(UpdatePaint) MyLabelArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 標籤 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Text">文字</param>
      protected void SetLabelEnabled(bool UpdatePaint, int Index, bool Enabled, string Text) {
         // The repaint is skipped only when both the enabled state and the text match. If either
         // one differs, both are reassigned.
         if(MyLabelArray[Index].Enabled == Enabled && MyLabelArray[Index].Text == Text) return;

         MyLabelArray[Index].Enabled = Enabled;
         MyLabelArray[Index].Text = Text;
         if(UpdatePaint) MyLabelArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 標籤 文字
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      protected void SetLabelText(bool UpdatePaint, int Index, string Text) {
         // This has no equality check, so it always assigns and repaints when UpdatePaint is set.
         MyLabelArray[Index].Text = Text;
         if(UpdatePaint) MyLabelArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 標籤 文字
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void SetLabelText(bool UpdatePaint, int Index, string Text, string TipText) {
         MyLabelArray[Index].Text = Text;
         MyLabelArray[Index].TipText = TipText;
         if(UpdatePaint) MyLabelArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 標籤 文字
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void SetLabelText(bool UpdatePaint, int Index, bool Enabled, string Text, string TipText) {
         MyLabelArray[Index].Enabled = Enabled;
         MyLabelArray[Index].Text = Text;
         MyLabelArray[Index].TipText = TipText;
         if(UpdatePaint) MyLabelArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 標籤 文字
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void SetLabelText(bool UpdatePaint, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         MyLabelArray[Index].Text = (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex];
         MyLabelArray[Index].TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         if(UpdatePaint) MyLabelArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 標籤 文字
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Text">文字</param>
      /// <param name="TipText">提示 文字</param>
      protected void SetLabelText(bool UpdatePaint, int Index, bool Enabled, string Text, string TipText, int LanguageIndex, int TipLanguageIndex) {
         MyLabelArray[Index].Enabled = Enabled;
         MyLabelArray[Index].Text = (LanguageIndex == -1) ? Text : MyLanguage[LanguageIndex];
         MyLabelArray[Index].TipText = (TipLanguageIndex == -1) ? TipText : MyLanguage[TipLanguageIndex];
         if(UpdatePaint) MyLabelArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 勾選 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected void SetCheckedEnabled(bool UpdatePaint, int Index, bool Enabled) {
         if(MyCheckedArray[Index].Enabled == Enabled) return;

         MyCheckedArray[Index].Enabled = Enabled;
         if(UpdatePaint) MyCheckedArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 勾選 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Checked">勾選</param>
      protected void SetCheckedEnabled(bool UpdatePaint, int Index, bool Enabled, bool Checked) {
         if(MyCheckedArray[Index].Enabled == Enabled && MyCheckedArray[Index].Checked == Checked) return;

         MyCheckedArray[Index].Enabled = Enabled;
         MyCheckedArray[Index].Checked = Checked;
         if(UpdatePaint) MyCheckedArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 勾選 狀態
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Checked">勾選</param>
      protected void SetCheckedState(bool UpdatePaint, int Index, bool Checked) {
         if(MyCheckedArray[Index].Checked == Checked) return;

         MyCheckedArray[Index].Checked = Checked;
         if(UpdatePaint) MyCheckedArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected void SetButtonEnabled(bool UpdatePaint, int Index, bool Enabled) {
         if(MyButtonArray[Index].Enabled == Enabled) return;

         MyButtonArray[Index].Enabled = Enabled;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="IndexArray">編號 陣列</param>
      /// <param name="Enabled">啟用</param>
      protected void SetButtonEnabled(bool UpdatePaint, int[] IndexArray, bool Enabled) {
         // A null IndexArray throws. Only buttons whose state actually changes are repainted.
         foreach(int Index in IndexArray) {
            if(MyButtonArray[Index].Enabled != Enabled) {
               MyButtonArray[Index].Enabled = Enabled;
               if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
            }
         }
      }

      /// <summary>
      /// 設定 按鈕 顏色 透明
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Alpha">按鈕 顏色 透明</param>
      protected void SetButtonAlpha(bool UpdatePaint, int Index, byte Alpha) {
         MyButtonArray[Index].ButtonAlpha = Alpha;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 顏色 透明
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="ShowAlpha">顯示 顏色 透明</param>
      /// <param name="Alpha">按鈕 顏色 透明</param>
      protected void SetButtonAlpha(bool UpdatePaint, int Index, bool ShowAlpha, byte Alpha) {
         MyButtonArray[Index].ShowAlpha = ShowAlpha;
         MyButtonArray[Index].ButtonAlpha = Alpha;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 顯示 顏色 透明
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="ShowAlpha">顯示 顏色 透明</param>
      protected void SetButtonShowAlpha(bool UpdatePaint, int Index, bool ShowAlpha) {
         if(MyButtonArray[Index].ShowAlpha == ShowAlpha) return;

         MyButtonArray[Index].ShowAlpha = ShowAlpha;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 顏色
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Color">按鈕 顏色</param>
      protected void SetButtonColor(bool UpdatePaint, int Index, uint Color) {
         MyButtonArray[Index].ButtonColor = Color;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 顏色
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Color">按鈕 顏色</param>
      protected void SetButtonColor(bool UpdatePaint, int Index, bool Enabled, uint Color) {
         MyButtonArray[Index].Enabled = Enabled;
         MyButtonArray[Index].ButtonColor = Color;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 選取
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Selected">選取</param>
      protected void SetButtonSelected(bool UpdatePaint, int Index, bool Selected) {
         if(MyButtonArray[Index].Selected == Selected) return;

         MyButtonArray[Index].Selected = Selected;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 選取
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Selected">選取</param>
      /// <param name="Color">按鈕 顏色</param>
      protected void SetButtonSelected(bool UpdatePaint, int Index, bool Selected, uint Color) {
         MyButtonArray[Index].Selected = Selected;
         MyButtonArray[Index].ButtonColor = Color;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 按鈕 選取
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="IndexArray">編號 陣列</param>
      /// <param name="Selected">選取</param>
      protected void SetButtonSelected(bool UpdatePaint, int[] IndexArray, bool Selected) {
         foreach(int Index in IndexArray) {
            if(MyButtonArray[Index].Selected != Selected) {
               MyButtonArray[Index].Selected = Selected;
               if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
            }
         }
      }

      /// <summary>
      /// 設定 按鈕 選取
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Selected">選取</param>
      protected void SetButtonSelected(bool UpdatePaint, int Index, bool Enabled, bool Selected) {
         if(MyButtonArray[Index].Enabled == Enabled && MyButtonArray[Index].Selected == Selected) return;

         MyButtonArray[Index].Enabled = Enabled;
         MyButtonArray[Index].Selected = Selected;
         if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 影像 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected void SetImageEnabled(bool UpdatePaint, int Index, bool Enabled) {
         if(MyImageArray[Index].Enabled == Enabled) return;

         MyImageArray[Index].Enabled = Enabled;
         if(UpdatePaint) MyImageArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 影像 編號
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="ImageIndex">影像 編號</param>
      protected void SetImageIndex(bool UpdatePaint, int Index, int ImageIndex) {
         if(MyImageArray[Index].ImageIndex == ImageIndex) return;

         MyImageArray[Index].ImageIndex = ImageIndex;
         if(UpdatePaint) MyImageArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 滑軌 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected void SetSliderEnabled(bool UpdatePaint, int Index, bool Enabled) {
         if(MySliderArray[Index].Enabled == Enabled) return;

         MySliderArray[Index].Enabled = Enabled;
         if(UpdatePaint) MySliderArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 滑軌 值
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      protected void SetSliderValue(bool UpdatePaint, int Index, int Value) {
         if(MySliderArray[Index].Value == Value) return;

         MySliderArray[Index].Value = Value;
         if(UpdatePaint) MySliderArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 滑軌 值
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Value">控制項 值</param>
      protected void SetSliderValue(bool UpdatePaint, int Index, bool Enabled, int Value) {
         if(MySliderArray[Index].Enabled == Enabled && MySliderArray[Index].Value == Value) return;

         MySliderArray[Index].Enabled = Enabled;
         MySliderArray[Index].Value = Value;
         if(UpdatePaint) MySliderArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 值 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected void SetValueEnabled(bool UpdatePaint, int Index, bool Enabled) {
         if(MyValueArray[Index].Enabled == Enabled) return;

         MyValueArray[Index].Enabled = Enabled;
         if(UpdatePaint) MyValueArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 值 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="IndexArray">編號 陣列</param>
      /// <param name="Enabled">啟用</param>
      protected void SetValueEnabled(bool UpdatePaint, int[] IndexArray, bool Enabled) {
         foreach(int Index in IndexArray) {
            if(MyValueArray[Index].Enabled != Enabled) {
               MyValueArray[Index].Enabled = Enabled;
               if(UpdatePaint) MyValueArray[Index].UpdatePaint(false);
            }
         }
      }

      /// <summary>
      /// 設定 值 啟用
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      /// <param name="Value">控制項 值</param>
      protected void SetValueEnabled(bool UpdatePaint, int Index, bool Enabled, System.Object Value) {
         // Value is compared with == on System.Object, so this compares references, not contents.
         // A boxed number equal to the current value still counts as different and is written
         // again.
         if(MyValueArray[Index].Enabled == Enabled && MyValueArray[Index].Value == Value) return;

         MyValueArray[Index].Enabled = Enabled;
         MyValueArray[Index].Value = Value;
         if(UpdatePaint) MyValueArray[Index].UpdatePaint(false);
      }

      /// <summary>
      /// 設定 值
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Value">控制項 值</param>
      protected void SetValueObject(bool UpdatePaint, int Index, System.Object Value) {
         // The same reference comparison applies here. Two separately boxed equal values are
         // treated as a change and trigger the assignment and repaint.
         if(MyValueArray[Index].Value == Value) return;

         MyValueArray[Index].Value = Value;
         if(UpdatePaint) MyValueArray[Index].UpdatePaint(false);
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 取得 方法
      /// <summary>
      /// 取得 按鈕 選取
      /// </summary>
      /// <param name="Index">編號</param>
      protected bool GetButtonSelected(int Index) {
         return MyButtonArray[Index].Selected;
      }

      /// <summary>
      /// 取得 按鈕 顏色 透明
      /// </summary>
      /// <param name="Index">編號</param>
      protected byte GetButtonAlpha(int Index) {
         return MyButtonArray[Index].ButtonAlpha;
      }

      /// <summary>
      /// 取得 按鈕 顏色
      /// </summary>
      /// <param name="Index">編號</param>
      protected uint GetButtonColor(int Index) {
         return MyButtonArray[Index].ButtonColor;
      }

      /// <summary>
      /// 取得 值 Int32
      /// </summary>
      /// <param name="Index">編號</param>
      protected int GetValueInt32(int Index) {
         // This is an unboxing cast, so the stored value must be a boxed int. Any other type, or
         // null, throws.
         return (int)MyValueArray[Index].Value;
      }

      /// <summary>
      /// 取得 滑軌 值
      /// </summary>
      /// <param name="Index">編號</param>
      protected int GetSliderValue(int Index) {
         return MySliderArray[Index].Value;
      }

      /// <summary>
      /// 取得 值
      /// </summary>
      /// <param name="Index">編號</param>
      protected string GetValueString(int Index) {
         // The cast throws unless the stored value is a string or null.
         return (string)MyValueArray[Index].Value;
      }

      /// <summary>
      /// 取得 值
      /// </summary>
      /// <param name="Index">編號</param>
      protected System.Object GetValueObject(int Index) {
         return MyValueArray[Index].Value;
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 狀態 方法
      /// <summary>
      /// 狀態 按鈕 啟用
      /// </summary>
      /// <param name="Index">編號</param>
      protected bool IsButtonEnabled(int Index) {
         return MyButtonArray[Index].Enabled;
      }

      /// <summary>
      /// 狀態 按鈕 啟用
      /// </summary>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected bool IsButtonEnabled(int Index, bool Enabled) {
         if(MyButtonArray[Index].Enabled == Enabled) return true;

         return false;
      }

      /// <summary>
      /// 狀態 按鈕 選取
      /// </summary>
      /// <param name="Index">編號</param>
      protected bool IsButtonSelected(int Index) {
         return MyButtonArray[Index].Selected;
      }

      /// <summary>
      /// 狀態 按鈕 選取
      /// </summary>
      /// <param name="Index">編號</param>
      /// <param name="Selected">選取</param>
      protected bool IsButtonSelected(int Index, bool Selected) {
         if(MyButtonArray[Index].Selected != Selected) return false;

         return true;
      }

      /// <summary>
      /// 狀態 按鈕 選取
      /// </summary>
      /// <param name="UpdatePaint">更新 塗布</param>
      /// <param name="Index">編號</param>
      /// <param name="Selected">選取</param>
      /// <param name="Color">按鈕 顏色</param>
      protected bool IsButtonSelected(bool UpdatePaint, int Index, bool Selected, uint Color) {
         // The colour is applied only when the selection already matches. The return value reports
         // that match, and a mismatch leaves the colour untouched.
         if(MyButtonArray[Index].Selected == Selected) {
            MyButtonArray[Index].ButtonColor = Color;
            if(UpdatePaint) MyButtonArray[Index].UpdatePaint(false);

            return true;
         }

         return false;
      }

      /// <summary>
      /// 狀態 值 啟用
      /// </summary>
      /// <param name="Index">編號</param>
      /// <param name="Enabled">啟用</param>
      protected bool IsValueEnabled(int Index, bool Enabled) {
         if(MyValueArray[Index].Enabled == Enabled) return true;

         return false;
      }

      /// <summary>
      /// 狀態 勾選 選擇
      /// </summary>
      /// <param name="Index">編號</param>
      protected bool IsCheckedSelect(int Index) {
         return MyCheckedArray[Index].Checked;
      }
      #endregion

      #region ■■■■■■■■■■■■■■■■■■■■ 事件 方法
      /// <summary>
      /// 群組 點擊 事件
      /// </summary>
      /// <param name="Sender">控制項 類別</param>
      protected virtual void Group_ClickEvent(TDGroupControl Sender) {

      }

      /// <summary>
      /// 勾選 改變 事件
      /// </summary>
      /// <param name="Sender">控制項 類別</param>
      /// <param name="Checked">勾選 狀態</param>
      protected virtual void Checked_Changed(TDCheckedControl Sender, bool Checked) {

      }

      /// <summary>
      /// 值 改變 事件
      /// </summary>
      /// <param name="Sender">控制項 類別</param>
      /// <param name="Value">控制項 值</param>
      /// <param name="Error">錯誤</param>
      protected virtual void Value_ChangingEvent(TDValueControl Sender, System.Object Value, ref bool Error) {

      }

      /// <summary>
      /// 值 改變 事件
      /// </summary>
      /// <param name="Sender">控制項 類別</param>
      /// <param name="Value">控制項 值</param>
      protected virtual void Value_ValueEvent(TDValueControl Sender, System.Object Value) {

      }

      /// <summary>
      /// 步進 改變 事件
      /// </summary>
      /// <param name="Ended">結束</param>
      /// <param name="Sender">控制項 類別</param>
      /// <param name="Value">控制項 值</param>
      protected virtual void Value_StepEvent(bool Ended, TDValueControl Sender, System.Object Value) {

      }

      /// <summary>
      /// 按鈕 改變 事件
      /// </summary>
      /// <param name="Sender">控制項 類別</param>
      protected virtual void Button_ClickEvent(TDButtonControl Sender) {

      }

      /// <summary>
      /// SliderBar 改變 事件
      /// </summary>
      /// <param name="Sender">控制項 類別</param>
      /// <param name="Value">控制項 值</param>
      protected virtual void SliderBar_ChangingEvent(TDSliderBarControl Sender, int Value) {

      }

      /// <summary>
      /// SliderBar 改變 事件
      /// </summary>
      /// <param name="Sender">控制項 類別</param>
      /// <param name="Value">控制項 值</param>
      protected virtual void SliderBar_ChangedEvent(TDSliderBarControl Sender, int Value) {

      }
      #endregion
   }
   #endregion
}
