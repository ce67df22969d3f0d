/*
 * A calf obstacle that reacts to the player when both stand at about the same height. Its ground
 * line is its Y on the first update. Gravity is switched on only for its jumps and off again on
 * landing, and each landing adds a 0.1-second pause. When the player is on the ground, within 16
 * scaled pixels of the calf's bottom edge and within 64 horizontally, the calf turns to face them.
 * Save keys then choose the reaction: offer the feeding prompt, accept feeding, purr with hearts
 * when close after feeding, or leap toward the player. The hearts use the calf's own particle
 * system, which is updated and drawn with it and cleared when it is removed.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ascent
{
    public class Calf : Critter
    {
        private bool firstTime = true;
        private float baseY;
        private float pauseSeconds;
        /// <summary>
        /// Holds Math.Sign of the offset to the player: -1, 0 or 1. When it is 0 the right-facing
        /// sequence plays and a leap has no horizontal speed.
        /// </summary>
        private int direction;
        private PixParticleSystem heartParticleSystem;
        private int heartWidth, heartHeight;

        public Calf()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Calf"), 15 * PixGame.PixelScale, 11 * PixGame.PixelScale);

            Animation.AddSequence("RunLeft", new int[] { 0 });
            Animation.AddSequence("RunRight", new int[] { 1 });

            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromAnimation();

            PixImage heartImage = PixGame.Instance.GetImage("Heart");
            heartWidth = heartImage.Width;
            heartHeight = heartImage.Height;
            heartParticleSystem = new PixParticleSystem(heartImage, heartWidth, heartHeight, 5);
            heartParticleSystem.AddParticleType("Heart", new DriftParticle{  DriftDY = PixGame.PixelScale * -10, DriftDelta = PixGame.PixelScale * 15, Duration = 2, DurationRand = 0.4f, Fade = true});
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            heartParticleSystem.Clear();
        }

        public override void Update(float secondsElapsed)
        {
            // X is saved before base.Update, so a collision with the player or the room can undo
            // this frame's horizontal move.
            float x = X;
            base.Update(secondsElapsed);

            if (firstTime)
            {
                baseY = Y;
                firstTime = false;
            }

            // Counts down without a floor. Only a landing sets it back, to 0.1.
            pauseSeconds -= secondsElapsed;

            // Exact equality holds only while the calf stands on its line, because every landing
            // and every jump start sets Y to baseY exactly.
            if (Y == baseY && InGameState.Instance.Player.OnGround && pauseSeconds <= 0)
            {
                float yDiff = InGameState.Instance.Player.BoundingBox.Bottom - BoundingBox.Bottom;
                if (Math.Abs(yDiff) < PixGame.PixelScale * 16)
                {
                    float xDiff = InGameState.Instance.Player.MidX - MidX;
                    direction = Math.Sign(xDiff);

                    float range = Math.Abs(xDiff);

                    if (range < PixGame.PixelScale * 64)
                    {
                        if (direction == -1)
                        {
                            Animation.PlaySequence("RunLeft");
                        }
                        else
                        {
                            Animation.PlaySequence("RunRight");
                        }

                        // Inside 20 scaled pixels, with "PickedReeds" present, the calf either
                        // offers feeding or, once fed, may purr.
                        if (range < PixGame.PixelScale * 20 && PixSaveState.HasKey("PickedReeds"))
                        {
                            if (PixSaveState.HasKey("FedBetsy"))
                            {
                                // A random check against 0.05 on each qualifying update. On
                                // success the calf makes a small hop without horizontal speed.
                                if (PixGame.Random.Next() < 0.05f)
                                {
                                    DY = -20 * PixGame.PixelScale;
                                    Gravity = PixGame.PixelScale * 200;
                                    Y = baseY;

                                    if (direction == 1)
                                    {
                                        // The heart spawns near the front edge of the calf's
                                        // facing side. It is emitted at a depth just above the
                                        // calf's own.
                                        heartParticleSystem.Emit("Heart", X + Width - heartWidth * 1.5f, Y, Depth + 0.01f);
                                    }
                                    else
                                    {
                                        heartParticleSystem.Emit("Heart", X + heartWidth * 0.5f, Y, Depth + 0.01f);
                                    }

                                    PixGame.Instance.PlaySound("CalfPurr");
                                }
                            }
                            else
                            {
                                if (PixGame.InputManager.WasClicked("Action"))
                                {
                                    // Sets the "FedBetsy" key, so later updates take the fed
                                    // branches instead of showing the prompt again. It also
                                    // replaces the room stored at [1, 0] with a freshly loaded
                                    // "Intro" room.
                                    PixSaveState.SetInt("FedBetsy", 1);
                                    PixGame.Instance.PlaySound("Chomp");
                                    AscentGame.Instance.Rooms[1, 0] = Room.LoadRoom("Intro");
                                }
                                else
                                {
                                    InGameState.Instance.ShowActionContext("Feed reeds to Betsy");
                                }
                            }
                        }
                        else if (PixSaveState.HasKey("FedBetsy"))
                        {
                            // Reached when the calf is fed but the player is 20 or more pixels
                            // away, or has no "PickedReeds" key. The calf then leaps toward the
                            // player, and each landing's 0.1-second pause spaces out the leaps.
                            DX = 80 * PixGame.PixelScale * direction;
                            DY = -60 * PixGame.PixelScale;
                            Gravity = PixGame.PixelScale * 200;
                            Y = baseY;

                            PixGame.Instance.PlaySound("Calf");
                        }
                    }
                }
            }
            
            // Landing: the calf snaps back to its line, gravity turns off, and a short pause keeps
            // it from reacting again at once.
            if (Y > baseY)
            {
                DY = 0;
                Y = baseY;
                Gravity = 0;
                PixGame.Instance.PlaySound("HeroThump");
                pauseSeconds = 0.1f;
            }
            else
            {
                if (Y == baseY)
                {
                    // Horizontal friction applies only while standing on the line, so a leap keeps
                    // its speed through the air.
                    DragX(secondsElapsed, 0.02f, true);
                }

                // Either collision undoes the horizontal step and stops sideways motion, but
                // vertical motion continues.
                if (PixelCollision.CheckCollision(this, InGameState.Instance.Player) || AscentGame.Instance.CurrentRoom.CheckCollision(this, Mask))
                {
                    X = x;
                    DX = 0;
                }
            }

            heartParticleSystem.Update(secondsElapsed);
        }

        private void DragX(float secondsElapsed, float dragFactor, bool forceStop)
        {
            // Quadratic drag: speed drops by DX times |DX| × dt × factor. For DX = 400, dt = 0.016
            // and factor 0.02, the product is 0.128, so DX becomes 348.8. Once |DX| falls below
            // 50, forceStop snaps it to zero.
            DX -= DX * (DX * Math.Sign(DX) * secondsElapsed * dragFactor);

            if (forceStop && Math.Abs(DX) < 50)
            {
                DX = 0;
            }
        }

        public override void Draw()
        {
            // The hearts are drawn before the calf.
            heartParticleSystem.Draw();
            
            base.Draw();
        }
    }
}
