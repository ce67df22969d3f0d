/*
 * Builds a touch direction pad: a 40 by 38 dock holding four arrow buttons placed at its edges,
 * with every size and padding multiplied by the shared static Scale, so Scale has to be set before
 * a pad is built.
 */
using PixelEngine;

namespace Ascent
{
public class DPad : Dock
{
	public static float Scale = 1f;
	public DPad() : this(true) {
	}
	/// <summary>
	/// Scale becomes the screen's PPI divided by the reference PPI; for example, 326 against a
	/// reference of 163 gives 2, which doubles every size and padding.
	/// </summary>
	public static void ScaleToReferencePPI(int referencePPI, int pixelStep) {
		Scale = (float)PixGame.Instance.ScreenPPI / referencePPI;
	}
	public DPad(bool stretchToOverlap) {
		Width = 40 * Scale;
		Height = 38 * Scale;

		this.Children.Add(new DPadTouchButton("Left", "ArrowLeft") {
				HorizontalAlignment = EHorizontalAlignment.Left,
				HorizontalPadding = 3 * Scale,
				VerticalAlignment = EVerticalAlignment.Center,
				VerticalPadding = 5 * Scale
			});

		this.Children.Add(new DPadTouchButton("Right", "ArrowRight") {
				HorizontalAlignment = EHorizontalAlignment.Right,
				HorizontalPadding = 3 * Scale,
				VerticalAlignment = EVerticalAlignment.Center,
				VerticalPadding = 5 * Scale
			});
		
		this.Children.Add(new DPadTouchButton("Up", "ArrowUp") {
				HorizontalAlignment = EHorizontalAlignment.Center,
				HorizontalPadding = 5 * Scale,
				VerticalAlignment = EVerticalAlignment.Top,
				VerticalPadding = 3 * Scale
			});
		
		this.Children.Add(new DPadTouchButton("Down", "ArrowDown") {
				TapAction = "Stomp",
				HorizontalAlignment = EHorizontalAlignment.Center,
				HorizontalPadding = 5 * Scale,
				VerticalAlignment = EVerticalAlignment.Bottom,
				VerticalPadding = 3 * Scale
			});
	}
}
}
