/*
 * Every part of an image group the pointer can be over: selection and page buttons, tools and
 * columns, items and their buttons, and the player's buttons, volume, slider and image.
 */
namespace TDDrawUser
{
    public enum TDImageGroupHoverType
    {
        Nothing, Move,
        Select, MultiSelect,
        ButtonPageUp, ButtonPageDown,
        ButtonExpanded, ButtonToolExpanded,
        ButtonColumn, ButtonList, ButtonThumbnail,
        Group, GroupText, Tool,
        ToolButton, ToolSlider, ToolSliderBar, ToolColumn, ToolColumnSort, ToolColumnSize,
        Item, ItemClick, ItemText, ItemTextEdit, ItemButtonPreview, ItemButtonOpen,
        PlayButton, StopButton,
        PreviewButton, NextButton, PreviewStepButton, NextStepButton,
        BackColorButton, VolumeMuteButton, VolumePosButton, VolumeNegButton,
        RepeatButton, ZoomButton, PlayerBar, PlayerSlider, PlayerSliderBar, PlayerImage, PlayerImageIndex,
    }
}
