using PixelEngine;

namespace Ascent
{
    /// <summary>
    /// Boulder rolling to the left.
    /// </summary>
    public class BoulderLeft : Boulder 
    {
        public override void AddedToGame()
        {
            base.AddedToGame();
            // The speed is set after base setup so it is in place when the boulder enters the
            // game.
            DX = -PixGame.PixelScale * 100;
        }
    }
}
