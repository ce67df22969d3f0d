using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// A base class for scenes that update and draw a set of objects
    /// </summary>
    public class PixScene
    {
        /// <summary>
        /// Construct a new scene. 
        /// </summary>
        public PixScene()
        {
            // Needs PixGame.Instance to exist before any scene is constructed.
            gameHost = PixGame.Instance.GameHost;
        }

        protected UnityHost gameHost;
        /// <summary>
        /// Reused scratch rectangle for tiled drawing, which keeps that loop from creating a new
        /// one per tile; this also means it must not be shared between threads.
        /// </summary>
        Rectangle tileRect;

        /// <summary>
        /// Gets a dictionary of collision groups
        /// </summary>
        protected Dictionary<string, OrderedThreadSafeList<PixCollidableObject>> collisionGroups =
            new Dictionary<string, OrderedThreadSafeList<PixCollidableObject>>();

        /// <summary>
        /// Remember all objects
        /// </summary>
        protected ThreadSafeList<PixObject> objects = new ThreadSafeList<PixObject>();

        /// <summary>
        /// True to enable scissor rectangles, false to disable.  Sprites
        /// can only get scissored if this value is true.
        /// </summary>
        public bool ScissorEnabled { get; set; }

        public Rectangle ScissorRectangle { get; set; }

        /* Object Management */
        public virtual void AddObject(PixObject obj)
        {
            obj.SetScene(this);
            // AddFirst puts new objects at the front, so the newest object is updated and drawn
            // first.
            objects.AddFirst(obj);
            obj.AddedToGame();
        }

        public virtual void RemoveObject(PixObject obj)
        {
            objects.Remove(obj);
            // Removes the object before notifying it, so RemovedFromGame runs when the object is
            // no longer in the list.
            obj.RemovedFromGame();
        }

        public virtual void RemoveAllObjects()
        {
            // Each object is notified before the list is emptied, while the objects can still be
            // reached through the list.
            foreach (PixObject obj in objects)
                obj.RemovedFromGame();

            objects.Clear();
        }

        /// <summary>
        /// Removes all objects in the scene, except the specified object
        /// </summary>
        /// <param name="keepObject">The object to keep</param>
        public void RemoveAllObjectsExcept(PixObject keepObject)
        {
            // Calls RemoveObject while iterating over objects; this depends on ThreadSafeList
            // allowing removal during enumeration.
            foreach (PixObject obj in objects)
                if (obj != keepObject)
                    RemoveObject(obj);
        }

        /* Collision Groups */
        /// <summary>
        /// Gets a collision group, creating it if it doesn't exist
        /// </summary>
        public OrderedThreadSafeList<PixCollidableObject> GetCollisionGroup(string name)
        {
            OrderedThreadSafeList<PixCollidableObject> group = null;
            // Requesting an unknown name creates and stores an empty group, so lookups also add
            // entries.
            if (!collisionGroups.TryGetValue(name, out group))
            {
                group = new OrderedThreadSafeList<PixCollidableObject>();
                collisionGroups[name] = group;
            }

            return group;
        }

        /// <summary>
        /// Register an entity for a collision group
        /// </summary>
        /// <param name="entity">Entity to register</param>
        public void RegisterForCollisions(PixCollidableObject entity)
        {
            OrderedThreadSafeList<PixCollidableObject> collisionGroup =
                GetCollisionGroup(entity.CollisionGroup);

            // Added in sorted order by OrderedThreadSafeList; registering the same entity twice is
            // not guarded against here.
            collisionGroup.AddSorted(entity);
        }

        /// <summary>
        /// Stop reacting to collisions
        /// </summary>
        /// <param name="entity">The entity</param>
        public void UnregisterForCollisions(PixCollidableObject entity)
        {
            // Uses the indexer, so an unknown group name throws KeyNotFoundException. The entity's
            // CollisionGroup must not change between register and unregister.
            collisionGroups[entity.CollisionGroup].Remove(entity);
        }

        /// <summary>
        /// Search for closest entity, given an entity
        /// </summary>
        /// <param name="entity">The entity to start at</param>
        /// <param name="collisionGroup">The collision group to check</param>
        /// <param name="maxDistance">The max distance</param>
        public PixCollidableObject FindClosest(PixCollidableObject entity, string collisionGroup, float maxDistance)
        {
            OrderedThreadSafeList<PixCollidableObject> group = GetCollisionGroup(collisionGroup);
            PixCollidableObject closest = null;

            float distance;
            // The entity itself is included in the search if it is in this group, and it may be
            // returned at distance 0.
            foreach (PixCollidableObject collidable in group)
            {
                distance = entity.GetDistance(collidable);
                // maxDistance is narrowed to each closer hit, and the comparison is strict, so
                // ties keep the earlier entry. Returns null if nothing is strictly within
                // maxDistance.
                if (distance < maxDistance)
                {
                    maxDistance = distance;
                    closest = collidable;
                }
            }

            return closest;
        }

        /// <summary>
        /// Search for closest entity, for a given point
        /// </summary>
        /// <param name="x">The x position</param>
        /// <param name="y">The y position</param>
        /// <param name="collisionGroup">The collision group to check</param>
        /// <param name="maxDistance">The max distance</param>
        public PixCollidableObject FindClosest(float x, float y, string collisionGroup, float maxDistance)
        {
            OrderedThreadSafeList<PixCollidableObject> group = GetCollisionGroup(collisionGroup);
            PixCollidableObject closest = null;

            float distance;
            foreach (PixCollidableObject collidable in group)
            {
                distance = collidable.GetDistance(x, y);
                // Same strict narrowing as the entity overload; the result is null if no object is
                // strictly closer than maxDistance.
                if (distance < maxDistance)
                {
                    maxDistance = distance;
                    closest = collidable;
                }
            }

            return closest;
        }

        /* Updates / Draws */
        /// <summary>
        /// The standard update call
        /// </summary>
        /// <param name="secondsElapsed">The seconds elapsed since the last update</param>
        public virtual void Update(float secondsElapsed)
        {
            foreach (IUpdateable obj in objects)
                obj.Update(secondsElapsed);
        }

        /// <summary>
        /// The standard draw call
        /// </summary>
        public virtual void Draw()
        {
            foreach (PixObject obj in objects)
                obj.Draw();
        }

        /* Sprite Drawing */
        /// <summary>
        /// Draw any graphic in the scene, using absolute coordinates
        /// </summary>
        /// <param name="image">The source graphic</param>
        /// <param name="depth">The draw depth</param>
        /// <param name="destRect">The destination rectangle</param>
        /// <param name="color">The color overlay</param>
        public void DrawImageAbsolute(PixImage image, float depth, ref Rectangle destRect, PixColor color)
        {
            gameHost.DrawImage(image, depth, ref destRect, color);
        }

        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, PixColor color)
        {
            gameHost.DrawImage(image, x, y, depth, color);
        }

        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, PixColor color, float scale)
		{
            gameHost.DrawImage(image, x, y, depth, color, scale);
        }

        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color)
        {
            DrawImageAbsolute(image, x, y, depth, ref srcRect, color, 1);
        }

        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
        {
            // A source rectangle larger than the image is drawn by tiling the image
            if ((srcRect.Width > image.Width || srcRect.Height > image.Height) &&
                 (image.Width > 1 && image.Height > 1))
            {
                tileRect = new Rectangle(0, 0, image.Width, image.Height);
                float endX = x + srcRect.Width;
                float endY = y + srcRect.Height;
                // Mod aligns the tile grid with the source offset, so the first tile starts at or
                // before x. Example: image width 16, srcRect.X 20 gives startX = x - 4.
                float startX = x - PixUtil.Mod(srcRect.X, image.Width);
                float yPos = y - PixUtil.Mod(srcRect.Y, image.Height);
                float xPos = startX;

                while (yPos < endY)
                {
                    // Only the first row is cut at its top. Example: yPos 4 above y gives
                    // tileRect.Y 4 and height Height-4 (or less, down to endY), and yPos moves to y.
                    if (yPos < y)
                    {
                        tileRect.Y = (int)(y - yPos);
                        yPos += tileRect.Y;
                        tileRect.Height = Math.Min(image.Height - tileRect.Y, (int)(endY - yPos));
                    }
                    else
                    {
                        tileRect.Y = 0;
                        // The last row is cut so it does not draw past endY.
                        tileRect.Height = Math.Min((int)(endY - yPos), image.Height);
                    }

                    while (xPos < endX)
                    {
                        if (xPos < x)
                        {
                            tileRect.X = (int)(x - xPos);
                            xPos += tileRect.X;
                            tileRect.Width = Math.Min(image.Width - tileRect.X, (int)(endX - xPos));
                        }
                        else
                        {
                            tileRect.X = 0;
                            tileRect.Width = Math.Min((int)(endX - xPos), image.Width);
                        }

                        gameHost.DrawImage(image, (int)xPos, (int)yPos, depth, ref tileRect, color, scale);

                        // Advances by the width actually drawn, so a cut first tile leaves the
                        // next one aligned to the grid.
                        xPos += tileRect.Width;
                    }

                    // Uses the last column's tileRect.Height, which every tile in the row shares.
                    yPos += tileRect.Height;
                    // Every row starts again from the same aligned x.
                    xPos = startX;
                }
            }
            else
            {
                // Position is truncated to whole pixels, the same as in the tiled path.
                gameHost.DrawImage(image, (int)x, (int)y, depth, ref srcRect, color, scale);
            }
        }

        public void DrawImageAbsolute(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
        {
            gameHost.DrawImage(image, depth, ref srcRect, ref destRect, color);
        }

        /// <summary>
        /// Draws text using the default values.
        /// </summary>
        /// <param name="text">The text to draw</param>
        /// <param name="font">The font to use to draw the text</param>
        /// <param name="x">x position to draw to</param>
        /// <param name="y">y position to draw to</param>
        public void DrawTextAbsolute(System.Text.StringBuilder text, PixFont font, float x, float y, float depth, PixColor color, float scale)
        {
            font.DrawString(text, (int)x, (int)y, depth, color, scale);
        }

        /// <summary>
        /// Draws text to an absolute position, restricting the width of the string and wrapping it if necessary.
        /// </summary>
        /// <param name="text">The text to draw</param>
        /// <param name="font">The font to use to draw the text</param>
        /// <param name="x">x position to draw to</param>
        /// <param name="y">y position to draw to</param>
        public void DrawTextAbsolute(System.Text.StringBuilder text, PixFont font, float x, float maxX, float y, float depth, PixColor color, float scale)
        {
            font.DrawString(text, (int)x, (int)maxX, (int)y, depth, color, scale);
        }

        /// <summary>
        /// These relative draw methods do nothing here; a scene must override them to draw relative
        /// to its view.
        /// </summary>
        public virtual void DrawImage(PixImage image, float x, float y, float depth)
        {
        }

        public virtual void DrawImage(PixImage image, float x, float y, float depth, PixColor color)
        {   
        }

        public virtual void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale)
        {   
        }

        public virtual void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect)
        {   
        }

        public virtual void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color)
        {    
        }

        public virtual void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
        {    
        }

        public virtual void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect)
        {   
        }

        public virtual void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
        {   
        }

        /// <summary>
        /// Draws text using relative offset from the render target
        /// </summary>
        public virtual void DrawText(System.Text.StringBuilder text, PixFont font, float x, float y, float depth, PixColor color, float scale)
        {   
        }
    }
}
