/*
 * Drives the player character each frame: a death timer, scripted walks, shooting, hazard checks,
 * climbing, swimming with a breath limit, ground and air running, jumps, double jumps, floats and
 * stomps. Update runs these steps in a fixed order after the base update, and many branches end
 * the frame early, so later steps only see the states that earlier ones let through.
 * CheckPhysicalCollision pushes the player out of obstacles and refreshes the collideFrames and
 * onGroundFrames counters, which the movement code reads as contact and grounded state. Die starts
 * a countdown that Update finishes by resetting the room and returning the player to the
 * checkpoint through Initialize.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;


namespace Ascent
{
    public class Player : PixEntity
    {
        /// <summary>
        /// Forces and speeds are multiplied by PixGame.PixelScale so movement looks the same at any
        /// scale; climbSpeed is also used as the swimming speed and as the base for the climb and
        /// swim animation rate.
        /// </summary>
        private float runForce = 9 * PixGame.PixelScale;
        private float jumpForce = 130 * PixGame.PixelScale;
        private float playerGravity = PixGame.PixelScale * 400;
        private float climbSpeed = 25 * PixGame.PixelScale;
        /// <summary>
        /// Cap on downward DY, applied right after the base update each frame.
        /// </summary>
        private float terminalVelocity = 300 * PixGame.PixelScale;
        private float desiredX;
        /// <summary>
        /// Set to 3 by any obstacle contact and lowered by one per update before collision runs, so
        /// the ground control branch keeps working for two more updates after contact is lost.
        /// </summary>
        private int collideFrames = 0;
        /// <summary>
        /// Set to onGroundSlack on landing and lowered by one per update; OnGround is true while it
        /// is positive, so a jump is still accepted for four updates after walking off a ledge.
        /// </summary>
        private int onGroundFrames = 0;
        /// <summary>
        /// Contact state captured before this update's counters change, used to detect the first
        /// update of a landing.
        /// </summary>
        private bool wasColliding = false;
        private bool moving = false;
        private EFacingDirection facingDirection = EFacingDirection.Forward;
        private string endAnimation;
        private bool doWalk = false;
        /// <summary>
        /// True once the Stand animation has been started, so it is not restarted every update and
        /// a later horizontal move switches back to a run animation.
        /// </summary>
        private bool stationary = false;
        /// <summary>
        /// doubleJumped and floated are cleared on landing and by a fresh jump, so each ability can
        /// be used once per airborne stretch.
        /// </summary>
        private bool doubleJumped = false;
        private bool floated = false;
        private bool climbing = false;
        /// <summary>
        /// Limits the grip message to the first climbable contact made without CanClimb.
        /// </summary>
        private bool firstClimb = true;
        /// <summary>
        /// Number of updates counted as grounded after the last ground contact; onGroundFrames
        /// equals this value only on the update where the ground was touched.
        /// </summary>
        private int onGroundSlack = 5;




        private PixMask imageMask;
        public bool Jumping { get; private set; }
        public bool Enabled { get; set; }
        



        public bool CanDoubleJump { get; set; }

        public bool CanClimb { get; set; }

        private bool canShoot = false;
        /// <summary>
        /// Setting it also shows or hides the on-screen shoot button when touch input is in use.
        /// </summary>
        public bool CanShoot 
        {
            get
            {
                return canShoot;
            }

            set
            {
                canShoot = value;
                if (AscentGame.UseTouchInput)
                    InGameState.Instance.ShootButtonVisible = value;
            }
        }

        public bool HasExtraBreath { get; set; }

        public bool Swimming { get; set; }

        /// <summary>
        /// Seconds of air left while swimming; Update counts it down and reaching zero kills the
        /// player.
        /// </summary>
        public float BreathRemaining { get; private set; }
        public bool CanFloat { get; set; }
        public bool Floating { get; private set; }
        public bool CanStomp { get; set; }
        public bool Stomping { get; private set; }
        public bool OnGround { get { return onGroundFrames > 0; } }

        /// <summary>
        /// While positive, Update only counts it down and then restores the checkpoint; every other
        /// step is skipped.
        /// </summary>
        private float dieSeconds = 0;

        /// <summary>
        /// Set to 0.5 seconds after jumping out of water or off a climbable; until it runs out
        /// neither climbing nor swimming can start, so the jump is not caught straight away by the
        /// surface it left.
        /// </summary>
        private float climbPreventSeconds = 0;



        public Player()
        {
            // Frames are 13 by 13 pixels before scaling; the integer arrays index frames in the
            // Hero image.
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("Hero"), 13 * PixGame.PixelScale, 13 * PixGame.PixelScale);
            this.Animation.AddSequence("Stand", new int[] { 0 });
            this.Animation.AddSequence("RunRight", new int[] { 2, 3 }, 0.1f, true);
            this.Animation.AddSequence("RunLeft", new int[] { 5, 6 }, 0.1f, true);
            this.Animation.AddSequence("JumpRight", new int[] { 3 });
            this.Animation.AddSequence("JumpLeft", new int[] { 6 });
            this.Animation.AddSequence("Climb", new int[] { 7, 8 }, 0f, true);
            this.Animation.AddSequence("ThrowRight", new int[] { 9 }, 8);
            this.Animation.AddSequence("ThrowLeft", new int[] { 10 }, 8);
            this.Animation.AddSequence("SwimRight", new int[] { 11, 12 }, 0f, true);
            this.Animation.AddSequence("SwimLeft", new int[] { 14, 13 }, 0f, true);
            this.Animation.AddSequence("FloatRight", new int[] { 15 });
            this.Animation.AddSequence("FloatLeft", new int[] { 16 });            
            // imageMask follows the drawn frame and is refreshed each update for triggers,
            // hazards, enemies, climbables and water, while the mask generated from HeroMask is
            // what CheckPhysicalCollision tests against obstacles.
            this.imageMask = new PixMask(this.Image);
            this.SetCollisionGroup("Player");
            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("HeroMask"));
            this.Depth = 0.6f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Movement state is reset whenever the player joins a scene.
            this.Initialize();
        }

        /// <summary>
        /// Returns movement to a neutral standing state with normal gravity; also called when
        /// restoring a checkpoint after death.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.Animation.PlaySequence("Stand");
            this.facingDirection = EFacingDirection.Forward;

            this.DX = 0;
            this.DY = 0;
            this.Gravity = playerGravity;
            this.Swimming = false;
            this.climbing = false;
            this.Floating = false;
            this.Jumping = false;
            this.doWalk = false;
            this.Stomping = false;
        }

        /// <summary>
        /// Stops the player and makes Update skip all input handling; obstacle collision still runs
        /// while frozen.
        /// </summary>
        public void Freeze()
        {
            this.Enabled = false;
            this.DX = 0;
            this.DY = 0;
            moving = false;
            Jumping = false;
            facingDirection = EFacingDirection.Forward;
            this.Animation.PlaySequence("Stand");
        }

        public void Unfreeze()
        {
            this.Enabled = true;
            this.DX = 0;
            this.DY = 0;
            moving = false;
            Jumping = false;
            facingDirection = EFacingDirection.Forward;
            this.Animation.PlaySequence("Stand");
            // Presses recorded so far are discarded, so a press made while frozen does not cause a
            // jump or a shot on the next update.
            PixGame.InputManager.ClearPressed();
        }

        /// <summary>
        /// Scripted walk: gravity is turned off and DY zeroed so the move is purely horizontal;
        /// Update ends it once X reaches or passes desiredX, restores gravity and plays
        /// endAnimation, and it runs even while Enabled is false.
        /// </summary>
        public void WalkTo(float desiredX, float speed, string endAnimation)
        {
            this.desiredX = desiredX;
            this.endAnimation = endAnimation;
            this.doWalk = true;
            this.DY = 0;
            this.Gravity = 0;

            if (desiredX > this.X)
            {
                this.Animation.PlaySequence("RunRight");
                this.DX = speed;
            }
            else
            {
                this.Animation.PlaySequence("RunLeft");
                this.DX = -speed;
            }

            // Animation rate follows the walk speed, e.g. a speed of 10 * PixelScale gives 10 / 5
            // = 2.
            this.Animation.CurrentSequence.AnimationSpeed = speed / (PixGame.PixelScale * 5);
        }

        public void FillBreath()
        {
            // Breath is in seconds: 7, or 14 with HasExtraBreath.
            this.BreathRemaining = this.HasExtraBreath ? 14 : 7;
        }

        public override void Update(float secondsElapsed)
        {
            // During the death delay nothing else updates; when it expires the room is reset
            // before the checkpoint is restored.
            if (dieSeconds > 0)
            {
                this.dieSeconds -= secondsElapsed;
                if (dieSeconds <= 0)
                {
                    InGameState.Instance.ResetRoom();

                    this.RestoreCheckpoint();
                }
                return;
            }

            // Speed before the base update, used later to scale the landing thump volume.
            float speed = (float)Math.Sqrt(DX * DX + DY * DY);

            wasColliding = (collideFrames > 0);

            base.Update(secondsElapsed);

            if (DY > terminalVelocity) DY = terminalVelocity;

            // imageMask must match the current frame before any overlap check that uses it.
            this.UpdateMaskFromAnimation(imageMask);

            // A disabled player still collides with obstacles but ignores input.
            if (!this.Enabled && !doWalk)
            {
                CheckPhysicalCollision(secondsElapsed);
                return;
            }

            if (doWalk)
            {
                // Comparing in the direction of travel stops the walk even when one frame steps
                // past desiredX.
                if ((DX > 0 && X >= desiredX) || (DX < 0 && X <= desiredX))
                {
                    doWalk = false;
                    DX = 0;
                    this.Gravity = playerGravity;
                    this.Animation.PlaySequence(endAnimation);
                }
                return;     
            }

            if (CanShoot && PixGame.InputManager.WasPressed("Shoot") && !Swimming && !climbing)
            {
                PixGame.Instance.PlaySound("Shoot");
                Projectile bullet = new Projectile();
                bullet.X = this.X + (Width  /2);
                bullet.Y = this.Y + (4 * PixGame.PixelScale);
                // The projectile starts at the horizontal centre, 4 scaled pixels below the top,
                // with sideways speed of the player's DX plus or minus 100 * PixelScale and an
                // upward DY of the same size.
                if (facingDirection == EFacingDirection.Left)
                {
                    bullet.DX = this.DX - (100 * PixGame.PixelScale);
                    Animation.PlaySequence("ThrowLeft", 0, true);
                }
                else
                {
                    bullet.DX = DX + (100 * PixGame.PixelScale);
                    Animation.PlaySequence("ThrowRight", 0, true);
                }

                bullet.DY = -(100 * PixGame.PixelScale);

                AscentGame.Instance.CurrentRoom.AddTemporaryObject(bullet);
            }

            // Touching a deadly tile or any entity in the Enemy group calls Die, but the rest of
            // this update still runs.
            AscentGame.Instance.CurrentRoom.CheckTriggerCollision(this, imageMask);

            // check for dying
            if (AscentGame.Instance.CurrentRoom.CheckDeadlyCollision(this, imageMask))
            {
                this.Die();
            }
            else if (this.Scene.CheckCollision(this, imageMask, "Enemy") != null)
            {
                this.Die();
            }

            // Contact counters decay here, before CheckPhysicalCollision can refresh them later in
            // the same update.
            collideFrames--;
            if (collideFrames < 0) collideFrames = 0;

            onGroundFrames--;
            if (collideFrames < 0) collideFrames = 0;

            if (climbPreventSeconds > 0)
            {
                this.climbPreventSeconds -= secondsElapsed;
            }


            // this is sort of a scripted move to prevent the climb
            // from overwriting the swim animation
            if (climbPreventSeconds <= 0 && AscentGame.Instance.CurrentRoom.CheckClimbableCollision(this, imageMask))
            {
                // Entering a climbable always switches to climbing, even without CanClimb.
                if (!climbing)
                {
                    if (firstClimb && !this.CanClimb)
                    {
                        InGameState.Instance.SayText(this, "I can't seem to\nget a good grip!", 2f);
                        firstClimb = false;
                    }
                    this.Animation.PlaySequence("Climb");
                    climbing = true;
                }

                this.Depth = 0.3f;

                // Without CanClimb gravity stays on and upward input is cut to a tenth, so the
                // player slides down; downward input is unaffected.
                float brakeFactor = 1;
                if (CanClimb)
                {
                    this.Gravity = 0;
                }
                else
                {
                    brakeFactor = 0.1f;
                }

                // The axis is negated because negative DY is upward, as in the jump code.
                this.DY = -PixGame.InputManager.GetAxis("MoveUpDown") * climbSpeed;

                if (this.DY < 0)
                    this.DY *= brakeFactor;

                this.DX = climbSpeed * PixGame.InputManager.GetAxis("MoveLeftRight");

                if (this.DX > 0)
                {
                    facingDirection = EFacingDirection.Right;
                }
                else if (this.DX < 0)
                {
                    facingDirection = EFacingDirection.Left;
                }

                // The Climb sequence is timed here: climbSpeed / (PixelScale * 5) = 5 while any
                // input moves the player, and 0, a held frame, when still.
                if (Animation.CurrentSequence.Name == "Climb")
                {
                    if (DX != 0 || DY != 0)
                    {
                        Animation.CurrentSequence.AnimationSpeed = climbSpeed / (PixGame.PixelScale * 5);
                    }
                    else
                    {
                        Animation.CurrentSequence.AnimationSpeed = 0;
                    }
                }
            }
            else
            {
                // Leaving a climbable restores gravity, stops all motion and returns the player to
                // the normal depth.
                if (climbing)
                {
                    this.Gravity = playerGravity;
                    this.DX = this.DY = 0;
                    climbing = false;
                    this.facingDirection = EFacingDirection.Forward;
                    this.Depth = 0.6f;
                }
            }

            // Breath runs down only while Swimming; running out kills the player and ends this
            // update.
            if (this.Swimming)
            {
                this.BreathRemaining -= secondsElapsed;
                if (BreathRemaining <= 0)
                {
                    Die();
                    return;
                }
            }

            float waterCenterX = 0, waterCenterY = 0;

            int waterAmount = 0;
            // The thresholds below are multiplied by PixelScale squared, so waterAmount is
            // compared as an area.
            AscentGame.Instance.CurrentRoom.AccumulateWaterCollision(this, imageMask, ref waterCenterX, ref waterCenterY, ref waterAmount);


            // Above or below the layer, any water contact counts as 50, more than every threshold
            // below.
            if (waterAmount > 0 && (Y < 0 || this.BoundingBox.Bottom > AscentGame.LayerHeight))
            {
                waterAmount = 50 * PixGame.PixelScale * PixGame.PixelScale;
            }

            // this is sort of a scripted move to prevent the climb
            // from overwriting the swim animation
            if (climbPreventSeconds <= 0 && waterAmount > (15 * PixGame.PixelScale * PixGame.PixelScale))
            {
                if (!this.Swimming)
                {
                    // Entering water cancels a stomp and gives a full breath.
                    this.Swimming = true;
                    this.Stomping = false;
                    this.FillBreath();
                    if (facingDirection == EFacingDirection.Left)
                    {
                        Animation.PlaySequence("SwimLeft");
                    }
                    else
                    {
                        Animation.PlaySequence("SwimRight");
                    }

                    PixGame.Instance.PlaySound("Splash");
                }

                this.Gravity = 0;

                // Diving (positive DY) is always allowed, but rising needs more than 20 units of
                // water, so the player cannot swim up out through the surface; with no vertical
                // input DY drags toward zero.
                float waterDY = -PixGame.InputManager.GetAxis("MoveUpDown") * climbSpeed;
                if (waterDY > 0)
                    this.DY = waterDY;

                if (waterAmount > (20 * PixGame.PixelScale * PixGame.PixelScale))
                {
                    if (waterDY < 0)
                        this.DY = waterDY;
                }

                if (waterDY == 0)
                    DragY(secondsElapsed, 0.03f);

                // Horizontal swimming sets DX directly to the input speed instead of accelerating
                // it; without input DX drags down.
                float waterMotion = PixGame.InputManager.GetAxis("MoveLeftRight") * climbSpeed;
                if (waterMotion != 0)
                {
                    this.DX = waterMotion;

                    if (waterMotion > 0)
                    {
                        if (facingDirection != EFacingDirection.Right)
                        {
                            facingDirection = EFacingDirection.Right;
                            Animation.PlaySequence("SwimRight");
                        }
                    }
                    else if (waterMotion < 0)
                    {
                        if (facingDirection != EFacingDirection.Left)
                        {
                            facingDirection = EFacingDirection.Left;
                            Animation.PlaySequence("SwimLeft");
                        }
                    }
                }
                else
                {
                    DragX(secondsElapsed, 0.03f, false);
                }

                // The swim animation runs at the climb rate while moving and holds its frame when
                // still.
                if (DX != 0 || DY != 0)
                {
                    Animation.CurrentSequence.AnimationSpeed = climbSpeed / (PixGame.PixelScale * 5);
                }
                else
                {
                    Animation.CurrentSequence.AnimationSpeed = 0;
                }


                // Near the surface, with less than 38 units of water, breath is refilled every
                // update.
                if (waterAmount < (38 * PixGame.PixelScale * PixGame.PixelScale))
                {
                    FillBreath();
                }
            }
            else
            {
                if (Swimming)
                {
                    this.Gravity = playerGravity;

                    if (waterAmount < (5 * PixGame.PixelScale * PixGame.PixelScale))
                    {
            
                        Swimming = false;
                        this.Depth = 0.6f;
                    }
                }
            }

            if (Swimming)
            {
                // Jumping out needs less than 28 units of water; it ends swimming at once, blocks
                // re-entry for 0.5 seconds and returns before obstacle collision.
                if (PixGame.InputManager.WasPressed("Jump") && waterAmount < 28 * PixGame.PixelScale * PixGame.PixelScale)
                {
                    this.Jumping = true;
                    this.moving = true;
                    this.doubleJumped = false;
                    this.floated = false;
                    this.Swimming = false;
                    this.climbPreventSeconds = 0.5f;
                    this.Gravity = playerGravity;
                    this.DY = -jumpForce;
                    if (facingDirection == EFacingDirection.Right)
                    {
                        Animation.PlaySequence("JumpRight");
                    }
                    else if (facingDirection == EFacingDirection.Left)
                    {
                        Animation.PlaySequence("JumpLeft");
                    }

                    PixGame.Instance.PlaySound("Jump");

                    return;
                }
            }

            // Obstacle push-out runs after water and climb handling and before ground or air
            // control, so the contact counters read below include this update.
            CheckPhysicalCollision(secondsElapsed);

            moving = false;
            float motion = 0;
            Vector2 modifier = Vector2.Zero;

            if (climbing)
            {
                // Only a player with CanClimb can jump off; climbing always ends the update here,
                // so no run or jump code applies.
                if (CanClimb && PixGame.InputManager.WasPressed("Jump"))
                {
                    this.Jumping = true;
                    this.moving = true;
                    this.doubleJumped = false;
                    this.floated = false;
                    this.climbPreventSeconds = 0.5f;
                    this.climbing = false;
                    this.Gravity = playerGravity;
                    this.DY = -jumpForce;

                    if (facingDirection == EFacingDirection.Right)
                    {
                        Animation.PlaySequence("JumpRight");
                    }
                    else if (facingDirection == EFacingDirection.Left)
                    {
                        Animation.PlaySequence("JumpLeft");
                    }

                    PixGame.Instance.PlaySound("Jump");
                }

                return;
            }

            if (Swimming)
            {
                return;
            } 

            // Ground branch: any obstacle contact in this or the previous two updates counts,
            // walls and ceilings included, and it ends a float.
            if (collideFrames > 0)
            {
                if (Floating)
                {
                    Floating = false;
                    Gravity = playerGravity;
                }

                float force = runForce;
                // Input is scaled by secondsElapsed * 60 so acceleration per second does not
                // depend on frame rate; at 60 updates per second it equals the axis value.
                motion = PixGame.InputManager.GetAxis("MoveLeftRight") * secondsElapsed * 60f;

                if (motion != 0)
                {

                    moving = true;

                    if (modifier != Vector2.Zero)
                    {
                        DX += motion * modifier.X * force;
                        DY += motion * modifier.Y * force;
                    }
                    else
                    {
                        DX += motion * force;
                    }

                    if (DX > 0)
                    {
                        if (facingDirection != EFacingDirection.Right)
                        {
                            facingDirection = EFacingDirection.Right;
                            Animation.PlaySequence("RunRight");
                        }
                    }
                    else if (DX < 0)
                    {
                        if (facingDirection != EFacingDirection.Left)
                        {
                            facingDirection = EFacingDirection.Left;
                            Animation.PlaySequence("RunLeft");
                        }
                    }
                }

                // Drag removes dragFactor * 300 of DX per second: 0.02 gives about 10% per update
                // at 60 updates per second, while releasing input uses 0.05, about 25%, and snaps
                // DX to zero below 50.
                DragX(secondsElapsed, moving ? 0.02f : 0.05f, !moving);
            }
            else
            {
                // A stomp drives the player down at 300 * PixelScale and marks the double jump as
                // used; landing ends it and shakes the camera.
                if (CanStomp && !Stomping && PixGame.InputManager.WasPressed("Stomp"))
                {
                    this.DY = PixGame.PixelScale * 300;
                    this.Stomping = true;
                    this.doubleJumped = true;
                    PixGame.Instance.PlaySound("Whoosh");
                }

                if (Floating)
                {
                    // The float ends when Jump is released or the direction opposite the facing is
                    // held.
                    if (!PixGame.InputManager.IsDown("Jump") || (PixGame.InputManager.IsDown("Left") && facingDirection == EFacingDirection.Right) || (PixGame.InputManager.IsDown("Right") && facingDirection == EFacingDirection.Left))
                    {
                        Floating = false;
                        Gravity = playerGravity;
                    }
                }

                
                else
                {
                    motion = PixGame.InputManager.GetAxis("MoveLeftRight") * secondsElapsed * 60f;

                    if (motion != 0)
                    {
                        moving = true;

                        // Air control is a fifth of ground force with light drag: 0.005 removes
                        // about 2.5% of DX per update at 60 updates per second.
                        DX += motion * runForce * 0.2f;

                        if (DX > 0)
                        {

                            Animation.PlaySequence("JumpRight");
                            facingDirection = EFacingDirection.Right;
                        }
                        else if (DX < 0)
                        {

                            Animation.PlaySequence("JumpLeft");
                            facingDirection = EFacingDirection.Left;
                        }
                    }

                    DragX(secondsElapsed, 0.005f, false);
                }

                
            }

            float absDX = Math.Abs(DX);
            // A new contact after none, or starting to move from Stand, switches to the run
            // animation for the facing; a landing faster than 10 * PixelScale plays a thump at
            // volume speed / (300 * PixelScale), capped at 1, so 150 * PixelScale plays at 0.5.
            if ((!wasColliding && collideFrames > 0) || (stationary && absDX > 0.1f))
            {
                // Jumping is cleared only if the contact was with the ground.
                if (OnGround) Jumping = false;
                if (!wasColliding && collideFrames > 0 && speed > PixGame.PixelScale * 10)
                {
                    PixGame.Instance.PlaySound("HeroThump", Math.Min(speed / (PixGame.PixelScale * 300), 1f));
                }
                stationary = false;
                if (facingDirection == EFacingDirection.Right)
                {
                    Animation.PlaySequence("RunRight");
                }
                else if (facingDirection == EFacingDirection.Left)
                {
                    Animation.PlaySequence("RunLeft");
                }
            }
            else if (Jumping && onGroundFrames == onGroundSlack)
            {
                Jumping = false;

                if (facingDirection == EFacingDirection.Right)
                {
                    Animation.PlaySequence("RunRight");
                }
                else if (facingDirection == EFacingDirection.Left)
                {
                    Animation.PlaySequence("RunLeft");
                }
            }

            if (PixGame.InputManager.WasPressed("Jump"))
            {
                // A first jump needs OnGround, which includes the slack updates after leaving a
                // ledge; a second needs CanDoubleJump while still Jumping and no earlier double
                // jump.
                if (OnGround || (Jumping && this.CanDoubleJump && !this.doubleJumped))
                {
                    this.DY = -jumpForce;
                    if (facingDirection == EFacingDirection.Right)
                    {
                        Animation.PlaySequence("JumpRight");
                    }
                    else if (facingDirection == EFacingDirection.Left)
                    {
                        Animation.PlaySequence("JumpLeft");
                    }
                    // A fresh jump re-arms the double jump and float; a jump made while already
                    // Jumping uses up the double jump.
                    if (!Jumping)
                    {
                        doubleJumped = false;
                        floated = false;
                    }
                    else
                    {
                        doubleJumped = true;
                    }
                    Jumping = true;
                    moving = true;
                    PixGame.Instance.PlaySound("Jump");
                }
                else if (this.CanFloat && !OnGround && !floated && doubleJumped)
                {
                    Floating = true;
                    floated = true;
                    DY = 0;
                    Gravity = playerGravity * 0.1f;
                    if (facingDirection == EFacingDirection.Right)
                    {
                        Animation.PlaySequence("FloatRight");
                    }
                    else if (facingDirection == EFacingDirection.Left)
                    {
                        Animation.PlaySequence("FloatLeft");
                    }
                }

            }

            

            // Standing needs no input, no movement this update and |DX| under 0.1; DX is then
            // snapped to zero and Stand is started once.
            if (!moving && absDX < 0.1f && motion == 0)
            {
                absDX = 0;
                DX = 0;
                if (!stationary)
                {
                    Animation.PlaySequence("Stand");
                    stationary = true;
                }
            }

            if (Animation.CurrentSequence.Name == "RunRight" || Animation.CurrentSequence.Name == "RunLeft")
            {
                // The run animation rate follows horizontal speed, e.g. |DX| = 20 * PixelScale
                // gives 4.
                Animation.CurrentSequence.AnimationSpeed = absDX / (PixGame.PixelScale * 5);
            }
            
        }

        /// <summary>
        /// Resolves overlaps with Obstacle entities and room collision by repeated small nudges:
        /// each pass averages the centres of all overlaps, moves the player 0.5 units away along
        /// the axis with the larger size-relative offset, and repeats until nothing overlaps.
        /// </summary>
        private void CheckPhysicalCollision(float secondsElapsed)
        {
            int nLoop = 0;
            // perform physical collisions here
            while(true)
            {
                float centerX = 0;
                float centerY = 0;
                int numCollisions = 0;

                this.Scene.AccumulateIntersectionCenter(this, this.mask, "Obstacle", ref centerX, ref centerY, ref numCollisions, true);
               
                AscentGame.Instance.CurrentRoom.AccumulateCollisionCenter(this, mask, ref centerX, ref centerY, ref numCollisions);

                if (numCollisions == 0) 
                    break;
                
                collideFrames = 3;

                centerX /= numCollisions;
                centerY /= numCollisions;

               

                // Dividing by Width and Height compares the offsets relative to the sprite's size,
                // e.g. with a 26 by 26 sprite, dx = 10 and dy = 4 give 0.38 against 0.15, a
                // horizontal push.
                float dx = ((int)this.X + (this.Width / 2)) - centerX;
                float dy = ((int)this.Y + (this.Height / 2)) - centerY;

                if (Math.Abs(dx) / this.Width > Math.Abs(dy) / this.Height)
                {
                    DX = 0;
                    if (dx > 0)
                    {
                        this.X += 0.5f;
                    }
                    else
                    {
                        this.X -= 0.5f;
                    }
                }
                else
                {
                    // collided vertically
                    if (dy > 0)
                    {
                        this.DY = 0;
                    }
                    else
                    {
                        DragY(secondsElapsed, 0.005f);
                    }

                    if (dy > 0)
                    {
                        this.Y += 0.5f;
                    }
                    else
                    {
                        // hit the ground
                        this.Y -= 0.5f;
                        // Ground contact refreshes the grounded window and re-arms the double jump
                        // and float.
                        onGroundFrames = onGroundSlack;

                        if (Stomping)
                        {
                            Stomping = false;
                            AscentGame.Instance.ShakeCamera(PixGame.PixelScale, PixGame.PixelScale, 0.25f);
                        }

                        doubleJumped = false;
                        floated = false;
                        if (!climbing)
                        {
                            this.Depth = 0.6f;
                        }
                    }
                }

                nLoop++;
                // After more than 100 nudges, about 50 units of push, the player is treated as
                // stuck and dies.
                if (nLoop > 100)
                {
                    this.Die();

                    break;
                }
            }
        }

        /// <summary>
        /// Removes dragFactor * 300 * secondsElapsed of the current DX each call; forceStop snaps
        /// speeds under 50 to zero.
        /// </summary>
        private void DragX(float secondsElapsed, float dragFactor, bool forceStop)
        {
            DX -= DX * (dragFactor * 300) * secondsElapsed;
            if (forceStop && Math.Abs(DX) < 50)
            {
                DX = 0;
            }
        }

        /// <summary>
        /// Like DragX, but if one step would carry DY past zero on a long frame, DY is set to zero;
        /// with 0.03 and 1/60 second the step is 15% of DY.
        /// </summary>
        private void DragY(float secondsElapsed, float dragFactor)
        {
            float dy = DY * (dragFactor * 300) * secondsElapsed;
            if (Math.Abs(dy) > Math.Abs(DY))
            {
                DY = 0;
            }
            else
            {
                DY -= dy;
            }
        }

        public void Die()
        {
            PixGame.Instance.PlaySound("HeroDie");
            // Bursts the current frame's mask into pixel particles, then hides and disables the
            // player and starts the 1.5 second delay that Update counts down.
            InGameState.Instance.PixelParticleSystem.EmitFromMask("Pixel", (int)X, (int)Y, 0.1f, imageMask, PixGame.PixelScale, (int)Width, (int)Height);
            Enabled = false;
            Visible = false;
            Swimming = false;
            dieSeconds = 1.5f;
        }

        private void RestoreCheckpoint()
        {
            Enabled = true;
            this.Visible = true;
            // Visibility and control come back and movement is reset before the room moves the
            // player to its checkpoint.
            this.Initialize();


            AscentGame.Instance.CurrentRoom.PlacePlayerAtCheckPoint();
        }
    }
}
