/*
 * Lays every visible child over the same area, each one filling the whole content rectangle. The
 * content size is the largest width and the largest height across all children, visible or not,
 * taken independently. For example, children of 40x10 and 20x30 give 40x30.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class Dock : ListUIElement
    {
        public Dock()
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;

            float w, h;
            foreach (UIElement element in children)
            {
                element.GetSize(out w, out h);

                if (h > height)
                    height = h;

                if (w > width)
                    width = w;
            }
        }

        public override void UpdateContentLayout()
        {
            foreach (UIElement element in children)
            {
                if (element.Visible)
                {
                    // Each child gets the full content rectangle, with alpha equal to the
                    // inherited alpha times this element's alpha. Hidden children get no new
                    // layout.
                    element.SetLayout(
                        new UILayout(
                            ContentLayout.Offset,
                            ContentLayout.Width,
                            ContentLayout.Height,
                            ContentLayout.Alpha * alpha));
                }
            }
        }
    }
}
