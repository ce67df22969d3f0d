/*
 * Row container that lays out its visible children from left to right and skips hidden ones. Every
 * child is given the full content height. Width that is left over is split evenly among the
 * children that are greedy or set to stretch.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine {
	public class HorizontalStack : ListUIElement {

		/// <summary>
		/// The reported size is the sum of the visible children's widths and the tallest of their
		/// heights. For example, children sized 40x10 and 60x20 give a size of 100x20.
		/// </summary>
		protected override void GetContentSize(out float width, out float height) {
			width = 0;
			height = 0;

			foreach (UIElement element in children) {
				if (!element.Visible) {
					continue;
				}

				float w;
				float h;
				element.GetSize(out w, out h);
				if (h > height) height = h;
				width += w;
			} 
		}

		public override void UpdateContentLayout() {
			float totalSize = 0;
			int greedyCount = 0;
			foreach (UIElement element in children) {
				if (!element.Visible) {
					continue;
				}

				float w;
				float h;
				element.GetSize(out w, out h);
				totalSize += w;
				if (element.Greedy || element.HorizontalAlignment == EHorizontalAlignment.Stretch) greedyCount++;
			}

			// For example, with a content width of 300, visible widths of 50, 50 and 100, and one
			// greedy child, the leftover is 100 and that child becomes 150 wide. If the children
			// are wider than the content, the leftover is negative and the greedy children shrink.
			float greedySize = (ContentLayout.Width - totalSize) / greedyCount;
			float offset = 0;
			foreach (UIElement element in children) {
				if (!element.Visible) {
					continue;
				}

				float w;
				float h;
				element.GetSize(out w, out h);

				if (element.Greedy || element.HorizontalAlignment == EHorizontalAlignment.Stretch) {
					// The child's alpha is this stack's content alpha multiplied by its own alpha
					// field.
					element.SetLayout(new UILayout(ContentLayout.Offset + new Vector2(offset, 0), w + greedySize, ContentLayout.Height, ContentLayout.Alpha * alpha));
					offset += w + greedySize;
				}
				else {
					element.SetLayout(new UILayout(ContentLayout.Offset + new Vector2(offset, 0), w, ContentLayout.Height, ContentLayout.Alpha * alpha));
					offset += w;
				}
			}
		}
	}
}
