/*
 * Plays a timed logo intro and then switches to the game state named by followState. The
 * constructor builds a full-screen dock holding a black overlay and a stretched Interrupt button.
 * It turns the logo image into a mask and scripts a sequence whose steps fade the overlay out,
 * show the logo as still particles, make them jitter with a looping static sound, then scatter
 * them with a glass-break sound. Start registers the particle system and starts the sequence,
 * Update advances the sequence and the overlay fade and watches for input that skips ahead, and
 * Stop undoes what Start set up.
 */
using System;
using System.Linq;

namespace PixelEngine
{
    public class BrarafenLogoState : UIGameState
    {
        private Dock dock; // Element
        private UIElement fadeOverlay;
        /// <summary>
        /// Each Fade call overwrites this, and the first sequence step calls Fade, so 0.6 holds
        /// only until then.
        /// </summary>
        private float fadeSpeed; // 0.6
        /// <summary>
        /// Update moves currentOverlayAlpha toward this target at fadeSpeed per second and paints
        /// the result as the overlay's black alpha.
        /// </summary>
        private float desiredOverlayAlpha;
        private float currentOverlayAlpha;
        private string followState;
        private ScriptedSequence sequence;
        private LogoParticleSystem logoParticleSystem;
        private StaticParticle staticParticle;
        /// <summary>
        /// Set only when the second sequence step starts, so it is still null if the intro is
        /// skipped before then.
        /// </summary>
        private PixSoundInstance staticSound;

        public BrarafenLogoState(string followState, int scale)
        {
            this.followState = followState;
            this.fadeSpeed = 0.6f;

            this.DrawScene = true;

            Dock dock = new Dock();
            dock.HorizontalAlignment = EHorizontalAlignment.Stretch;
            dock.VerticalAlignment = EVerticalAlignment.Stretch;
            this.Element = dock;
            this.dock = dock;

            UIElement fadeOverlay = new UIElement();
            fadeOverlay.Width = PixGame.Instance.ScreenWidth;
            fadeOverlay.Height = PixGame.Instance.ScreenHeight;
            fadeOverlay.HorizontalAlignment = EHorizontalAlignment.Center;
            fadeOverlay.VerticalAlignment = EVerticalAlignment.Center;
            this.fadeOverlay = fadeOverlay;
            dock.Children.Add(fadeOverlay);

            TouchButton interrupt = new TouchButton("Interrupt");
            interrupt.HorizontalAlignment = EHorizontalAlignment.Stretch;
            interrupt.VerticalAlignment = EVerticalAlignment.Stretch;

            dock.Children.Add(interrupt);

            // Load image
            PixImage logoImage = PixGame.Instance.GetImage("BrarafenSoftware");
						
            PixMask logoMask = new PixMask(logoImage);
            // Centres the scaled logo; for a 320-wide screen, a 40-wide logo and scale 4, xOffset
            // is (320 - 160) / 2 = 80.
            int xOffset = (PixGame.Instance.ScreenWidth - (logoImage.Width * scale)) / 2;
            int yOffset = (PixGame.Instance.ScreenHeight - (logoImage.Height * scale)) / 2;
            int size = scale;

            // Particles
            logoParticleSystem = new LogoParticleSystem(size);
            logoParticleSystem.DrawShadows = false;
            staticParticle = new StaticParticle();
            staticParticle.Displacement = 0;
            logoParticleSystem.AddParticleType("Static", staticParticle);
            SimplePhysicsParticle fadeOutParticle = new SimplePhysicsParticle();
            fadeOutParticle.Duration = 4;
            fadeOutParticle.DurationRand = 1;
            fadeOutParticle.DX = 0;
            // Speeds and gravity are multiplied by size so the motion keeps pace with the scaled
            // pixels.
            fadeOutParticle.DY = -30 * size;
            fadeOutParticle.VelocityRand = 30 * size;
            fadeOutParticle.Gravity = 40 * size;
            // Screen row just below the bottom of the scaled logo.
            fadeOutParticle.BaseY = yOffset + (logoImage.Height * size);
            fadeOutParticle.Fade = true;
            logoParticleSystem.AddParticleType("LogoFade", fadeOutParticle);

            // The step lambdas capture logoMask, xOffset, yOffset and size, so they still use the
            // constructor's values when the steps run later. The step lengths total 9 seconds
            // before the final zero-length step switches state.
            ScriptedSequence sequence = new ScriptedSequence();
            sequence.Steps = new SequenceStep[]
                {
                    new SequenceStep()
                    {
                        // Starts with the overlay fully black and clears it at 1.2 alpha per
                        // second, about 0.83 seconds, while the logo appears as particles with
                        // zero displacement.
                        StepLengthSeconds = 2,
                        StartAction = () => { Fade(1, 0, 1.2f);
                            logoParticleSystem.EmitParticles("Static", logoMask, xOffset, yOffset); }
                    },

                    new SequenceStep()
                    {
                        StepLengthSeconds = 2,
                        StartAction = () => { staticParticle.Displacement = size * 2; staticSound = PixGame.Instance.StartSound("Static", true); }
                    },

                    new SequenceStep()
                    {
                        StepLengthSeconds = 5,
                        StartAction = () => {
                            // Stops the looping static from the previous step; the LogoFade
                            // emission clears the system first, so the static particles are
                            // replaced rather than joined.
                            staticSound.Stop();
                            PixGame.Instance.PlaySound("GlassBreak");
                            logoParticleSystem.EmitParticles("LogoFade", logoMask, xOffset, yOffset, true, .6f); }
                     },

                    new SequenceStep()
                    {
                        StepLengthSeconds = 0,
                        StartAction = () => PixGame.Instance.SetGameState(followState)
                    }
                };
            this.sequence = sequence;
        }

