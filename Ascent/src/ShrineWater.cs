/*
 * The Shrine of Water, saved as "Water", which extends underwater breath. Each visit shows the
 * message, sets HasExtraBreath and refills the player's breath.
 */
using PixelEngine;

namespace Ascent
{
    public class ShrineWater : Shrine
    {
        protected override string SaveName
        {
            get { return "Water"; }
        }

        public ShrineWater()
        {
            Image = PixGame.Instance.GetImage("ShrineWater");
            CollisionEnabled = true;
        }

        public override void Activate()
        {
            InGameState.Instance.ShowPopup("You have been blessed by\nthe Shrine of Water.\n\nYour undwater breathing\nis now increased.");

            InGameState.Instance.Player.HasExtraBreath = true;
            // Refills at once so the larger supply is usable straight away.
            InGameState.Instance.Player.FillBreath();
        }

        public override void ReActivate()
        {
            Activate();
        }
    }
}
