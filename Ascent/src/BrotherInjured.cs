/*
 * Base for injured brothers. It plays the Injured frame and, the first time the player stands on
 * the ground near him, freezes the player and starts the subclass's cut scene, then advances that
 * scene every frame.
 */
using System;
using PixelEngine;

namespace Ascent
{
    public class BrotherInjured : WalkingNPC
    {
        /// <summary>
        /// Subclasses set this from the save state in AddedToGame; true means the proximity trigger
        /// is skipped.
        /// </summary>
        protected bool triggered = false;
        
        public BrotherInjured(string image)
            : base(image, 13, 16)
        {
            Animation.PlaySequence("Injured");
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Near means a vertical gap under his height and a horizontal gap under 25 scaled
            // pixels; cutScene must be non-null here.
            if (!triggered
                && InGameState.Instance.Player.OnGround
                && Math.Abs(Y - InGameState.Instance.Player.Y) < Height
                && Math.Abs(X - InGameState.Instance.Player.X) < 25 * PixGame.PixelScale)
            {
                triggered = true;
                InGameState.Instance.Player.Enabled = false;
                InGameState.Instance.Player.DX = 0;
                InGameState.Instance.Player.DY = 0;
                InGameState.Instance.Player.Animation.PlaySequence("Stand");
                cutScene.Start();
            }

            // run cut scene if we are still waiting for it
            if (triggered && cutScene != null)
            {
                cutScene.Update(secondsElapsed);
            }
        }


        public override void Hit()
        {
            base.Hit();

            // get a dramatic shuddering
            Animation.PlaySequence("InjuredHit", 0, true);
        }
    }
}
