/*
 * Arrow that shows its right-facing frame and flies right at 300 scaled pixels.
 */
using PixelEngine;

namespace Ascent
{
    public class FlyingArrowRight : FlyingArrow
    {
        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("FlyRight");
            DX = PixGame.PixelScale * 300;
        }
    }
}
