/*
 * Tool actions for an image group, mostly sliders for image size, width or height per view plus
 * buttons, and the three tool types.
 */
namespace TDDrawUser
{
    public enum TDImageGroupToolAction : byte
    {
        Nothing, User,
        SliderImageSize, SliderImageWidth, SliderImageHeight,
        SliderThumbnailImageSize, SliderThumbnailImageWidth, SliderThumbnailImageHeight,
        SliderListImageSize, SliderListImageWidth, SliderListImageHeight,
        ButtonPreview, ButtonOpen, ButtonTitle,
    }

    public enum TDImageGroupToolType : byte
    {
        Nothing, Button, Slider
    }
}
