/*
 * Shows text centred horizontally, a quarter of the way down the screen, that fades in, holds,
 * then fades out. TriggerText resets the state and starts the fade-in. Each Update advances one
 * timer that drives the alpha and the phase changes. Fading in and fading out each take
 * FadeSeconds, and the hold lasts DisplaySeconds.
 */
using PixelEngine;

namespace Ascent
{
    public class ChapterText : PixText
    {
        float fadeSeconds;
        public float FadeSeconds
        {
            get { return fadeSeconds; }
            set { fadeSeconds = value; }
        }

        float displaySeconds;
        public float DisplaySeconds
        {
            get { return displaySeconds; }
            set { displaySeconds = value; }
        }

        bool fadingIn, fadingOut;
        float secondsSoFar;

        public ChapterText()
            : base()
        {
            this.DrawAbsolute = true;

            FadeSeconds = 2.0f;
            DisplaySeconds = 3.0f;
            this.Scale = 1.5f;
            this.Depth = .1f;
            this.Visible = false;
        }

        public void TriggerText(string text)
        {
            this.Text = text;
            fadingIn = true;
            fadingOut = false;
            secondsSoFar = 0.0f;
            // The text starts as fully transparent white, and Update raises its alpha as
            // secondsSoFar / FadeSeconds.
            this.Color = new PixColor(1.0f, 1.0f, 1.0f, 0.0f);
            X = (PixGame.Instance.ScreenWidth - Width) / 2.0f;
            Y = PixGame.Instance.ScreenHeight * 0.25f;
            Visible = true;
        }

        public void Close()
        {
            this.Visible = false;
        }

        public override void Update(float secondsElapsed)
        {
            if (!Visible)
                return;

            base.Update(secondsElapsed);

            secondsSoFar += secondsElapsed;

            // The phases run fade-in, then hold (neither flag set), then fade-out, and the timer
            // resets at each switch. With the default 2 s fade, alpha is 0.5 one second in.
            if (fadingIn)
            {
                if (secondsSoFar > FadeSeconds)
                {
                    this.Color = PixColor.White;
                    fadingIn = false;
                    secondsSoFar = 0.0f;
                }
                else
                {
                    this.Color = new PixColor(1.0f, 1.0f, 1.0f, secondsSoFar / FadeSeconds);
                }
            }
            else if (fadingOut)
            {
                if (secondsSoFar > FadeSeconds)
                {
                    // Once faded out, Close hides the text, and the early return on !Visible stops
                    // further updates until TriggerText runs again.
                    Close();
                }
                else
                {
                    this.Color = new PixColor(1.0f, 1.0f, 1.0f, 1.0f - secondsSoFar / FadeSeconds);
                }
            }
            else
            {
                if (secondsSoFar > DisplaySeconds)
                {
                    fadingOut = true;
                    secondsSoFar = 0.0f;
                }
            }
        }
    }
}
