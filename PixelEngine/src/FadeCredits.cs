/*
 * Shows a list of strings one at a time, each fading in, holding, fading out and then pausing, by
 * driving the alpha of an internal text object. Update runs a four-state timer that sets the alpha
 * and, after each pause, moves to the next string. Draw applies that alpha as a white color.
 * AddedToGame calls Reset, which reads Credits[0], so Credits must be set to a non-empty array
 * before the object is added. Finished turns true after the last string's pause.
 */
namespace PixelEngine
{
    public class FadeCredits : PixObject
    {
        private PixText creditText;

        public string[] Credits { get; set; }

        /// <summary>
        /// Index into Credits of the string now shown. It only grows, and Reset is the only thing
        /// that sets it back to 0.
        /// </summary>
        private int position;

        /// <summary>
        /// Time spent in the current fade state. Every state change resets it to 0, so each
        /// duration is measured on its own.
        /// </summary>
        private float secondsSoFar;

        private ECreditFadeState fadeState;

        public float FadeInSeconds { get; set; }
        public float ShowSeconds { get; set; }
        public float FadeOutSeconds { get; set; }
        public float BetweenSeconds { get; set; }

        public bool Finished { get; private set; }

        /// <summary>
        /// Opacity from 0 to 1, computed in Update and read by Draw.
        /// </summary>
        private float alpha = 0.0f;

        /// <summary>
        /// Write-only: the font goes straight to the internal text and is never read back here.
        /// </summary>
        public PixFont Font
        {
            set
            {
                this.creditText.Font = value;
            }
        }

        public float X
        {
            get
            {
                return this.creditText.X;
            }
            set
            {
                this.creditText.X = value;
            }
        }

        public float Y
        {
            get
            {
                return this.creditText.Y;
            }
            set
            {
                this.creditText.Y = value;
            }
        }

        public FadeCredits()
        {
            this.creditText = new PixText();
            this.creditText.Depth = 0.1f;
            this.creditText.DrawAbsolute = true;

            this.FadeInSeconds = 1f;
            this.ShowSeconds = 1f;
            this.FadeOutSeconds = 1f;
            this.BetweenSeconds = 1f;
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            this.creditText.SetScene(scene);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            this.Reset();
        }

        public void Reset()
        {
            this.position = 0;
            this.secondsSoFar = 0;
            this.fadeState = ECreditFadeState.In;

            this.Finished = false;

            this.UpdateCredit();
        }

        public override void Update(float secondsElapsed)
        {
            this.secondsSoFar += secondsElapsed;

            switch (this.fadeState)
            {
                case ECreditFadeState.In:
                    // The test is a strict greater-than, and time past the limit is dropped when
                    // the timer is zeroed. With FadeInSeconds 1 and steps of 0.4s, alpha goes 0.4,
                    // then 0.8, and at 1.2 the state switches to Show with alpha 1.
                    if (this.secondsSoFar > this.FadeInSeconds)
                    {
                        this.alpha = 1f;
                        this.fadeState = ECreditFadeState.Show;
                        this.secondsSoFar = 0.0f;
                    }
                    else
                    {
                        this.alpha = (this.secondsSoFar / this.FadeInSeconds);
                    }
                    break;
                case ECreditFadeState.Show:
                    this.alpha = 1f;
                    if (this.secondsSoFar > this.ShowSeconds)
                    {
                        this.fadeState = ECreditFadeState.Out;
                        this.secondsSoFar = 0.0f;
                    }
                    break;
                case ECreditFadeState.Out:
                    if (this.secondsSoFar > this.FadeOutSeconds)
                    {
                        this.alpha = 0f;
                        this.fadeState = ECreditFadeState.Between;
                        this.secondsSoFar = 0.0f;
                    }
                    else
                    {
                        // Linear ramp down, the mirror of fade-in. With FadeOutSeconds 2 and 0.5s
                        // elapsed, alpha is 1 - 0.25 = 0.75.
                        this.alpha = (1f - this.secondsSoFar / this.FadeOutSeconds);
                    }
                    break;
                case ECreditFadeState.Between:
                    this.alpha = 0f;
                    if (this.secondsSoFar > this.BetweenSeconds)
                    {
                        this.fadeState = ECreditFadeState.In;
                        this.secondsSoFar = 0.0f;
                        // The string only changes after the pause, while alpha is 0, so the switch
                        // is never visible.
                        this.position++;
                        if (this.position >= this.Credits.Length)
                        {
                            // Once Finished, the state has already gone back to In and position
                            // is at or past Length; further Updates keep cycling, but UpdateCredit
                            // is never called again.
                            this.Finished = true;
                        }
                        else
                        {
                            this.UpdateCredit();
                        }
                    }
                    break;
            }
        }

        private void UpdateCredit()
        {
            this.creditText.Text = this.Credits[this.position];
        }

        public override void Draw()
        {
            // The float constructor scales alpha by 255 and truncates, so alpha 0.5 becomes 127.
            this.creditText.Color = new PixColor(1.0f, 1.0f, 1.0f, this.alpha);
            this.creditText.Draw();
        }
    }
}
