/*
 * Talkable character base. While its InteractMessage is non-empty and it overlaps the player, it
 * shows the Talk prompt and toggles a speech bubble on Action, freezing the player and passing
 * Unfreeze to SayText as its callback. Projectiles faster than 50 scaled pixels call Hit, which
 * shouts Hey or Ow unless speech is already showing.
 */
using System;
using System.Linq;
using PixelEngine;

namespace Ascent
{
    public class NPC : PixEntity, ICollisionReceiver
    {
        public virtual string InteractMessage { get; protected set; }
        

        public void Collide(PixCollidableObject otherObject)
        {
            // did we get hit by a projectile ?
            if (otherObject is Projectile)
            {
                Projectile proj = otherObject as Projectile;

                // is it moving fast enough to really hurt?
                if (proj.Speed > PixGame.PixelScale * 50)
                {
                    Hit();
                }
            }
        }


        /// <summary>
        /// Skipped while any speech is visible, so a hit never replaces an ongoing conversation.
        /// </summary>
        public virtual void Hit()
        {
            if (!InGameState.Instance.SpeechVisible)
            {
                if (PixGame.Random.Next() < .5f)
                {
                    InGameState.Instance.SayText(this, "Hey!", .5f);
                }
                else
                {
                    InGameState.Instance.SayText(this, "Ow!", .5f);
                }
            }
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!string.IsNullOrEmpty(InteractMessage))
            {
                if (PixelCollision.CheckCollision(this, InGameState.Instance.Player))
                {
                    // maybe close speech on press again
                    if (InGameState.Instance.SpeechVisible && PixGame.InputManager.WasPressed("Interrupt"))
                    {
                        InGameState.Instance.CloseText();
                        PixGame.InputManager.ClearPressed();
                    }

                    // start conversation if player pressed button
                    if (PixGame.InputManager.WasPressed("Action"))
                    {
                        Interact();
                    }

                    InGameState.Instance.ShowActionContext("Talk");
                }
            }
        }


        /// <summary>
        /// Toggles, so a second Action closes the text. Duration is message length over 20 with a
        /// floor of 1.5: 20 characters give 1.5, and 60 give 3.
        /// </summary>
        public virtual void Interact()
        {
            if (InGameState.Instance.SpeechVisible)
            {
                InGameState.Instance.CloseText();
            }
            else
            {
                PixGame.Instance.PlaySound("FatherTalk");
                // let's say the players stops when you talk to someone
                InGameState.Instance.Player.Freeze();
                InGameState.Instance.SayText(this, InteractMessage, Math.Max(InteractMessage.Length / 20f, 1.5f),
                    InGameState.Instance.Player.Unfreeze);
            }
        }
    }
}
