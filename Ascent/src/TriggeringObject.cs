/*
 * Level objects that fire a named target. A static registry maps names to objects.
 * TriggeringObject.Trigger looks up its Target there, calls Trigger on it as an
 * ITriggerableObject, and plays TriggerSound if one is set. A lever fires on the Action input
 * while the player overlaps it, and can switch back after a countdown with speeding tick/tock
 * sounds. A wall plate fires once when hit by a projectile or the player, and shifts one
 * pixel-scale unit into the wall. Both restore their switched state from a "<target>-Triggered"
 * save key when added to the game.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using TileLib;

namespace Ascent
{
    public class NamedObject
    {
        /// <summary>
        /// Shared by all levels. Adding under an existing name replaces the earlier object, and
        /// looking up an unknown name throws KeyNotFoundException.
        /// </summary>
        static Dictionary<string, PixObject> namedObjects = new Dictionary<string, PixObject>();

        public static PixObject GetNamedObject(string name)
        {
            return namedObjects[name];
        }

        public static void AddNamedObject(string name, PixObject obj)
        {
            namedObjects[name] = obj;
        }
    }

    public class TriggeringObject : PixEntity, ILevelPropertyObject
    {
        string targetName;
        public string TargetName
        {
            get { return targetName; }
            set { targetName = value; }
        }

        string triggerSound;
        public string TriggerSound
        {
            get { return triggerSound; }
            set { triggerSound = value; }
        }

        public virtual void SetProperties(LevelObjectProperties properties)
        {
            TargetName = properties.GetProperty("Target");
        }

        public virtual void Trigger()
        {
            // With no target, nothing is triggered and no sound plays.
            if (!string.IsNullOrEmpty(TargetName))
            {
                (NamedObject.GetNamedObject(TargetName) as ITriggerableObject).Trigger();
                if (!string.IsNullOrEmpty(TriggerSound))
                {
                    PixGame.Instance.PlaySound(TriggerSound);
                }
            }
        }
    }

    public class Lever : TriggeringObject, ILevelPropertyObject
    {
        public Lever()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Lever"), 8 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("UnSwitched", new int[] { 0 }, 0.0f, false);
            Animation.AddSequence("Switched", new int[] { 1 }, 0.0f, false);
            GenerateCollisionMaskFromAnimation();
            CollisionEnabled = true;
            TriggerSound = "Lever";
        }

        public override void  AddedToGame()
        {
            base.AddedToGame();

            // Only the presence of the save key decides the starting state, and the countdown is
            // reset either way.
            if (PixSaveState.HasKey(TargetName + "-Triggered"))
            {
                switched = true;
                Animation.PlaySequence("Switched");
            }
            else
            {
                switched = false;
                Animation.PlaySequence("UnSwitched");
            }

            switchedSeconds = 0.0f;
        }

        bool switched = false;
        float switchedSeconds;
        float switchBackSeconds = 0.0f;
        bool tick = false;

        public override void SetProperties(LevelObjectProperties properties)
        {
            base.SetProperties(properties);

            properties.TryGetProperty("SwitchBackSeconds", ref switchBackSeconds);
        }

        public override void Trigger()
        {
            Animation.PlaySequence("Switched");

            base.Trigger();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // When the countdown reaches zero, the lever fires its target again and returns to
            // unswitched, so it can be pulled again.
            if (switchedSeconds > 0)
            {
                switchedSeconds -= secondsElapsed;
                if (switchedSeconds <= 0)
                {
                    Trigger();
                    switched = false;
                    Animation.PlaySequence("UnSwitched");
                }
                else
                {
                    // The tick rate doubles below 8 s and again below 4 s, and a sound plays each
                    // time the parity of ceil(t) changes. Sounds therefore come every 1 s, then
                    // every 0.5 s, then every 0.25 s; for example, 2.7 s left gives t = 10.8,
                    // which rounds up to 11.
                    float t = switchedSeconds;
                    if (switchedSeconds < 8.0f)
                        t *= 2;
                    if (switchedSeconds < 4.0f)
                        t *= 2;
                    int tI = (int)Math.Ceiling(t);

                    // The tick flag makes each sound play once per parity change rather than on
                    // every frame.
                    if (tI % 2 == 0)
                    {
                        if (!tick)
                        {
                            tick = true;
                            PixGame.Instance.PlaySound("Tick");
                        }
                    }
                    else
                    {
                        if (tick)
                        {
                            tick = false;
                            PixGame.Instance.PlaySound("Tock");
                        }
                    }
                }
            }

            // Only an unswitched lever responds, and the prompt is shown on each frame the player
            // overlaps it without pressing Action.
            if (!switched)
            {
                if (Scene.CheckCollision(this, "Player") != null)
                {
                    if (PixGame.InputManager.WasPressed("Action"))
                    {
                        Trigger();
                        switched = true;
                        // Without a positive SwitchBackSeconds, no countdown starts and the lever
                        // stays switched.
                        if (switchBackSeconds > 0)
                        {
                            switchedSeconds = switchBackSeconds;
                            PixGame.Instance.PlaySound("Tick");
                            // Starting with tick true matches the Tick just played, so the next
                            // sound is a Tock.
                            tick = true;
                        }
                    }
                    else
                    {
                        InGameState.Instance.ShowActionContext("Push Lever");
                    }
                }
            }
        }
    }

    public class WallPlate : TriggeringObject, ICollisionReceiver
    {
        /// <summary>
        /// The horizontal shift applied when the plate is switched; subclasses set it.
        /// </summary>
        protected float insetOffset;
        bool switched = false;

        public WallPlate(string imageName)
            : base()
        {
            Image = PixGame.Instance.GetImage(imageName);
            Depth = .6f;
            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromImage();
            TriggerSound = "Lever";
        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            if (PixSaveState.HasKey(TargetName + "-Triggered"))
            {
                switched = true;
                // Restoring from the save applies the same shift as a live trigger.
                X += insetOffset;
            }
            else
            {
                switched = false;
            }
        }

        public override void Trigger()
        {
            // The switched flag makes the plate fire and shift only once after it is added to the
            // game.
            if (!switched)
            {
                switched = true;
                // inset this image into the wall
                X += insetOffset;

                base.Trigger();
            }
        }

        public void Collide(PixCollidableObject otherObject)
        {
            if (!switched)
            {
                // Only projectiles and the player press the plate.
                if (otherObject is Projectile || otherObject is Player)
                {
                    Trigger();
                }
            }
        }
    }

    public class WallPlateLeft : WallPlate
    {
        public WallPlateLeft()
            : base("WallPlateLeft")
        {
            insetOffset = PixGame.PixelScale;
        }
    }

    public class WallPlateRight: WallPlate
    {
        public WallPlateRight()
            : base("WallPlateRight")
        {
            insetOffset = -PixGame.PixelScale;
        }
    }
}
