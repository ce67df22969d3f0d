/*
 * Stacks the visible children top to bottom at the full content width. The desired size is the
 * widest child by the sum of the children's heights. During layout, every Greedy or
 * Stretch-aligned child also gets an equal share of any leftover height.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A ui element that draws multiple ui elements next to each other vertically.
    /// </summary>
    public class VerticalStack : ListUIElement
    {

        /// <summary>
        /// Hidden children are skipped. For example, children of 40x10 and 60x20 give 60x30.
        /// </summary>
        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
            float childWidth, childHeight;
            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;
                child.GetSize(out childWidth, out childHeight);

                if (childWidth > width)
                    width = childWidth;
                height += childHeight;
            }
        }

        /// <summary>
        /// The first pass sums natural heights and counts the stretching children. The second pass
        /// places each child below the previous one.
        /// </summary>
        public override void UpdateContentLayout()
        {
            float height = 0;
            int numGreedy = 0;
            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;
                float x, y;
                child.GetSize(out x, out y);
                height += y;
                if (child.Greedy || child.VerticalAlignment == EVerticalAlignment.Stretch)
                    numGreedy++;
            }

            // Example: with content height 100, a Stretch child of 10 and a fixed child of 20,
            // 70/1 gives the Stretch child 80. With no stretching children this divides by zero,
            // but no child then uses the result. If the content is smaller than the total, the
            // share is negative and the stretching children shrink.
            float leftOverHeight = (ContentLayout.Height - height)/numGreedy;

            float curOffset = 0;
            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;
                float x, y;
                child.GetSize(out x, out y);
                if (child.Greedy ||child.VerticalAlignment == EVerticalAlignment.Stretch)
                {
                    // Every child gets the full content width whatever its own width, and its
                    // alpha is the layout's alpha times this element's alpha.
                    child.SetLayout(new UILayout(new Vector2(ContentLayout.Offset.X, ContentLayout.Offset.Y+curOffset),
                        ContentLayout.Width, y + leftOverHeight, ContentLayout.Alpha * alpha));
                    curOffset += y + leftOverHeight;
                }
                else
                {   
                    child.SetLayout(new UILayout(new Vector2(ContentLayout.Offset.X, ContentLayout.Offset.Y+curOffset),
                        ContentLayout.Width, y, ContentLayout.Alpha * alpha));
                    curOffset += y;
                }
            }
        }
    }
}
