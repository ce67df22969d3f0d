/*
 * The Shrine of Air, saved as "Air", which grants floating. Each visit, first or later, shows the
 * message and sets CanFloat again.
 */
using PixelEngine;

namespace Ascent
{
    public class ShrineAir : Shrine
    {
        protected override string SaveName
        {
            get { return "Air"; }
        }

        public ShrineAir()
            : base()
        {
            Image = PixGame.Instance.GetImage("ShrineAir");
            CollisionEnabled = true;
        }

        public override void Activate()
        {
            InGameState.Instance.ShowPopup("You have been blessed by\nthe Shrine of Air.\n\nPress and hold jump after\ndouble-jumping to float.");

            InGameState.Instance.Player.CanFloat = true;
        }

        /// <summary>
        /// Repeats Activate so kneeling again also grants floating again.
        /// </summary>
        public override void ReActivate()
        {
            Activate();
        }
    }
}
