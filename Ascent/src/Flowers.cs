/*
 * Defines scenery and creatures for the game world: a flower sprite that carries a few drifting
 * bugs, and a family of blob critters with different movement. Flowers keeps its Bug objects in a
 * private list, positions them once the flower joins the game, and passes every Update and Draw on
 * to them, so the bugs are never added to the game on their own. Blob, BlobBaby and BlobFlying
 * store a ground or hover height, switch gravity on only while airborne, and land once Y passes
 * that height. BlobFlyingDeadly instead circles a captured center point, and a static flag
 * alternates its direction between instances.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Ascent
{
    public class Flowers : PixDrawable
    {
        /// <summary>
        /// Bugs owned by this flower; they are updated and drawn only through the overrides below.
        /// </summary>
        List<Bug> bugs = new List<Bug>();

        public Flowers()
        {
            Image = PixGame.Instance.GetImage("Flowers");
            // Three calls give each flower three bugs, all positioned later in AddedToGame.
            AddBug();
            AddBug();
            AddBug();
        }

        void AddBug()
        {
            Bug bug = new Bug();

            bugs.Add(bug);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            foreach (Bug bug in bugs)
            {
                // Bugs are placed here rather than in the constructor because the flower's Scene,
                // MidX and Y are only meaningful once it is in the game.
                bug.SetScene(Scene);
                bug.CenterX = MidX;
                // The swarm center sits at the flower's horizontal middle, one game pixel below
                // its top edge.
                bug.CenterY = Y + PixGame.PixelScale;
                // Init must come after the center is set, because it scatters the bug relative to
                // CenterX and CenterY.
                bug.Init();
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            foreach (Bug bug in bugs)
            {
                bug.Update(secondsElapsed);
            }
        }

        public override void Draw()
        {
            base.Draw();

            foreach (Bug bug in bugs)
            {
                bug.Draw();
            }
        }
    }

    /// <summary>
    /// A tiny translucent square that jitters randomly around a center point and is pushed back
    /// toward it once it passes strayDistance on either axis.
    /// </summary>
    public class Bug : PixDrawable
    {
        /// <summary>
        /// Both values scale with PixelScale, so the stray limit is 8 game pixels and the push
        /// speed factor is 10 game pixels per second at any scale.
        /// </summary>
        static float strayDistance = PixGame.PixelScale * 8;
        static float velocity = PixGame.PixelScale * 10;

        public float CenterX { get; set; }
        public float CenterY { get; set; }

        public Bug()
        {
            Image = PixGame.Instance.SingleWhitePixelImage;
            // The source rectangle is three quarters of a game pixel per side, truncated by the
            // int cast: with PixelScale 4 that is 3 by 3.
            SrcRectangle = new Rectangle(0, 0, (int)(PixGame.PixelScale * 0.75f), (int)(PixGame.PixelScale * 0.75f));
            Depth = 0.2f;
            // Alpha 128 of 255 draws the bug at about half opacity.
            Color = new PixColor(255, 255, 255, 128);
        }

        public void Init()
        {
            // The starting offset comes from RandomVector with bounds 0 and strayDistance, so bugs
            // begin scattered rather than stacked on the center.
            Vector2 pos = PixGameBase.Random.RandomVector(0, strayDistance);
            X = CenterX + pos.X;
            Y = CenterY + pos.Y;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Each axis gets two opposing random pushes. Inside the band both run and roughly
            // cancel into jitter; beyond +strayDistance only the decreasing push runs, and beyond
            // -strayDistance only the increasing one, steering the bug back. Example: an X offset
            // of 9 game pixels against a limit of 8 skips this branch and only subtracts.
            if (X - CenterX < strayDistance) 
            {
                X += PixGameBase.Random.Next() * velocity * secondsElapsed;
            }
            if (X - CenterX > -strayDistance)
            {
                X -= PixGameBase.Random.Next() * velocity * secondsElapsed;
            }
            if (Y - CenterY < strayDistance)
            {
                Y += PixGameBase.Random.Next() * velocity * secondsElapsed;
            }
            if (Y - CenterY > -strayDistance)
            {
                Y -= PixGameBase.Random.Next() * velocity * secondsElapsed;
            }
        }
    }

    /// <summary>
    /// Common base for the creatures: sets a draw depth and provides a collision handler that
    /// subclasses override to react to hits.
    /// </summary>
    public class Critter : PixEntity, ICollisionReceiver
    {
        public Critter()
        {
            Depth = 0.55f;
        }
        
        /// <summary>
        /// Does nothing here; BlobFlying and BlobFlyingDeadly still call it before their own
        /// handling.
        /// </summary>
        public virtual void Collide(PixCollidableObject otherObject)
        {
            
        }
    }

    /// <summary>
    /// Ground critter that hops in place. On the ground it waits, then jumps when the player jumps
    /// nearby, on a random roll, or when a fast projectile hits it. In the air it falls under
    /// gravity until it passes its takeoff height.
    /// </summary>
    public class Blob : Critter
    {
        /// <summary>
        /// Y at takeoff; landing snaps back to it, so the blob lands where it jumped from.
        /// </summary>
        float groundY;
        float secondsSinceLastJump; 
        
        bool onGround = true;
        float minBetweenJumpSeconds = 0.5f;
        /// <summary>
        /// Subclasses set this to turn off the timed and player-triggered jumps, which leaves a
        /// projectile hit as the only trigger.
        /// </summary>
        protected bool jumpsOnlyWhenHit = false;
        protected string ribbitSound = "Ribbit";

        public Blob(string imageName, int spriteWidth, int spriteHeight)
        {
            PixImage img = PixGame.Instance.GetImage(imageName);
            // Frame sizes are given in game pixels and scaled to screen pixels here; the collision
            // mask built below comes from this animation, so the animation must exist first.
            Animation = new PixAnimation(img, spriteWidth * PixGame.PixelScale, spriteHeight * PixGame.PixelScale);

            Animation.AddSequence("Stand", new int[] { 0, 1}, 1, true); 
            Animation.AddSequence("Jump", new int[] { 2 }, 0, false);
            Animation.AddSequence("Land", new int[] { 3 }, 8, false);

            // No gravity while grounded: Jump turns it on and landing turns it off, so the blob
            // stays put without needing ground collision.
            Gravity = 0;

            GenerateCollisionMaskFromAnimation();
        }

        public override void Collide(PixCollidableObject otherObject)
        {
            if (onGround && otherObject is Projectile)
            {
                // A jump needs a projectile faster than 50 game pixels per second and a grounded
                // blob, so hits taken in the air are ignored.
                if ((otherObject as Projectile).Speed > PixGame.PixelScale * 50)
                {
                    Jump();
                }

            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (onGround)
            {
                if (!jumpsOnlyWhenHit)
                {
                    // This timer is reset on landing, so the blob waits more than
                    // minBetweenJumpSeconds (0.5 s) on the ground before it can jump again.
                    secondsSinceLastJump += secondsElapsed;
                    if (secondsSinceLastJump > minBetweenJumpSeconds)
                    {
                        // A jumping player within 30 game pixels triggers a jump as soon as the
                        // wait is over.
                        if (InGameState.Instance.Player.Jumping && InGameState.Instance.Player.GetDistance(this) < PixGame.PixelScale * 30)
                        {
                            Jump();
                        }
                        else if (PixGameBase.Random.Next() < 0.003f)
                        {
                            // Otherwise a small chance is rolled each frame, so the random jump
                            // rate depends on the frame rate.
                            Jump();
                        }
                    }
                }
            }
            else
            {
                // Jumps launch with negative DY, so upward is decreasing Y; a Y greater than
                // groundY means the arc has come back down.
                if (Y > groundY)
                {
                    onGround = true;
                    // Snapping Y removes the overshoot from the last frame's step.
                    Y = groundY;
                    DY = 0;
                    Gravity = 0;
                    Animation.PlaySequence("Stand");
                    Animation.PlaySequence("Land", 0, true);
                    secondsSinceLastJump = 0;
                }
            }
        }

        void Jump()
        {
            onGround = false;
            groundY = Y;
            // A launch of 130 against gravity 300 (both times PixelScale) peaks after about 0.43
            // s, about 28 game pixels up, and comes back down after about 0.87 s.
            DY = -130 * PixGame.PixelScale;
            Gravity = PixGame.PixelScale * 300;
            Animation.PlaySequence("Jump");
            PixGame.Instance.PlaySound(ribbitSound);
        }
    }

    public class BlobObstacle : Blob
    {
        public BlobObstacle() : base("Blob", 10, 9)
        {
            SetCollisionGroup("Obstacle");
        }
    }

    public class BlobDeadly : Blob
    {
        public BlobDeadly() : base("BlobDeadly", 10, 9)
        {
            ribbitSound = "RibbitDeadly";
            SetCollisionGroup("Enemy");
        }
    }

    public class BlobLarge : Blob
    {
        public BlobLarge() : base("BlobLarge", 12, 11)
        {
            // The large blob never hops on its own; only a fast projectile makes it jump.
            jumpsOnlyWhenHit = true;
            ribbitSound = "RibbitLarge";
            SetCollisionGroup("Enemy");
        }
    }

    /// <summary>
    /// Small blob that wanders: it alternates between turning around and hopping sideways, and
    /// heads back toward its start once it has drifted more than maxStrayDistance away.
    /// </summary>
    public class BlobBaby : Critter
    {
        float groundY;
        float secondsSinceLastJump;
        /// <summary>
        /// Zero marks the start position as not yet recorded; the first Update stores X here.
        /// </summary>
        float startX = 0;
        float maxStrayDistance = PixGame.PixelScale * 40;
        
        bool onGround = true;
        float minBetweenJumpSeconds = 0.5f;
        bool facingLeft = true;

        public BlobBaby()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("BlobBaby"), 5 * PixGame.PixelScale, 5 * PixGame.PixelScale);
            Animation.AddSequence("StandLeft", new int[] { 0 }, 0, false);
            Animation.AddSequence("StandRight", new int[] { 1 }, 0, false);
            Animation.AddSequence("JumpLeft", new int[] { 2 }, 0, false);
            Animation.AddSequence("JumpRight", new int[] { 3 }, 0, false);
            
            Gravity = 0;
            Depth = 0.53f;

            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            facingLeft = true;
            Animation.PlaySequence("StandLeft");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (startX == 0)
                startX = X;

            if (onGround)
            {
                secondsSinceLastJump += secondsElapsed;
                if (secondsSinceLastJump > minBetweenJumpSeconds)
                {
                    // After the wait, each frame picks an action. Half the time the blob turns and
                    // restarts the wait. Otherwise a 0.4 roll makes it jump, which gives 0.2 per
                    // frame. In the remaining 0.3 nothing happens, and it rolls again next frame.
                    if (PixGameBase.Random.Next() < 0.5f) 
                    {
                        var distanceFromStart = X - startX;
                        if (Math.Abs(distanceFromStart) > maxStrayDistance)
                        {
                            // Beyond the stray limit the blob faces back toward its start, so a
                            // positive distance means face left. Example: start 100 and X 270 with
                            // a limit of 160 (PixelScale 4) gives a distance of 170, so it faces
                            // left.
                            facingLeft = distanceFromStart > 0;
                        }
                        else
                        {
                            // Within range it just flips, so consecutive turns alternate
                            // direction.
                            facingLeft = !facingLeft;
                        }
                        Animation.PlaySequence(facingLeft ? "StandLeft" : "StandRight");
                        secondsSinceLastJump = 0;
                    }
                    else if (PixGameBase.Random.Next() < 0.4f)
                    {
                        Jump();
                    }
                }
            }
            else
            {
                if (Y > groundY)
                {
                    onGround = true;
                    Y = groundY;
                    DY = 0;
                    // DX is cleared on landing, so the blob only moves sideways during a hop.
                    DX = 0;
                    Gravity = 0;
                    Animation.PlaySequence(facingLeft ? "StandLeft" : "StandRight");
                    secondsSinceLastJump = 0;
                }
            }
        }

        void Jump()
        {
            onGround = false;
            groundY = Y;
            DY = -80 * PixGame.PixelScale;
            // Each hop drifts 10 game pixels per second in the facing direction, with a weaker
            // launch (80) than Blob's, which gives a lower arc.
            DX = (facingLeft ? -10 : 10) * PixGame.PixelScale;
            Gravity = PixGame.PixelScale * 300;
            Animation.PlaySequence(facingLeft ? "JumpLeft" : "JumpRight");
            PixGame.Instance.PlaySound("RibbitBaby");
        }
    }

    /// <summary>
    /// Hovering blob that flaps to hold its starting height. A fast projectile knocks it down under
    /// strong gravity; once its mask meets room geometry it is pushed clear and stays grounded.
    /// </summary>
    public class BlobFlying : Critter
    {
        /// <summary>
        /// Hover height captured at the first Update; Update clamps Y so the blob never rises above
        /// it.
        /// </summary>
        float baseY;

        bool falling = false;
        bool onGround = false;

        public BlobFlying()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("BlobFlying"), 12 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            // Flap is registered as this sequence's callback, so the hover lift is driven by the
            // animation.
            Animation.AddSequence("Flap", new int[] { 0,1}, 2, true, Flap);
            Animation.AddSequence("Fall", new int[] { 2 }, 0, false);
            Animation.AddSequence("Land", new int[] { 3 }, 0.5f, false);

            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromAnimation();
        }

        public override void Collide(PixCollidableObject otherObject)
        {
            base.Collide(otherObject);

            // Only a hovering blob can be knocked down; further hits while falling or grounded do
            // nothing.
            if (!falling && !onGround && otherObject is Projectile)
            {
                if ((otherObject as Projectile).Speed > PixGame.PixelScale * 50)
                {
                    Gravity = PixGame.PixelScale * 500;
                    Animation.PlaySequence("Fall");
                    PixGame.Instance.PlaySound("Ribbit");
                    falling = true;
                }
            }
        }

        void Flap()
        {
            // A landed blob stays down; its flap is only the animation.
            if (onGround)
                return;
            // Below the hover height (larger Y), frame 0 gives an upward kick of 15 game pixels
            // per second; at or above that height, vertical speed is zeroed.
            if (Y > baseY)
            {
                if (Animation.CurrentFrame == 0)
                {
                    DY = PixGame.PixelScale * -15;
                }
            }
            else
            {
                DY = 0;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (baseY == 0)
                baseY = Y;

            if (Y < baseY)
            {
                Y = baseY; 
            }

            // Room collision is checked only while falling.
            if (falling && AscentGame.Instance.CurrentRoom.CheckCollision(this, Mask))
            {
                // Steps up half a pixel at a time until the mask no longer overlaps the room,
                // which rests the blob on the surface. Example: 2 pixels of overlap takes four
                // steps.
                do
                {
                    Y -= 0.5f;
                }
                while (AscentGame.Instance.CurrentRoom.CheckCollision(this, Mask));
                
                Animation.PlaySequence("Flap");
                falling = false;
                Gravity = 0;
                DY = 0;
                onGround = true;
                PixGame.Instance.PlaySound("HeroThump");
                Animation.PlaySequence("Land", 0, true);
            }

            // Drag is applied every frame, whether or not the blob is grounded.
            DragY(secondsElapsed, 0.005f);
        }

        void DragY(float secondsElapsed, float dragFactor)
        {
            // Quadratic drag against the motion, since DY*DY*Sign(DY) keeps the sign of DY.
            // Example: DY 100 over 0.016 s with factor 0.005 loses 0.8 and becomes 99.2; DY -100
            // becomes -99.2.
            DY -= DY * DY * Math.Sign(DY) * secondsElapsed * dragFactor;
        }
    }

    /// <summary>
    /// Circles a fixed center and plays a quick flutter with a sound when a projectile hits it.
    /// </summary>
    public class BlobFlyingDeadly : Critter
    {
        /// <summary>
        /// Shared by all instances and flipped in each AddedToGame, so blobs added one after
        /// another circle in alternating directions.
        /// </summary>
        static bool reversed = false;

        Vector2 center;
        float angle;

        float radius = PixGame.PixelScale * 16;

        float rotateSpeed = 1;

        public BlobFlyingDeadly()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("BlobFlyingDeadly"), 12 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("Flap", new int[] { 0, 1 }, 2, true);
            Animation.AddSequence("Flutter", new int[] { 0, 1, 0, 1, 0, 1}, 10, false);

            SetCollisionGroup("Enemy");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // A random start angle spreads blobs around their circles.
            angle = PixGameBase.Random.Next() * MathHelper.TwoPi;

            // PixelScale cancels against radius, leaving 200*k/(2π*16) with k = 0.75 + 0.5*Next();
            // for k = 1 this is about 1.99 added to angle per second.
            rotateSpeed = 200 * PixGame.PixelScale * (0.75f + PixGameBase.Random.Next() * 0.5f) / (MathHelper.TwoPi * radius);
            if (reversed)
            {
                rotateSpeed = -rotateSpeed;
            }
            reversed = !reversed;
        }

        public override void Collide(PixCollidableObject otherObject)
        {
            base.Collide(otherObject);

            // Checking the sequence name keeps repeated hits from restarting the flutter or
            // replaying the sound while the flutter plays.
            if (otherObject is Projectile && Animation.CurrentSequence.Name != "Flutter")
            {
                PixGame.Instance.PlaySound("RibbitDeadly");
                Animation.PlaySequence("Flutter", 0, true);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Zero marks the center as unset; it is taken from the position at the first Update.
            if (center == Vector2.Zero)
            {
                center = new Vector2(X, Y);
            }

            angle += secondsElapsed * rotateSpeed;

            // Position is set directly from angle each frame rather than through velocity, so the
            // blob traces a circle of radius 16 game pixels.
            Vector2 pos = center + PixUtil.GetAngleUnitVector(angle) * radius;
            X = pos.X;
            Y = pos.Y;
        }

    }
}
