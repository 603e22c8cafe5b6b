/*
 * How a tool item reacts to input and how it is drawn, from plain text and images to value, slider
 * and color styles.
 */
using System.Drawing;

namespace TDDrawUser
{
    public enum TDToolAction : byte
    {
        Nothing, Clickable, Selectable,
        ToggleSelectable, GroupSelectable,
        ValueEdit, ValueButton, ValueSliderButton,
        Slider, SliderButton,
    }
    public enum TDToolStyle : byte
    {
        Nothing, Text, Image, SymbolImage, TextImage,
        ValueText, ValueImage, ValueSliderImage, ValueSliderImageExpanded,
        Color, AlphaColor, BackColor,
    }
}
