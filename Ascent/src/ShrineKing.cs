/*
 * The Shrine of Kings, saved as "King", ends the quest. Closing its first popup swaps in the final
 * intro room and moves the player there, and later visits only show a reminder.
 */
using PixelEngine;

namespace Ascent
{
    public class ShrineKing : Shrine
    {
        protected override string SaveName
        {
            get { return "King"; }
        }

        public ShrineKing()
        {
            Image = PixGame.Instance.GetImage("ShrineKing");
            CollisionEnabled = true;
        }

        public override void Activate()
        {
            InGameState.Instance.ShowPopup("You have been blessed by the Shrine\nof Kings.\n\nYou feel a sense of power and\nresponsibility flowing through you.\n\nYour quest has been successful!",
                StartEndSequence);
        }

        public override void ReActivate()
        {
            InGameState.Instance.ShowPopup("You have already been blessed by the\nShrine of Kings.");
        }

        /// <summary>
        /// Replaces the room at grid position (1, 0) before moving there, so SetRoom enters
        /// IntroRoomFinal instead of the room that stood there.
        /// </summary>
        private void StartEndSequence()
        {
            AscentGame.Instance.Rooms[1, 0] = AscentGame.Instance.IntroRoomFinal;
            InGameState.Instance.SetRoom(1, 0, true);
        }
    }
}
