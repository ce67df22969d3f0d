/*
 * Third brother, given a short talk line when added once the King save key marks the game
 * finished.
 */
using PixelEngine;

namespace Ascent
{
    public class Brother3 : Brother
    {
        public Brother3()
            : base("Brother3")
        {
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // did we finish the game?
            if (PixSaveState.HasKey("King"))
            {
                InteractMessage = "Wow!";
            }
        }
    }
}
