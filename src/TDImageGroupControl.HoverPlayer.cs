/*
 * Hit-tests the mouse position against the player area and returns the part it is over as a
 * TDImageGroupHoverType. GetHoverPlayerType checks the slider bar along the bottom of the client
 * area, then the toolbar row above it, walking its sections left to right with a running BarLeft.
 * When a button is hit, it records that button's left edge in MyPlayerButtonPosX. Points not
 * matched there go to GetHoverPlayerImageType, which picks the whole image or one thumbnail cell
 * and stores that cell's index and rectangle in MyPlayerHoverIndex and MyPlayerImageIndexRect for
 * callers to read afterwards.
 */
using System;

namespace TDDrawUser
{
	/// <summary>
	/// 鼠标动作类
	/// </summary>
	public partial class TDImageGroupControl : TDScrollControl
	{
		/// <summary>
		/// 判断鼠标动作类型
		/// </summary>
		protected TDImageGroupHoverType GetHoverPlayerImageType()
		{
			if (MyPlayerUseThumbnail)
			{
				int X = MyMouseLocation.X;
				int Y = MyMouseLocation.Y;
				if (X >= MyPlayerImageRect.X && X < MyPlayerImageRect.Right && Y >= MyPlayerImageRect.Y && Y < MyPlayerImageRect.Bottom)
				{
					// Cell size adds 1 to the integer quotient, so cells slightly overshoot the
					// rectangle; width 300 with 4 columns gives 76, and X 299 maps to column 3.
					// The row and column are then clamped to the last cell.
					int IndexWidth = MyPlayerImageRect.Width / MyPlayerItem.ImageCountX + 1;
					int IndexHeight = MyPlayerImageRect.Height / MyPlayerItem.ImageCountY + 1;
					X -= MyPlayerImageRect.X;
					Y -= MyPlayerImageRect.Y;
					int ImageX = X / IndexWidth;
					int ImageY = Y / IndexHeight;
					if (ImageX >= MyPlayerItem.ImageCountX) ImageX = MyPlayerItem.ImageCountX - 1;
					if (ImageY >= MyPlayerItem.ImageCountY) ImageY = MyPlayerItem.ImageCountY - 1;
					// The index is row-major. An index past PositionArray or a cell with a
					// negative position counts as empty and returns Nothing without updating
					// MyPlayerHoverIndex.
					int Index = ImageX + ImageY * MyPlayerItem.ImageCountX;
					if (Index >= MyPlayerItem.PositionArray.Length) return TDImageGroupHoverType.Nothing;
					if (MyPlayerItem.PositionArray[Index] < 0) return TDImageGroupHoverType.Nothing;
					MyPlayerHoverIndex = Index;
					// The cell origin is scaled proportionally, not IndexWidth * ImageX, so x is
					// exact while the width uses the rounded-up size; with width 300 and 4
					// columns, column 3 starts at 225 and is 76 wide.
					MyPlayerImageIndexRect.X = MyPlayerImageRect.X + MyPlayerImageRect.Width * ImageX / MyPlayerItem.ImageCountX;
					MyPlayerImageIndexRect.Y = MyPlayerImageRect.Y + MyPlayerImageRect.Height * ImageY / MyPlayerItem.ImageCountY;
					MyPlayerImageIndexRect.Width = IndexWidth;
					MyPlayerImageIndexRect.Height = IndexHeight;
					return TDImageGroupHoverType.PlayerImageIndex;
				}
				else
				{
					return TDImageGroupHoverType.Nothing;
				}
			}
			else if (MyPlayerImage != null)
			{
				// Outside thumbnail mode, any point that reaches here counts as the image whenever
				// one is loaded.
				return TDImageGroupHoverType.PlayerImage;
			}
			else
			{
				return TDImageGroupHoverType.Nothing;
			}
		}
		/// <summary>
		/// 判断鼠标动作类型
		/// </summary>
		protected TDImageGroupHoverType GetHoverPlayerType()
		{
			// With the bars hidden, the whole client area is tested as image.
			if (MyPlayerHide) return GetHoverPlayerImageType();
			int X = MyMouseLocation.X;
			int Y = MyMouseLocation.Y;
			// Top is the upper edge of the slider bar, which sits at the bottom of the client
			// area.
			int Top = ClientHeight - MyPlayerSliderBarHeight;
			int Width = ClientWidth;
			if (Y >= Top)
			{
				if (MyPlayerUsePosition)
				{
					if (MyPlayerEnable)
					{
						int i, j, SliderSize, SliderWidth;
						// i reserves room for a padded duration text on each side of the slider.
						// If both texts plus a 40-pixel minimum exceed the width, half the
						// shortfall is taken from each side: width 100 with i 40 gives (120 - 100)
						// / 2 = 10, so j becomes -10 and SliderSize 70.
						i = MyPlayerTextDurationWidth + MyPlayerTextPadding.Horizontal;
						j = 0;
						SliderSize = Width - i;
						if (i + i + 40 > Width)
						{
							SliderWidth = (i + i + 40 - Width) / 2;
							j -= SliderWidth;
							SliderSize += SliderWidth;
						}
						// The hit zone is widened by MyPlayerSliderMouseDistanceX on each side;
						// continuing the example with a distance of 4, SliderLeft is 26 and
						// SliderWidth is 70 + 10 - 40 + 8 = 48.
						SliderWidth = SliderSize - j - i + MyPlayerSliderMouseDistanceX * 2;
						int SliderLeft = j + i - MyPlayerSliderMouseDistanceX;
						if (X >= SliderLeft && X < SliderLeft + SliderWidth)
							return TDImageGroupHoverType.PlayerSlider;
						else
							return TDImageGroupHoverType.PlayerSliderBar;
					}
					else
					{
						return TDImageGroupHoverType.PlayerSliderBar;
					}
				}
				else
				{
					return GetHoverPlayerImageType();
				}
			}
			else
			{
				// The toolbar row is MyPlayerImageStripHeight tall and sits
				// MyPlayerToolBarDistance above the slider bar.
				Top -= MyPlayerImageStripHeight + MyPlayerToolBarDistance;
				if (Y >= Top && Y < Top + MyPlayerImageStripHeight)
				{
					// The bar is centred, and each section adds its width to BarLeft and tests X
					// against the new edge, so every zone depends on the widths of all enabled
					// sections before it. A MyPlayerHideIndex below 2 keeps the step buttons,
					// below 3 previous and next, below 1 repeat and back colour, and below 4
					// volume.
					int BarLeft = (Width - MyPlayerBarWidth) / 2;
					if (X >= BarLeft)
					{
						BarLeft += MyPlayerBorderWidth;
						if (X >= BarLeft)
						{
							if (MyPlayerHideIndex < 2)
							{
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									if (MyPlayerUseStep)
									{
										MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
										// A step button is live only while the player is enabled
										// and paused; otherwise its area reports PlayerBar.
										if (MyPlayerEnable && MyPlayerState == TDImageGroupPlayerState.Pause)
											return TDImageGroupHoverType.PreviewStepButton;
										else
											return TDImageGroupHoverType.PlayerBar;
									}
									else
									{
										return TDImageGroupHoverType.PlayerBar;
									}
								}
							}
							if (MyPlayerHideIndex < 3)
							{
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
									return TDImageGroupHoverType.PreviewButton;
								}
								BarLeft += MyPlayerSeperatorWidth;
								if (X < BarLeft) return TDImageGroupHoverType.PlayerBar;
							}
							// With position support the middle pair is stop and play; without it
							// the pair is stop and zoom, and zoom needs a loaded image.
							if (MyPlayerUsePosition)
							{
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
									return TDImageGroupHoverType.StopButton;
								}
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
									if (MyPlayerEnable)
										return TDImageGroupHoverType.PlayButton;
									else
										return TDImageGroupHoverType.PlayerBar;
								}
							}
							else
							{
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
									return TDImageGroupHoverType.StopButton;
								}
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
									if (MyPlayerImage != null)
										return TDImageGroupHoverType.ZoomButton;
									else
										return TDImageGroupHoverType.PlayerBar;
								}
							}
							if (MyPlayerHideIndex < 3)
							{
								BarLeft += MyPlayerSeperatorWidth;
								if (X < BarLeft) return TDImageGroupHoverType.PlayerBar;
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
									return TDImageGroupHoverType.NextButton;
								}
							}
							if (MyPlayerHideIndex < 2)
							{
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									if (MyPlayerUseStep)
									{
										MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
										if (MyPlayerEnable && MyPlayerState == TDImageGroupPlayerState.Pause)
											return TDImageGroupHoverType.NextStepButton;
										else
											return TDImageGroupHoverType.PlayerBar;
									}
									else
									{
										return TDImageGroupHoverType.PlayerBar;
									}
								}
							}
							BarLeft += MyPlayerSeperatorWidth;
							if (X < BarLeft) return TDImageGroupHoverType.PlayerBar;
							if (MyPlayerHideIndex < 1)
							{
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									if (MyPlayerUsePosition)
									{
										MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
										return TDImageGroupHoverType.RepeatButton;
									}
									else
									{
										return TDImageGroupHoverType.PlayerBar;
									}
								}
								BarLeft += MyPlayerButtonWidth;
								if (X < BarLeft)
								{
									MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
									return TDImageGroupHoverType.BackColorButton;
								}
								BarLeft += MyPlayerSeperatorWidth;
								if (X < BarLeft) return TDImageGroupHoverType.PlayerBar;
							}
							if (MyPlayerHideIndex < 4)
							{
								if (MyPlayerUseVolume)
								{
									BarLeft += MyPlayerButtonWidth;
									if (X < BarLeft)
									{
										MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
										return TDImageGroupHoverType.VolumeMuteButton;
									}
									BarLeft += MyPlayerButtonWidth;
									if (X < BarLeft)
									{
										MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
										// Volume down reports PlayerBar while muted or at index 0,
										// and volume up does the same while muted or at index 5.
										if (!MyPlayerMute && MyPlayerVolumeIndex > 0)
											return TDImageGroupHoverType.VolumeNegButton;
										else
											return TDImageGroupHoverType.PlayerBar;
									}
									BarLeft += MyPlayerButtonWidth;
									if (X < BarLeft)
									{
										MyPlayerButtonPosX = BarLeft - MyPlayerButtonWidth;
										if (!MyPlayerMute && MyPlayerVolumeIndex < 5)
											return TDImageGroupHoverType.VolumePosButton;
										else
											return TDImageGroupHoverType.PlayerBar;
									}
								}
								else
								{
									// Without volume the three slots still take space, so the
									// sections after them keep their positions.
									BarLeft += MyPlayerButtonWidth * 3;
									if (X < BarLeft) return TDImageGroupHoverType.PlayerBar;
								}
							}
							// The final slot and the right border report PlayerBar; an X beyond
							// them falls through to the image test.
							BarLeft += MyPlayerButtonWidth + MyPlayerBorderWidth;
							if (X < BarLeft) return TDImageGroupHoverType.PlayerBar;
						}
						else
						{
							return TDImageGroupHoverType.PlayerBar;
						}
					}
				}
			}
			// Points left of the bar, past its end, or outside both bar rows are tested as image.
			return GetHoverPlayerImageType();
		}
	}
}
