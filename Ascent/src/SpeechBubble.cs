/*
 * Draws a nine-patch speech bubble with centred white text above a speaker. It swaps between left-
 * and right-pointing images depending on where the speaker sits on screen. SayText sets the
 * contents and calls Update(0) to size and place the bubble straight away. Because Update reads
 * Speaker, a speaker must be assigned before the one-argument SayText is used. Draw shows nothing
 * while the text is empty.
 */
using PixelEngine;
using System;

namespace Ascent
{
	public class SpeechBubble : NinePatchDrawable
	{
		PixText text;
        PixImage leftImage;
        PixImage rightImage;

        private bool left = true;

        PixCollidableObject speaker;
        public PixCollidableObject Speaker
        {
            get { return speaker; }
            private set { speaker = value; }
        }

        public SpeechBubble()
            : base(PixGame.Instance.GetImage("SpeechBubble"))
		{
			text = new PixText();
			text.Color = PixColor.White;

			Depth = 0.1f;
			text.Depth = Depth - .01f;

            leftImage = PixGame.Instance.GetImage("SpeechBubble");
            rightImage = PixGame.Instance.GetImage("SpeechBubbleRight");
		}

		public override void SetScene(PixScene scene)
		{
			base.SetScene(scene);

			// The text is a separate object and must join the same scene so it can draw.
			text.SetScene(scene);
		}

        public void SayText(PixCollidableObject speaker, string contents) 
        {
            this.Speaker = speaker;
            SayText(contents);
        }

		public void SayText(string contents)
		{
			text.Clear();
			text.Append(contents);

			// Updating with zero elapsed time resizes and repositions the bubble at once, instead
			// of waiting a frame.
			this.Update(0);
		}

		public override void Update(float secondsElapsed)
		{
			// The bubble is the text size plus half the image, but never smaller than the image.
			// For example, with an image 32 wide, text 60 wide gives 76 and text 10 wide gives 32.
			width = Math.Max(text.Width + Image.Width / 2, Image.Width);
			height = Math.Max(text.Height + Image.Height / 2, Image.Height);

            // The switch has hysteresis. The tail flips right when the speaker is in the left
            // quarter of the screen and flips left in the right quarter. In the middle half, the
            // current side is kept.
            if (left && Speaker.MidX < PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth * .25f)
            {
                left = false;
                SetImageWithoutResizing(rightImage);
            }
            else if (Speaker.MidX > PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth * .75f)
            {
                left = true;
                SetImageWithoutResizing(leftImage);
            }

            if (left)
            {
                // On the left side the bubble ends at the speaker's right edge, pulled back by one
                // corner width. On the right side it starts one corner width left of the speaker's
                // X.
                this.X = Speaker.BoundingBox.Right - ( Width - CornerTexelWidth);
            }
            else
            {
                this.X = (int)Speaker.X - CornerTexelWidth;
            }

			// The bottom of the bubble rests on the speaker's top Y.
			Y = (int)Speaker.Y - Height;

			text.X = X + (Width - text.Width) / 2;
			// The text is centred in the bubble, then raised by 3 × PixelScale.
			text.Y = Y + (Height - text.Height) / 2 - PixGame.PixelScale * 3; //Adjustment for padding.

			base.Update(secondsElapsed);
		}

		public override void Draw()
		{
			if (string.IsNullOrEmpty(text.Text))
			{
				return;
			}

			base.Draw();
			text.Draw();
		}
	}
}
