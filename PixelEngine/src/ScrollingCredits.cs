/*
 * Rolls all credit lines up the screen as one text block and removes itself once the block has
 * left the top. AddedToGame starts the text at 10% of the screen width, just below the bottom
 * edge. Update moves it up by ScrollSpeed units per second.
 */
namespace PixelEngine
{
    public class ScrollingCredits : PixObject
    {
        private PixText creditText;
        public string[] Credits
        {
            set
            {
                // Appends and never clears, so setting Credits twice joins both lists. A null
                // value throws in foreach.
                foreach (string credit in value)
                {
                    this.creditText.Append(credit);
                    this.creditText.Append('\n');
                }
            }
        }

        public float ScrollSpeed { get; set; }

        public ScrollingCredits()
        {
            this.creditText = new PixText();
            this.creditText.Depth = 0.1f;

            this.ScrollSpeed = 30;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            this.creditText.X = PixGame.Instance.ScreenWidth * 0.1f;
            this.creditText.Y = PixGame.Instance.ScreenHeight;
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            this.creditText.SetScene(scene);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            this.creditText.Y -= secondsElapsed * this.ScrollSpeed;

            // Removal waits until the whole block, not just its top, is above the screen. On a
            // 600-high screen with Height 200 and speed 30, the block travels 800 units, which
            // takes about 26.7 seconds.
            if (this.creditText.Y < -this.creditText.Height)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public override void Draw()
        {
            base.Draw();

            this.creditText.Draw();
        }
    }
}
