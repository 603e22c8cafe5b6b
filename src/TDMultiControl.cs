/*
 * Shows one of several registered drawing controls at a time in the same area. AddControl fills a
 * name-to-control dictionary. Setting ActiveControlName detaches the current child, makes the
 * named control the single entry of MyChildList, and hands it the device and the current size.
 * Resize messages go only to that child, and the background color is painted only while no child
 * is active.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser {
  /// <summary>
  /// 複数のコントロールを取り換え可能にするコントロールです
  /// </summary>
  public class TDMultiControl : TDDrawControl {
    /// <summary>
    /// Holds every registered control; only the active one is placed in MyChildList.
    /// </summary>
    protected Dictionary<string, TDDrawControl> MyDictionary;
    protected string MyActiveControlName;
    protected uint MyBackColor;

    public uint BackColor {
      get { return MyBackColor; }
      set { MyBackColor = value; }
    }
    public string ActiveControlName {
      get { return MyActiveControlName; }
      set {
        // 現在と一緒なら何もしない
        if(MyActiveControlName == value) return;

        // 子リストをクリア、直前の子を無効
        if(MyChildList.Count > 0) {
          // The outgoing child is sent SetDevice with null and then RemoveDevice before the list
          // is cleared, so the next child becomes index 0.
          MyChildList[0].Message(TDDrawMessage.SetDevice, null);
          MyChildList[0].Message(TDDrawMessage.RemoveDevice, null);
          MyChildList.Clear();
        }
        MyActiveControlName = value;
        if(value == null || value == String.Empty) {
          DrawControl();
          return;
        }
        TDDrawControl Control;
        if(MyDictionary.TryGetValue(value, out Control)) {
          // 有効な名前が来た場合
          MyChildList.Add(Control);
          // Without a device the child is only listed; sizing and drawing are skipped here.
          if(MyDevice == null) return;
          Control.Message(TDDrawMessage.SetDevice, MyDevice);
          if(MyClipRect != null) {
            Control.Message(TDDrawMessage.Clipsize, MyClipRect);
          } else {
            Control.Message(TDDrawMessage.Resize, MyDisplayRect);
          }
          Control.DrawControl();
        } else {
          // 無効な名前が来た場合
          MyActiveControlName = null;
          DrawControl();
        }
      }
    }

    public TDMultiControl() {
      MyBackColor = 0xFFF8F8F8;
      MyDictionary = new Dictionary<string, TDDrawControl>();
      MyChildList = new List<TDDrawControl>();
    }

    protected override void OnResize() {
      if(MyChildList.Count == 0) return;
      if(MyClipRect != null) {
        MyChildList[0].Message(TDDrawMessage.Clipsize, MyClipRect);
      } else {
        MyChildList[0].Message(TDDrawMessage.Resize, MyDisplayRect);
      }
    }

    protected override void OnPaint() {
      if(MyChildList.Count > 0) return;
      FillBackground(MyBackColor);
    }

    protected override void OnMouseMove(bool Activated) {
      if(Activated) MyDevice.Cursor = Cursors.Default;
    }

    /// <summary>
    /// コントロールを登録
    /// </summary>
    public void AddControl(string Name, TDDrawControl Control) {
      // A name already registered is ignored, so the first control stored under a name is kept.
      if(MyDictionary.ContainsKey(Name)) return;
      MyDictionary[Name] = Control;
    }
  }
}
