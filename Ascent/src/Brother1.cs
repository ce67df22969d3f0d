/*
 * First brother; once the King save key marks the game as finished, he is given a talk line when
 * added.
 */
using PixelEngine;

namespace Ascent
{
    public class Brother1 : Brother
    {
        public Brother1()
            : base("Brother1")
        {
        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            // did we finish the game?
            if (PixSaveState.HasKey("King"))
            {
                InteractMessage = "I still can't believe\nyou actually did it!";
            }
        }
    }
}
