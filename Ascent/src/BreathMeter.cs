/*
 * A nine-patch bar of fixed height whose inner child is as wide as the given size plus ten
 * pixel-scale units.
 */
using PixelEngine;

namespace Ascent
{
    public class BreathMeter : NinePatch
    {
        public BreathMeter()
            : base(PixGame.Instance.GetImage("BreathMeter"))
        {
            Child = new UIElement() { Height = PixGame.PixelScale * 8 };
        }

        public void SetSize(float size)
        {
            Child.Width = size + PixGame.PixelScale * 10;
        }
    }
}
