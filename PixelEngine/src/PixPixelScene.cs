using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// The game's scene: relative draws are shifted by the camera (PixGame.CameraX/CameraY), and
    /// collision queries test an object against a collision group, per pixel where masks exist and
    /// by bounding box otherwise.
    /// </summary>
    public class PixPixelScene : PixScene
    {
        public PixPixelScene()
            : base()
        {
        }//End constructor

        /* Collision */
        /// <summary>
        /// The first enabled object of the group that touches obj (obj itself excluded), or null.
        /// </summary>
        public PixCollidableObject CheckCollision(PixCollidableObject obj, string collisionGroup)
        {
            foreach (PixCollidableObject other in GetCollisionGroup(collisionGroup))
            {
                if (other != obj && PixelCollision.CheckCollision(obj, other))
                {
                    return other;
                }
            }

            return null;
        }//End method CheckCollision

        /// <summary>
        /// As CheckCollision, but obj is tested with the given mask in place of its own.
        /// </summary>
        public PixCollidableObject CheckCollision(PixCollidableObject obj, PixMask mask, string collisionGroup)
        {
            foreach (PixCollidableObject other in GetCollisionGroup(collisionGroup))
            {
                if (other == obj)
                    continue;

                bool hit;
                if (other.Mask != null)
                {
                    // Checks CollisionEnabled itself.
                    hit = PixelCollision.CheckCollision(obj, mask, other, other.Mask);
                }
                else
                {
                    hit = obj.CollisionEnabled && other.CollisionEnabled &&
                        obj.BoundingBox.Intersects(other.BoundingBox) &&
                        PixelCollision.IntersectPixels(obj.BoundingBox, mask, other.BoundingBox);
                }

                if (hit)
                {
                    return other;
                }
            }

            return null;
        }//End method CheckCollision

        /// <summary>
        /// Adds the overlap of obj (with the given mask) and every object of the group into the
        /// running sums. With notifyReceivers, each object of the group that overlaps and is an
        /// ICollisionReceiver gets Collide(obj): that is how stones hit NPCs, critters and wall
        /// plates, and how a stomping player breaks a ledge. Returns true if anything overlapped.
        /// </summary>
        public bool AccumulateIntersectionCenter(PixCollidableObject obj, PixMask mask, string collisionGroup, ref float centerX, ref float centerY, ref int numPixels, bool notifyReceivers)
        {
            bool intersects = false;
            // Receivers are told after the walk, so a Collide that adds or removes objects does
            // not change the group while it is being walked.
            List<ICollisionReceiver> receivers = null;

            foreach (PixCollidableObject other in GetCollisionGroup(collisionGroup))
            {
                if (other == obj || !obj.CollisionEnabled || !other.CollisionEnabled)
                    continue;

                Rectangle box = obj.BoundingBox;
                Rectangle otherBox = other.BoundingBox;
                if (!box.Intersects(otherBox))
                    continue;

                bool hit;
                if (other.Mask != null)
                {
                    hit = PixelCollision.AccumulateIntersectionCenter(box, mask, otherBox, other.Mask,
                        ref centerX, ref centerY, ref numPixels);
                }
                else
                {
                    hit = PixelCollision.AccumulateIntersectionCenter(box, mask, otherBox,
                        ref centerX, ref centerY, ref numPixels);
                }

                if (hit)
                {
                    intersects = true;

                    if (notifyReceivers && other is ICollisionReceiver)
                    {
                        if (receivers == null)
                            receivers = new List<ICollisionReceiver>();
                        receivers.Add(other as ICollisionReceiver);
                    }
                }
            }

            if (receivers != null)
            {
                foreach (ICollisionReceiver receiver in receivers)
                {
                    receiver.Collide(obj);
                }
            }

            return intersects;
        }//End method AccumulateIntersectionCenter

        /* Drawing relative to the camera */
        public override void DrawImage(PixImage image, float x, float y, float depth)
        {
            DrawImageAbsolute(image, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, depth, PixColor.White);
        }

        public override void DrawImage(PixImage image, float x, float y, float depth, PixColor color)
        {
            DrawImageAbsolute(image, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, depth, color);
        }

        public override void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale)
        {
            DrawImageAbsolute(image, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, depth, color, scale);
        }

        public override void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect)
        {
            DrawImageAbsolute(image, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, depth, ref srcRect, PixColor.White, 1);
        }

        public override void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color)
        {
            DrawImageAbsolute(image, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, depth, ref srcRect, color, 1);
        }

        public override void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
        {
            DrawImageAbsolute(image, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, depth, ref srcRect, color, scale);
        }

        public override void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect)
        {
            DrawImage(image, depth, ref srcRect, ref destRect, PixColor.White);
        }

        public override void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
        {
            // A copy, so the caller's rectangle keeps its scene coordinates.
            Rectangle screenRect = destRect;
            screenRect.X -= (int)PixGame.Instance.CameraX;
            screenRect.Y -= (int)PixGame.Instance.CameraY;
            DrawImageAbsolute(image, depth, ref srcRect, ref screenRect, color);
        }

        public override void DrawText(StringBuilder text, PixFont font, float x, float y, float depth, PixColor color, float scale)
        {
            DrawTextAbsolute(text, font, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, depth, color, scale);
        }
    }//End class PixPixelScene
}
