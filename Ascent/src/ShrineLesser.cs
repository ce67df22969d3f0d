/*
 * Lesser shrines, counted as a set. Each constructed instance adds one to a static total, and the
 * number visited lives in the save state. The save key is built from the current room's
 * coordinates. Activating the last one chains a congratulation popup that sends the player to room
 * (2, 0).
 */
using System;
using PixelEngine;

namespace Ascent
{
    public class ShrineLesser : Shrine
    {
        /// <summary>
        /// Counts every ShrineLesser constructed and is never decreased, so the total depends on
        /// how many instances have been built.
        /// </summary>
        private static int numShrines = 0;
        public static int NumShrines
        {
            get { return ShrineLesser.numShrines; }
            private set { ShrineLesser.numShrines = value; }
        }

        /// <summary>
        /// Zero when the count has never been saved.
        /// </summary>
        public static int NumVisited
        {
            get
            {
                if (PixSaveState.HasKey("NumShrines"))
                {
                    return PixSaveState.GetInt("NumShrines");
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Built from the room coordinates, so RoomX 3 and RoomY 2 give "Shrine-3-2"; two lesser
        /// shrines in one room would share one key.
        /// </summary>
        protected override string SaveName
        {
            get { return "Shrine-" + AscentGame.Instance.RoomX + "-" + AscentGame.Instance.RoomY; }
        }

        public ShrineLesser()
            : base()
        {
            NumShrines++;
        }

        public override void Activate()
        {
            int numVisited = NumVisited;
            numVisited++;
            PixSaveState.SetInt("NumShrines", numVisited);

            Action completeAction = null;
            // Reads the count just saved: with 10 shrines and 9 visited before, it is now 10 and
            // the congratulation popup is chained as this popup's close action.
            if(NumVisited == NumShrines)
                completeAction = () => 
                {
                    InGameState.Instance.ShowPopup("Congratulations!\n\nYou have now been blessed by\nall of the Lesser Shrines!", ReturnToStart);
                };
            
            InGameState.Instance.ShowPopup("You have been blessed by\nthis Shrine of the Ancients.\n\n"
                + "You have been blessed by " + NumVisited + " of " + NumShrines + "\nLesser Shrines.", completeAction);
        }

        public override void ReActivate()
        {
            InGameState.Instance.ShowPopup("You have already been blessed\nby this Shrine.\n\n"
                + "You have been blessed by " + NumVisited + " of " + NumShrines + "\nLesser Shrines.");
        }

        private void ReturnToStart()
        {
            InGameState.Instance.SetRoom(2, 0, true);
        }
    }
}
