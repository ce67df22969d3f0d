/*
 * Per-pixel collision tests that read the alpha values of PixMask data, where a pixel counts as
 * solid only at alpha 255. Each test clips to the overlap of two rectangles, or of a rectangle and
 * a circle's bounding square. It then maps each world pixel into a mask through the rectangle's
 * corner, the mask offset and the span. The bool tests stop at the first solid pixel. The
 * Accumulate methods add up pixel centres so that GetIntersectionCenter can average them.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
namespace PixelEngine {

    public static class PixelCollision
    {

        /// **
        /// * Checks if two entities are colliding over their bounding boxes.
        /// All pixels are considered blocks. This is over the entirety of their masks
        /// (if they have them)
        /// *
        public static bool CheckCollision(PixCollidableObject entity1, PixCollidableObject entity2)
        {
            // If either side has collision turned off, there is no hit even when the boxes
            // overlap.
            if (!entity1.CollisionEnabled || !entity2.CollisionEnabled)
                return false;
            if (entity1.BoundingBox.Intersects(entity2.BoundingBox))
            {
                // With two masks, pixels are tested against pixels. With one mask, the other
                // object's box counts as fully solid, so only that mask is read.
                if (entity1.Mask != null)
                {
                    if (entity2.Mask != null)
                        return IntersectPixels(entity1.BoundingBox, entity1.Mask,
                            entity2.BoundingBox, entity2.Mask);
                    else
                        return IntersectPixels(entity1.BoundingBox, entity1.Mask,
                            entity2.BoundingBox);
                }
                else if (entity2.Mask != null) //only entity2 has a mask
                    return IntersectPixels(entity2.BoundingBox, entity2.Mask,
                        entity1.BoundingBox);

                return true; //bounding boxes intersect and no masks exist
            }
            return false;
        }

        /// <summary>
        /// Uses the masks passed in instead of the entities' own masks. Both must be non-null.
        /// </summary>
        public static bool CheckCollision(PixCollidableObject entity1, PixMask mask1,
            PixCollidableObject entity2, PixMask mask2)
        {
            if (!entity1.CollisionEnabled || !entity2.CollisionEnabled)
                return false;
            if (entity1.BoundingBox.Intersects(entity2.BoundingBox))
            {
                return IntersectPixels(
                      entity1.BoundingBox, mask1,
                      entity2.BoundingBox, mask2);
            }
            return false;
        }

        /// 
        /// Determines if two masked objects overlap (bounded by rectangles). This
        /// DOES make per-pixel checks. Uses NON-PREMULTIPLIED MASKS
        /// 
        public static bool IntersectPixels(Rectangle rectangleA, PixMask maskA,
            Rectangle rectangleB, PixMask maskB)
        {
            // Overlap rectangle. When the boxes are apart, top >= bottom or left >= right, the
            // loops never run and the result is false.
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // With Left 10, Top 20, x 12, y 21, offset (16, 0) and span 64, the index is 2
                    // + 16 + 1 * 64 = 82.
                    PixColor colorA = maskA.MaskData[(x - rectangleA.Left) + maskA.MaskOffsetX +
                        (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan];
                    PixColor colorB = maskB.MaskData[(x - rectangleB.Left) + maskB.MaskOffsetX +
                        (y - rectangleB.Top + maskB.MaskOffsetY) * maskB.MaskSpan];

                    // If both pixels are completely opaque,
                    if (colorA.A == 255 && colorB.A == 255)
                    {
                        // then an intersection has been found
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        /// <summary>
        /// Rectangle B has no mask and counts as fully solid.
        /// </summary>
        public static bool IntersectPixels(Rectangle rectangleA, PixMask maskA,
            Rectangle rectangleB)
        {
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    PixColor colorA = maskA.MaskData[(x - rectangleA.Left) + maskA.MaskOffsetX +
                        (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan];

                    // If the pixel in A is completely opaque
                    if (colorA.A == 255)
                    {
                        // then an intersection has been found
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        public static bool CircleIntersectsPixels(float circleX, float circleY, float radius,
            Rectangle rectangle, PixMask mask)
        {
            // Floor and ceiling keep every pixel the circle reaches, also at negative coordinates.
            int top = Math.Max((int)Math.Floor(circleY - radius), rectangle.Top);
            // Bottom and right are exclusive. For circleY 5.3 and radius 2, the rows checked are 3
            // through 7 before clipping to the rectangle.
            int bottom = Math.Min((int)Math.Ceiling(circleY + radius), rectangle.Bottom);
            int left = Math.Max((int)Math.Floor(circleX - radius), rectangle.Left);
            int right = Math.Min((int)Math.Ceiling(circleX + radius), rectangle.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    PixColor color = mask.MaskData[(x - rectangle.Left) + mask.MaskOffsetX +
                        (y - rectangle.Top + mask.MaskOffsetY) * mask.MaskSpan];

                    // Distance is measured from the pixel centre and must be strictly below the
                    // radius. For a circle at (0, 0) with radius 1, pixel (0, 0) has its centre
                    // 0.71 away and hits, while pixel (1, 0) has its centre 1.58 away and misses.
                    if (color.A == 255 && (float)Math.Sqrt((x + .5f - circleX) * (x + .5f - circleX) +
                        (y + .5f - circleY) * (y + .5f - circleY)) < radius)
                    {
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        /// <summary>
        /// Both entities must have masks.
        /// </summary>
        public static void GetIntersectionCenter(PixEntity entity1, PixEntity entity2,
            out float centerX, out float centerY)
        {
            GetIntersectionCenter(entity1.BoundingBox, entity1.Mask, entity2.BoundingBox,
                entity2.Mask, out centerX, out centerY);
        }

        public static void GetIntersectionCenter(Rectangle rectangleA, PixMask maskA,
            Rectangle rectangleB, PixMask maskB, out float centerX, out float centerY)
        {
            centerX = 0;
            centerY = 0;
            int total = 0;
            AccumulateIntersectionCenter(rectangleA, maskA, rectangleB, maskB, ref centerX, ref centerY, ref total);
            // With no shared solid pixel, total is 0 and the float division gives NaN.
            centerX /= total;
            centerY /= total;
        }

        /// <summary>
        /// Adds to sums held by the caller, so several mask pairs can be combined before one
        /// division. Solid overlap pixels (2, 3) and (3, 3) add 6 to centerX, 7 to centerY and 2 to
        /// numPixels, giving the average (3, 3.5). Returns whether this pair added any pixel.
        /// </summary>
        public static bool AccumulateIntersectionCenter(Rectangle rectangleA, PixMask maskA,
            Rectangle rectangleB, PixMask maskB, ref float centerX, ref float centerY, ref int numPixels)
        {
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            bool intersects = false;

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    PixColor colorA = maskA.MaskData[(x - rectangleA.Left) + maskA.MaskOffsetX +
                        (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan];
                    PixColor colorB = maskB.MaskData[(x - rectangleB.Left) + maskB.MaskOffsetX +
                        (y - rectangleB.Top + maskB.MaskOffsetY) * maskB.MaskSpan];

                    if (colorA.A == 255 && colorB.A == 255)
                    {
                        centerX += x + .5f;
                        centerY += y + .5f;
                        numPixels++;

                        intersects = true;
                    }
                }
            }

            return intersects;
        }

        /// <summary>
        /// Rectangle B counts as fully solid, so every opaque pixel of A inside the overlap is
        /// counted.
        /// </summary>
        public static bool AccumulateIntersectionCenter(Rectangle rectangleA, PixMask maskA,
            Rectangle rectangleB, ref float centerX, ref float centerY, ref int numPixels)
        {
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            bool intersects = false;

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    PixColor colorA = maskA.MaskData[(x - rectangleA.Left) + maskA.MaskOffsetX +
                        (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan];

                    if (colorA.A == 255)
                    {
                        centerX += x + .5f;
                        centerY += y + .5f;
                        numPixels++;

                        intersects = true;
                    }
                }
            }

            return intersects;
        }

        /// <summary>
        /// Uses the same clipping and distance test as CircleIntersectsPixels, but averages the
        /// centres of the pixels that pass.
        /// </summary>
        public static void GetCircleIntersectionCenter(float circleX, float circleY, float radius,
            Rectangle rectangle, PixMask mask, out float centerX, out float centerY)
        {
            centerX = 0;
            centerY = 0;
            int total = 0;

            int top = Math.Max((int)Math.Floor(circleY - radius), rectangle.Top);
            int bottom = Math.Min((int)Math.Ceiling(circleY + radius), rectangle.Bottom);
            int left = Math.Max((int)Math.Floor(circleX - radius), rectangle.Left);
            int right = Math.Min((int)Math.Ceiling(circleX + radius), rectangle.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    PixColor color = mask.MaskData[(x - rectangle.Left) + mask.MaskOffsetX +
                        (y - rectangle.Top + mask.MaskOffsetY) * mask.MaskSpan];

                    if (color.A == 255 && (float)Math.Sqrt((x + .5f - circleX) * (x + .5f - circleX) +
                        (y + .5f - circleY) * (y + .5f - circleY)) < radius)
                    {
                        centerX += x + .5f;
                        centerY += y + .5f;
                        total++;
                    }
                }
            }

            // Throws when no pixel passes. The test matches CircleIntersectsPixels, so a true
            // result from that call means this one succeeds.
            if (total == 0)
                throw new Exception();

            centerX /= total;
            centerY /= total;
        }
    }
}
