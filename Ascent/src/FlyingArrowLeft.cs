/*
 * Arrow that shows its left-facing frame and flies left at 300 scaled pixels.
 */
using PixelEngine;

namespace Ascent
{
    public class FlyingArrowLeft : FlyingArrow
    {
        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("FlyLeft");
            DX = -PixGame.PixelScale * 300;
        }
    }
}
