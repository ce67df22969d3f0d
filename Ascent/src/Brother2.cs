/*
 * Second brother; once the King save key marks the game as finished, he gets a talk line when
 * added.
 */
using PixelEngine;

namespace Ascent
{
    public class Brother2 : Brother
    {
        public Brother2()
            : base("Brother2")
        {
        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            // did we finish the game?
            if (PixSaveState.HasKey("King"))
            {
                InteractMessage = "You turned out to be\nthe strongest of us all!";
            }
        }
    }
}
