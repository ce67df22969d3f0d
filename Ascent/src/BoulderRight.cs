/*
 * Boulder that starts rolling right at 100 scaled pixel units.
 */
using PixelEngine;

namespace Ascent
{
    public class BoulderRight : Boulder 
    {
        public override void AddedToGame()
        {
            base.AddedToGame();
            DX = PixGame.PixelScale * 100;
        }
    }
}
