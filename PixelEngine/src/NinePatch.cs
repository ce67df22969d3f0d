using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Frames its child with an image cut in thirds: the corners keep their size, the edges and
    /// the centre stretch. The corner size is kept as margin around the child, so the frame
    /// surrounds it.
    /// </summary>
    public class NinePatch : UIElementWrapper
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

        private int cornerWidth;
        private int cornerHeight;

        public NinePatch(PixImage image)
        {
            Image = image;
        }

        private PixImage image;
        /// <summary>
        /// Changing the image re-slices it (BorderedTouchButton swaps pressed and unpressed art).
        /// </summary>
        public PixImage Image
        {
            get { return image; }
            set
            {
                image = value;
                UpdateImage();
            }
        }

        /// <summary>
        /// Cuts the image in thirds, sets the corner size as the child's margin and rebuilds the
        /// nine rectangles for the current layout.
        /// </summary>
        public void UpdateImage()
        {
            if (image == null)
            {
                cornerWidth = 0;
                cornerHeight = 0;
            }
            else
            {
                cornerWidth = image.Width / 3;
                cornerHeight = image.Height / 3;
            }

            leftWrapWidth = rightWrapWidth = cornerWidth;
            topWrapHeight = bottomWrapHeight = cornerHeight;

            UpdateRectangles();
        }//End method UpdateImage

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            UpdateRectangles();
        }//End method UpdateContentLayout

        private void UpdateRectangles()
        {
            if (image == null)
                return;

            // Source thirds: the middle takes what the corners leave, e.g. 27 wide gives 9, 9, 9.
            int midTexelWidth = image.Width - cornerWidth * 2;
            int midTexelHeight = image.Height - cornerHeight * 2;

            int x = (int)ContentLayout.Offset.X;
            int y = (int)ContentLayout.Offset.Y;
            // The frame covers the content area; a box smaller than both corners gets no middle.
            int midWidth = Math.Max(0, (int)ContentLayout.Width - cornerWidth * 2);
            int midHeight = Math.Max(0, (int)ContentLayout.Height - cornerHeight * 2);

            int srcRight = cornerWidth + midTexelWidth;
            int srcBottom = cornerHeight + midTexelHeight;
            int destRight = x + cornerWidth + midWidth;
            int destBottom = y + cornerHeight + midHeight;

            ul.Source = new Rectangle(0, 0, cornerWidth, cornerHeight);
            ul.Destination = new Rectangle(x, y, cornerWidth, cornerHeight);
            um.Source = new Rectangle(cornerWidth, 0, midTexelWidth, cornerHeight);
            um.Destination = new Rectangle(x + cornerWidth, y, midWidth, cornerHeight);
            ur.Source = new Rectangle(srcRight, 0, cornerWidth, cornerHeight);
            ur.Destination = new Rectangle(destRight, y, cornerWidth, cornerHeight);

            ml.Source = new Rectangle(0, cornerHeight, cornerWidth, midTexelHeight);
            ml.Destination = new Rectangle(x, y + cornerHeight, cornerWidth, midHeight);
            m.Source = new Rectangle(cornerWidth, cornerHeight, midTexelWidth, midTexelHeight);
            m.Destination = new Rectangle(x + cornerWidth, y + cornerHeight, midWidth, midHeight);
            mr.Source = new Rectangle(srcRight, cornerHeight, cornerWidth, midTexelHeight);
            mr.Destination = new Rectangle(destRight, y + cornerHeight, cornerWidth, midHeight);

            ll.Source = new Rectangle(0, srcBottom, cornerWidth, cornerHeight);
            ll.Destination = new Rectangle(x, destBottom, cornerWidth, cornerHeight);
            lm.Source = new Rectangle(cornerWidth, srcBottom, midTexelWidth, cornerHeight);
            lm.Destination = new Rectangle(x + cornerWidth, destBottom, midWidth, cornerHeight);
            lr.Source = new Rectangle(srcRight, srcBottom, cornerWidth, cornerHeight);
            lr.Destination = new Rectangle(destRight, destBottom, cornerWidth, cornerHeight);
        }//End method UpdateRectangles

        /// <summary>
        /// Draws the frame at this element's ID as depth, faded like the rest of the layout, then
        /// the child on top.
        /// </summary>
        protected override void DrawContents()
        {
            if (!Visible)
                return;

            if (image != null)
            {
                PixColor color = new PixColor(255, 255, 255, (int)(ContentLayout.Alpha * alpha * 255));
                float depth = ID;

                DrawPart(ref ul, depth, color);
                DrawPart(ref um, depth, color);
                DrawPart(ref ur, depth, color);
                DrawPart(ref ml, depth, color);
                DrawPart(ref m, depth, color);
                DrawPart(ref mr, depth, color);
                DrawPart(ref ll, depth, color);
                DrawPart(ref lm, depth, color);
                DrawPart(ref lr, depth, color);
            }

            base.DrawContents();
        }//End method DrawContents

        private void DrawPart(ref NinePatchRectangle part, float depth, PixColor color)
        {
            // Empty parts (no layout yet, or a box smaller than its corners) are skipped.
            if (part.Destination.Width <= 0 || part.Destination.Height <= 0)
                return;

            PixGame.Instance.Scene.DrawImageAbsolute(image, depth, ref part.Source, ref part.Destination, color);
        }//End method DrawPart
    }//End class NinePatch
}
