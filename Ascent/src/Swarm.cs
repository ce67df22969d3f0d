/*
 * A swarm is a level object that keeps a fixed number of pooled critters roaming a rectangle
 * centred on its position. Every update, Swarm<T> tops up its list to the pool size. Each new
 * critter comes from an ObjectPool, gets a back-reference and a random point within ±XRange and
 * ±YRange, and is added to the game. A critter leaves through the swarm's RemoveCritter, which
 * drops it from the list, returns it to the pool and removes it from the game, so a replacement
 * appears on the next update. Plankton wander at random, head back to the centre when they stray
 * out of range, dart away from a nearby player and fade in to half opacity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using TileLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ascent
{
    public class SwarmCritter : Critter
    {
        /// <summary>
        /// Assigned by the owning swarm before Spawn is called. Plankton read it every update and
        /// in Die.
        /// </summary>
        public Swarm Swarm { get; set; }
        /// <summary>
        /// Hook called each time the swarm places a critter. Pooled objects are reused, so per-life
        /// state is reset here rather than in the constructor.
        /// </summary>
        public virtual void Spawn() { }
    }

    public class Plankton : SwarmCritter
    {
        private Vector2 swimDirection = Vector2.Zero;
        private float swimSeconds = 0;
        private float swimSpeed = PixGame.PixelScale;
        private float swimFactor = 1;
        /// <summary>
        /// Reset in Spawn, so a reused plankton fades in again from transparent.
        /// </summary>
        private float alpha = 0;

        public Plankton()
        {
            Image = PixGame.Instance.GetImage("Plankton");
            SetCollisionGroup("Plankton");
            Depth = 0.6f;
        }

        public override void Spawn()
        {
            base.Spawn();
            alpha = 0;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            swimSeconds -= secondsElapsed;

            // Outside the box the plankton swims straight home for 1 second at normal speed. This
            // overrides fleeing and wandering.
            if (Math.Abs(MidX - Swarm.X) > Swarm.XRange ||
                Math.Abs(MidY - Swarm.Y) > Swarm.YRange)
            {
                Vector2 returnVec = new Vector2(Swarm.X, Swarm.Y) - new Vector2(MidX, MidY);
                returnVec.Normalize();
                swimDirection = returnVec;
                swimSeconds = 1;
                swimFactor = 1;
            }
            else
            {
                Vector2 playerRange = new Vector2(InGameState.Instance.Player.MidX, InGameState.Instance.Player.MidY) - new Vector2(MidX, MidY);
                // Within 10 scaled pixels of the player, it swims directly away at ten times speed
                // for 0.5 seconds.
                if (playerRange.Length() < PixGame.PixelScale * 10)
                {
                    playerRange.Normalize();
                    swimDirection = -playerRange;
                    swimFactor = 10;
                    swimSeconds = 0.5f;
                }
                else if (swimSeconds <= 0)
                {
                    swimDirection = PixGame.Random.RandomVector(1, 1);
                    // A new wander lasts 0.5 seconds plus a random part of up to 3 more.
                    swimSeconds = 0.5f + PixGame.Random.Next() * 3;
                    swimFactor = 1;
                }
            }

            // Velocity is replaced each update rather than accumulated, so direction changes take
            // effect instantly.
            DX = swimDirection.X * swimSpeed * swimFactor;
            DY = swimDirection.Y * swimSpeed * swimFactor;

            // Alpha rises by 0.25 per second and stops once it reaches 0.5, which takes about 2
            // seconds.
            if (alpha < 0.5f)
            {
                alpha += secondsElapsed * 0.25f;
                Color = new PixColor(1, 1, 1, alpha);
            }
        }

        public void Die()
        {
            Swarm.RemoveCritter(this);
        }
    }

    public class Swarm : Pix2DLocatableObject, ILevelPropertyObject
    {
        /// <summary>
        /// These are fields rather than auto-properties so SetProperties can pass them by ref.
        /// </summary>
        private float xRange, yRange;

        public float XRange
        {
            get { return xRange; }
            set { xRange = value; }
        }

        public float YRange
        {
            get { return yRange; }
            set { yRange = value; }
        }

        public Swarm()
        {
            // Default half-extents of 28 scaled pixels in each direction.
            XRange = YRange = PixGame.PixelScale * 28;
        }

        public virtual void RemoveCritter(SwarmCritter critter) { }

        public virtual void SetProperties(LevelObjectProperties properties)
        {
            // Scaled by PixelScale only when the level supplies a value, so the already scaled
            // default is not scaled twice.
            if (properties.TryGetProperty("XRange", ref xRange))
            {
                xRange *= PixGame.PixelScale;
            }

            if (properties.TryGetProperty("YRange", ref yRange))
            {
                yRange *= PixGame.PixelScale;
            }
        }
    }

    public class Swarm<T> : Swarm where T : SwarmCritter, new()
    {
        /// <summary>
        /// Both the pool capacity and the number of live critters Update maintains.
        /// </summary>
        private int poolSize;
        private ObjectPool<T> critterPool;
        private List<SwarmCritter> critters = new List<SwarmCritter>();

        public Swarm(int poolSize)
        {
            this.poolSize = poolSize;
            critterPool = new ObjectPool<T>(poolSize);
        }

        private SwarmCritter Spawn()
        {
            // Returns null when already full. Update calls it only while below the count, so it
            // never passes null on.
            if (critters.Count == poolSize) return null;

            SwarmCritter critter = critterPool.ObtainObject();
            critter.Swarm = this;
            // With a random fraction r, X - XRange + r × 2 × XRange spans X - XRange to X +
            // XRange.
            critter.X = X - XRange + PixGame.Random.Next() * XRange * 2;
            critter.Y = Y - YRange + PixGame.Random.Next() * YRange * 2;
            critter.Spawn();

            critters.Add(critter);
            return critter;
        }

        /// <summary>
        /// Removing the critter from the list first lets the next Update see the gap and spawn a
        /// replacement.
        /// </summary>
        public override void RemoveCritter(SwarmCritter critter)
        {
            critters.Remove(critter);
            critterPool.ReleaseObject(critter as T);
            PixGame.Instance.RemoveObject(critter);
        }

        /// <summary>
        /// Critters stay in the list while the swarm is out of the game, so re-adding the swarm
        /// brings back the same critters.
        /// </summary>
        public override void AddedToGame()
        {
            base.AddedToGame();
            foreach (var critter in critters)
            {
                PixGame.Instance.AddObject(critter);
            }
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            foreach (var critter in critters)
            {
                PixGame.Instance.RemoveObject(critter);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            while (critters.Count < poolSize)
            {
                PixGame.Instance.AddObject(Spawn());
            }
        }
    }

    /// <summary>
    /// A swarm of ten plankton.
    /// </summary>
    public class PlanktonSwarm : Swarm<Plankton>
    {
        public PlanktonSwarm()
            : base(10)
        {
        }
    }
}
