/*
 * Holds plain data for tool items. TDToolValue carries a value with its type code and bounds, and
 * TDToolItem gathers an item's display, image, slider, grouping and tip settings. Neither type
 * does anything beyond storing what callers assign.
 */
using System;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{

public class TDToolValue
{

public bool UseStringEmpty
    {get; set;}

public TypeCode TypeCode
    {get; set;}
public object Value
    {get; set;}
public object ValueMin
    {get; set;}
public object ValueMax
    {get; set;}

public TDToolValue() {}
/// <summary>
/// The bounds are plain objects, so callers must read them together with TypeCode to interpret
/// them.
/// </summary>
public TDToolValue(TypeCode TypeCode, object Value, object ValueMin, object ValueMax)
    {
    this.TypeCode = TypeCode;
    this.Value = Value;
    this.ValueMin = ValueMin;
    this.ValueMax = ValueMax;
    }
/// <summary>
/// For text, ValueMin is null and ValueMax holds the maximum length as a boxed int. UseStringEmpty
/// is stored as given.
/// </summary>
public TDToolValue(bool UseStringEmpty, string Text, int MaxLength)
    {
    TypeCode = TypeCode.String;
    this.UseStringEmpty = UseStringEmpty;
    Value = Text;
    ValueMin = null;
    ValueMax = MaxLength;
    }

}

public class TDToolItem
{

public bool Visible
    { get; set; }
public bool Enabled
    { get; set; }
public bool Selected
    { get; set; }
public bool LeftSide
    { get; set; }

public TDToolStyle Style
    {get; set;}
public TDToolAction Action
    {get; set;}

public string Text
    { get; set; }
public byte FontIndex
    { get; set; }
public uint TextColor
    { get; set; }
public sbyte TextLeft
    { get; set; }
public sbyte TextRight
    { get; set; }
public sbyte TextPosY
    { get; set; }
public int TextWidth
    { get; set; }
public byte AlphaColor
    { get; set; }
public uint BackColor
    { get; set; }

public TDDrawImage Image
    { get; set; }
public TDDrawMode ImageMode
    { get; set; }
public int ImageIndex
    { get; set; }
public sbyte ImagePosX
    { get; set; }
public sbyte ImagePosY
    { get; set; }

public int SliderPosX
    { get; set; }
public int SliderNullPosX
    { get; set; }
public int SliderWidth
    { get; set; }

public byte GroupIndex
    { get; set; }
public int Width
    { get; set; }
public string TipText
    {get; set;}
public TDToolValue Value
    {get; set;}
public object Tag
    { get; set; }

/// <summary>
/// Every property starts at its type's default, and callers set the rest after construction.
/// </summary>
public TDToolItem() {}

}

}
