/*
 * Draws a resizable frame by cutting its image into a 3x3 grid: corners keep their texel size,
 * while edges and centre stretch to fill the current Width and Height. The constructor fixes the
 * source grid once from the image size. Update rebuilds all nine source/destination pairs from the
 * current position and size, and Draw blits those pairs, so Update must run after any move or
 * resize and before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace PixelEngine
{
    public class NinePatchDrawable : PixDrawable
    {
        private NinePatchRectangle ul;
        private NinePatchRectangle um;
        private NinePatchRectangle ur;
        private NinePatchRectangle ml;
        private NinePatchRectangle m;
        private NinePatchRectangle mr;
        private NinePatchRectangle ll;
        private NinePatchRectangle lm;
        private NinePatchRectangle lr;

        public int CornerTexelWidth { get; private set; }
        public int CornerTexelHeight { get; private set; }

        private int midTexelWidth;
        private int midTexelHeight;

        /// <summary>
        /// Hides the base property so the frame size can be assigned directly by writing the
        /// protected width field; reading still goes through the base getter.
        /// </summary>
        public new float Width
        {
            get { return base.Width; }
            set { width = value; }
        }

        public new float Height
        {
            get { return base.Height; }
            set { height = value; }
        }

        public NinePatchDrawable(PixImage image)
        {
            this.Image = image;
            // Each corner takes half the image, rounded down, and the middle band is whatever is
            // left: a 9x9 image gives 4-texel corners and a 1-texel middle that gets stretched.
            CornerTexelWidth = image.Width / 2;
            CornerTexelHeight = image.Height / 2;
            this.midTexelWidth = image.Width - CornerTexelWidth * 2;
            this.midTexelHeight = image.Height - CornerTexelHeight * 2;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The destination middle is the drawn size (truncated to int) minus both corners, e.g.
            // a 100x60 frame from a 9x9 image gives a stretched middle of 92x52.
            int midWidth = (int)Width - CornerTexelWidth * 2;
            int midHeight = (int)Height - CornerTexelHeight * 2;

            // Pieces go left to right, top to bottom. Source columns start at 0, CornerTexelWidth
            // and CornerTexelWidth + midTexelWidth, and destination columns start at X, X +
            // CornerTexelWidth and X + CornerTexelWidth + midWidth. Rows follow the same pattern
            // using heights.
            ul = new NinePatchRectangle()
            {
                Source = new Rectangle(0, 0, CornerTexelWidth, CornerTexelHeight),
                Destination = new Rectangle((int)X, (int)Y, CornerTexelWidth, CornerTexelHeight)
            };

            um = new NinePatchRectangle()
            {
                Source = new Rectangle(CornerTexelWidth, 0, midTexelWidth, CornerTexelHeight),
                Destination = new Rectangle((int)X + CornerTexelWidth, (int)(Y), midWidth, CornerTexelHeight)
            };

            ur = new NinePatchRectangle()
            {
                Source = new Rectangle(CornerTexelWidth + midTexelWidth, 0, CornerTexelWidth, CornerTexelHeight),
                Destination = new Rectangle((int)X + CornerTexelWidth + midWidth, (int)(Y), CornerTexelWidth, CornerTexelHeight)
            };

            ml = new NinePatchRectangle()
            {
                Source = new Rectangle(0, CornerTexelHeight, CornerTexelWidth, midTexelHeight),
                Destination = new Rectangle((int)X, (int)Y + CornerTexelHeight, CornerTexelWidth, midHeight)
            };

            // The centre is the only piece stretched on both axes; the edge pieces stretch along
            // one axis and the corners along neither.
            m = new NinePatchRectangle()
            {
                Source = new Rectangle(CornerTexelWidth, CornerTexelHeight, midTexelWidth, midTexelHeight),
                Destination = new Rectangle((int)X + CornerTexelWidth, (int)(Y + CornerTexelHeight), midWidth, midHeight)
            };

            mr = new NinePatchRectangle()
            {
                Source = new Rectangle(CornerTexelWidth + midTexelWidth, CornerTexelHeight, CornerTexelWidth, midTexelHeight),
                Destination = new Rectangle((int)X + CornerTexelWidth + midWidth, (int)(Y + CornerTexelHeight), CornerTexelWidth, midHeight)
            };

            ll = new NinePatchRectangle()
            {
                Source = new Rectangle(0, CornerTexelHeight + midTexelHeight, CornerTexelWidth, CornerTexelHeight),
                Destination = new Rectangle((int)X, (int)(Y + CornerTexelHeight + midHeight), CornerTexelWidth, CornerTexelHeight)
            };

            lm = new NinePatchRectangle()
            {
                Source = new Rectangle(CornerTexelWidth, CornerTexelHeight + midTexelHeight, midTexelWidth, CornerTexelHeight),
                Destination = new Rectangle((int)X + CornerTexelWidth, (int)(Y + CornerTexelHeight + midHeight), midWidth, CornerTexelHeight)
            };

            lr = new NinePatchRectangle()
            {
                Source = new Rectangle(CornerTexelWidth + midTexelWidth, CornerTexelHeight + midTexelHeight, CornerTexelWidth, CornerTexelHeight),
                Destination = new Rectangle((int)X + CornerTexelWidth + midWidth, (int)(Y + CornerTexelHeight + midHeight), CornerTexelWidth, CornerTexelHeight)
            };
        }

        public override void Draw()
        {
            // Draws with the rectangles built by the most recent Update, so a resize without a
            // following Update still shows the old size.
            if (!Visible) return;

            // Destinations use texel sizes for the corners, so the Scale property has no effect on
            // how thick the border is drawn.
            Scene.DrawImage(Image, Depth, ref ul.Source, ref ul.Destination, Color);
            Scene.DrawImage(Image, Depth, ref um.Source, ref um.Destination, Color);
            Scene.DrawImage(Image, Depth, ref ur.Source, ref ur.Destination, Color);
            Scene.DrawImage(Image, Depth, ref ml.Source, ref ml.Destination, Color);
            Scene.DrawImage(Image, Depth, ref m.Source, ref m.Destination, Color);
            Scene.DrawImage(Image, Depth, ref mr.Source, ref mr.Destination, Color);
            Scene.DrawImage(Image, Depth, ref ll.Source, ref ll.Destination, Color);
            Scene.DrawImage(Image, Depth, ref lm.Source, ref lm.Destination, Color);
            Scene.DrawImage(Image, Depth, ref lr.Source, ref lr.Destination, Color);
        }
    }
}
