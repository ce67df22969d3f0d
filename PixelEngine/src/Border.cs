/*
 * Draws a one-colour rectangular outline around a wrapped child. UpdateContentLayout lets the base
 * lay out first, then builds four edge rectangles from the content layout. DrawContents stretches
 * the single white pixel image over each rectangle at the element's ID depth and then lets the
 * base draw the child. Setting BorderThickness also writes the base wrapper's four wrap sizes, so
 * the thickness and those sizes stay equal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace PixelEngine
{
    public class Border : UIElementWrapper
    {
        private PixColor borderColor;
        private float borderThickness;

        private Rectangle top;
        private Rectangle bottom;
        private Rectangle right;
        private Rectangle left;

        public PixColor BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        public float BorderThickness
        {
            get { return borderThickness; }
            set
            {
                // The chained assignment gives the thickness field and all four inherited
                // wrap-size fields the same value in one step.
                borderThickness =
                    bottomWrapHeight =
                    topWrapHeight =
                    rightWrapWidth =
                    leftWrapWidth =
                    value;
            }
        }

        /// <summary>
        /// Only this constructor sets stretch alignment. The colour-and-thickness constructor does
        /// not chain to it, so it keeps the base alignment defaults.
        /// </summary>
        public Border()
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        public Border(
            PixColor borderColor,
            float borderThickness)
        {
            this.borderColor = borderColor;
            // This goes through the property rather than the field so that the wrap sizes are set
            // as well.
            BorderThickness = borderThickness;
        }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            // Floats are truncated by the int casts. Example: content at (10,20) sized 100x50 with
            // thickness 3 gives top (10,20,100,3), bottom (10,67,100,3), left (10,20,3,50) and
            // right (107,20,3,50). Left and right span the full height, so they overlap the top
            // and bottom edges at the corners.
            top = new Rectangle(
                (int)ContentLayout.Offset.X,
                (int)ContentLayout.Offset.Y,
                (int)ContentLayout.Width,
                (int)borderThickness);

            bottom = new Rectangle(
                (int)ContentLayout.Offset.X,
                (int)(ContentLayout.Offset.Y + ContentLayout.Height - borderThickness),
                (int)ContentLayout.Width,
                (int)borderThickness);

            left = new Rectangle(
                (int)ContentLayout.Offset.X,
                (int)ContentLayout.Offset.Y,
                (int)borderThickness,
                (int)ContentLayout.Height);

            right = new Rectangle(
                (int)(ContentLayout.Offset.X + ContentLayout.Width - borderThickness),
                (int)ContentLayout.Offset.Y,
                (int)borderThickness,
                (int)ContentLayout.Height);
        }

        protected override void DrawContents()
        {
            // The local shadows the field. The colour is faded by the alpha passed down in the
            // layout and by this element's own alpha.
            PixColor borderColor = this.borderColor * contentLayout.Alpha * alpha;
            float depth = ID;

            PixGame.Instance.Scene.DrawImageAbsolute(
                PixGame.Instance.SingleWhitePixelImage,
                depth,
                ref top,
                borderColor);
            
            PixGame.Instance.Scene.DrawImageAbsolute(
                PixGame.Instance.SingleWhitePixelImage,
                depth,
                ref bottom,
                borderColor);

            PixGame.Instance.Scene.DrawImageAbsolute(
                PixGame.Instance.SingleWhitePixelImage,
                depth,
                ref left,
                borderColor);

            PixGame.Instance.Scene.DrawImageAbsolute(
                PixGame.Instance.SingleWhitePixelImage,
                depth,
                ref right,
                borderColor);

            // The base draws the child after the four edges.
            base.DrawContents();
        }
    }
}
