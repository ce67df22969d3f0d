/*
 * A stationary obstacle that kills plankton passing through it. For 3 seconds after being added to
 * the game it only counts down. After that, each update scans the "Plankton" collision group and
 * kills any plankton whose centre is inside the barnacle's bounding box and within two scaled
 * pixels of its vertical midline. Each kill restarts a 1-second cooldown. The left- and
 * right-facing subclasses only fix which image the base constructor loads.
 */
using System;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Ascent
{
    public class Barnacle : Critter
    {
        private bool faceLeft;
        private float resetSeconds;

        public Barnacle(bool faceLeft)
        {
            this.faceLeft = faceLeft;
            Animation = new PixAnimation(PixGame.Instance.GetImage(faceLeft ? "BarnacleLeft" : "BarnacleRight"), 26 * PixGame.PixelScale, 9 * PixGame.PixelScale);

            Animation.AddSequence("Passive", new int[] { 0 });
            Animation.AddSequence("Attack", new int[] { 1 }, 4);

            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromAnimation();

            Depth = 0.6f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            resetSeconds = 3;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Any cooldown, either the initial 3 seconds or the 1 second after a kill, suspends
            // detection entirely. The timer may end slightly negative, which is harmless.
            if (resetSeconds > 0)
            {
                resetSeconds -= secondsElapsed;
                return;
            }

            // One flag per update, so the attack animation and sound play once however many
            // plankton are caught in the same scan.
            bool attacked = false;

            foreach (PixCollidableObject plankton in PixGame.Instance.GetCollisionGroup("Plankton"))
            {
                // Both tests use the plankton's centre point. The vertical band is narrower than
                // the box, so only plankton near the barnacle's midline are caught.
                if (Math.Abs(plankton.MidY - MidY) < PixGame.PixelScale * 2 && 
                    BoundingBox.Contains( (int) plankton.MidX, (int) plankton.MidY))
                {
                    if (!attacked)
                    {
                        Animation.PlaySequence("Attack");
                        PixGame.Instance.PlaySound("Barnacle");
                        attacked = true;
                    }

                    (plankton as Plankton).Die();
                    // The cooldown is set on every kill, so the next detection is at least 1
                    // second away.
                    resetSeconds = 1;
                }
            }
        }
    }

    /// <summary>
    /// Passes true, so the parameterless constructor always loads the "BarnacleLeft" image.
    /// </summary>
    public class BarnacleLeft : Barnacle
    {
        public BarnacleLeft()
            : base(true)
        {

        }
    }

    public class BarnacleRight : Barnacle
    {
        public BarnacleRight()
            : base(false)
        {

        }
    }
}