        public override void Start()
        {
            base.Start();
            // Stop resets this flag and removes the particle system, so Start and Stop must run as
            // a pair.
            PixGameBase.SuppressDepthSort = true;
            PixGame.Instance.AddObject(this.logoParticleSystem);
            sequence.Start();
        }

        public void Fade(float fromAlpha, float toAlpha, float speed)
        {
            // Jumps to fromAlpha first; the two-argument overload keeps the current alpha and only
            // changes the target and speed.
            currentOverlayAlpha = fromAlpha;
            desiredOverlayAlpha = toAlpha;
            fadeSpeed = speed;
        }

        public void Fade(float toAlpha, float speed)
        {
            desiredOverlayAlpha = toAlpha;
            fadeSpeed = speed;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            sequence.Update(secondsElapsed);

            // Snaps to the target once within 0.01, otherwise steps toward it and clamps so it
            // never overshoots; from 1 toward 0 at speed 1.2 with 0.1 seconds elapsed, alpha
            // becomes 0.88.
            if (Math.Abs(currentOverlayAlpha - desiredOverlayAlpha) < .01f)
            {
                currentOverlayAlpha = desiredOverlayAlpha;
            }
            else
            {
                if (currentOverlayAlpha < desiredOverlayAlpha)
                {
                    currentOverlayAlpha = Math.Min(currentOverlayAlpha + fadeSpeed * secondsElapsed, desiredOverlayAlpha);
                }
                else
                {
                    currentOverlayAlpha = Math.Max(currentOverlayAlpha - fadeSpeed * secondsElapsed, desiredOverlayAlpha);
                }
            }

            fadeOverlay.BackgroundColor = new PixColor(0, 0, 0, currentOverlayAlpha);

            // Releasing the Interrupt button or any initial input skips the rest of the sequence.
            // staticSound is null until the second step runs, hence the check, and pressed input
            // is cleared before the state switch.
            if (PixGameBase.InputManager.WasReleased("Interrupt") ||
                PixGameBase.InputManager.GetInitialInput(true, false))
            {
                if (staticSound != null) staticSound.Stop();

                PixGameBase.InputManager.ClearPressed();
                PixGame.Instance.SetGameState(followState);
            }
        }

        public override void Stop()
        {
            base.Stop();
            PixGameBase.SuppressDepthSort = false;
            PixGame.Instance.RemoveObject(this.logoParticleSystem);
        }
    }
}
