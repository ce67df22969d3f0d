/*
 * A room loaded from XML: tile layers, a background image and music, and placed level objects that
 * become live game objects. LoadRoom deserializes and then Initialize sorts the layers, loads the
 * background, scales positions into screen pixels and creates the objects. Hero entries become
 * checkpoints rather than objects. Activate and Deactivate move the room's objects in and out of
 * the running game, and the Check and Accumulate methods test entities against layers of one type.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using TileLib;
using System.Xml.Serialization;

namespace Ascent
{
    public class Room
    {
        /// <summary>
        /// Built once by InstantiateObjects and kept across Deactivate, so the same instances are
        /// added again on each Activate.
        /// </summary>
        private List<PixObject> objects = new List<PixObject>();
        /// <summary>
        /// Objects added while the room is active; Deactivate removes them from the game and
        /// forgets them.
        /// </summary>
        private List<PixObject> temporaryObjects = new List<PixObject>();

        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        private List<LevelObjectInstance> levelObjects;
        public List<LevelObjectInstance> LevelObjects
        {
            get { return levelObjects; }
            set { levelObjects = value; }
        }
        /// <summary>
        /// Filled from level objects named "Hero" instead of creating them; these are the spawn
        /// points.
        /// </summary>
        private List<LevelObjectInstance> checkPoints = new List<LevelObjectInstance>();

        private String backgroundImageName;
        public String BackgroundImageName
        {
            get { return backgroundImageName; }
            set { backgroundImageName = value; }
        }
        private PixImage backgroundImage;
        /// <summary>
        /// Not written to XML; rebuilt from BackgroundImageName in Initialize.
        /// </summary>
        [XmlIgnore()]
        public PixImage BackgroundImage
        {
            get { return backgroundImage; }
            private set { backgroundImage = value; }
        }

        private String backgroundMusicName;
        public String BackgroundMusicName
        {
            get { return backgroundMusicName; }
            set { backgroundMusicName = value; }
        }

        private List<AscentTileLayer> tileLayers;

        public List<AscentTileLayer> TileLayers
        {
            get { return tileLayers; }
            set { tileLayers = value; }
        }

        private LevelObjectInstance activeCheckPoint;

        /// <summary>
        /// Not written to XML, unlike Visited.
        /// </summary>
        [XmlIgnore()]
        public bool Edited { get; set; }

        public bool Visited { get; set; }

        public Room() { }

        public static Room LoadRoom(String name)
        {
            Room r = PixGame.Instance.DeserializeXml("Levels\\" + name + ".xml", typeof(Room)) as Room;
            r.Initialize();
            return r;
        }

        public void Initialize()
        {
            // Sorts by descending Depth, so depths 0.2, 0.9, 0.5 become 0.9, 0.5, 0.2, and Draw,
            // which walks the list in order, draws the highest-depth layer first.
            TileLayers.Sort((AscentTileLayer l1, AscentTileLayer l2) => { return l2.Depth.CompareTo(l1.Depth); });

            BackgroundImage = PixGame.Instance.GetImage(BackgroundImageName);

            foreach (AscentTileLayer l in TileLayers)
            {
                l.Initialize();
            }

            ScaleLevelObjects();
            InstantiateObjects();
        }

        /// <summary>
        /// Scale and DeScale multiply and divide the same positions by PixelScale, and Initialize
        /// has already scaled once, so calls must alternate or positions grow or shrink each time.
        /// </summary>
        public void Scale()
        {
            ScaleLevelObjects();

            foreach (AscentTileLayer l in TileLayers)
            {
                l.Scale();
            }
        }

        public void ScaleLevelObjects()
        {
            foreach (LevelObjectInstance o in levelObjects)
            {
                o.X *= PixGame.PixelScale;
                o.Y *= PixGame.PixelScale;
            }
        }

        public void DeScale()
        {
            DeScaleLevelObjects();

            foreach (AscentTileLayer l in TileLayers)
            {
                l.DeScale();
            }
        }

        public void DeScaleLevelObjects()
        {
            foreach (LevelObjectInstance o in levelObjects)
            {
                o.X /= PixGame.PixelScale;
                o.Y /= PixGame.PixelScale;
            }
        }

        /// <summary>
        /// Named objects are registered under their name before joining the room, and also told
        /// their name if they implement INamedObject. An entry whose Instantiate returns null is
        /// skipped.
        /// </summary>
        public void InstantiateObjects()
        {
            foreach (LevelObjectInstance o in levelObjects)
            {
                if (o.DefinitionName == "Hero")
                {
                    checkPoints.Add(o);
                }
                else
                {
                    Pix2DLocatableObject created = o.Instantiate();
                    if (created != null)
                    {
                        if (!String.IsNullOrEmpty(o.Name))
                        {
                            NamedObject.AddNamedObject(o.Name, created);
                            if (created is INamedObject)
                                (created as INamedObject).SetName(o.Name);
                        }

                        AddObject(created);
                    }
                }
            }
        }

        public void ResetObjects()
        {
            foreach (LevelObjectInstance o in levelObjects)
            {
                o.ResetEntity();
            }
        }

        public void AddObject(PixObject obj)
        {
            objects.Add(obj);
        }

        /// <summary>
        /// Keeps the Hero entry nearest the player by straight-line distance; with a tie the
        /// earlier entry stays, as the test is strictly less. The room coordinates and the
        /// checkpoint position then go to the save state.
        /// </summary>
        public void SetClosestCheckPoint()
        {
            LevelObjectInstance winner = null;
            float closestDistance = Single.MaxValue;
            Vector2 playerPosition = new Vector2(InGameState.Instance.Player.X, InGameState.Instance.Player.Y);
            float distance;
            foreach (LevelObjectInstance o in checkPoints)
            {
                distance = Vector2.Distance(new Vector2(o.X, o.Y), playerPosition);
                if (distance < closestDistance)
                {
                    winner = o;
                    closestDistance = distance;
                }
            }
            activeCheckPoint = winner;

            PixSaveState.SetInt("RoomX", AscentGame.Instance.RoomX);
            PixSaveState.SetInt("RoomY", AscentGame.Instance.RoomY);

            PixSaveState.SetInt("CheckpointX", activeCheckPoint.X);
            PixSaveState.SetInt("CheckpointY", activeCheckPoint.Y);
        }

        /// <summary>
        /// With no checkpoint chosen yet, the first Hero entry in level order is used. Velocity is
        /// zeroed so the player does not keep moving after being placed.
        /// </summary>
        public void PlacePlayerAtCheckPoint()
        {
            if (activeCheckPoint == null)
            {
                activeCheckPoint = checkPoints[0];
            }

            InGameState.Instance.Player.X = activeCheckPoint.X;
            InGameState.Instance.Player.Y = activeCheckPoint.Y;
            InGameState.Instance.Player.DX = 0;
            InGameState.Instance.Player.DY = 0;
        }

        /// <summary>
        /// Added to the game at once as well as remembered, so it shows now and is removed by
        /// Deactivate.
        /// </summary>
        public void AddTemporaryObject(PixObject obj)
        {
            temporaryObjects.Add(obj);
            PixGame.Instance.AddObject(obj);
        }

        public void Activate()
        {
            foreach (PixObject o in objects)
            {
                PixGame.Instance.AddObject(o);
            }

            // The backdrop is only reassigned when it differs, so moving between rooms with the
            // same background leaves it untouched.
            if (InGameState.Instance.Backdrop.Image != BackgroundImage)
            {
                InGameState.Instance.Backdrop.Image = BackgroundImage;
            }

            // With no music name the music already playing carries on.
            if (!String.IsNullOrEmpty(BackgroundMusicName))
            {
                PixGame.Instance.PlayBackgroundMusic(BackgroundMusicName, 1, 1);
            }
        }

        public void Deactivate()
        {
            foreach (PixObject o in objects)
            {
                PixGame.Instance.RemoveObject(o);
            }
            foreach (PixObject o in temporaryObjects)
            {
                PixGame.Instance.RemoveObject(o);
            }
            temporaryObjects.Clear();
        }

        public void Update(float secondsElapsed)
        { 
        
        }

        public void Draw()
        {
            Draw(PixColor.White, 0, 0);
        }

        /// <summary>
        /// Trigger layers are never drawn; they only take part in CheckTriggerCollision.
        /// </summary>
        public void Draw(PixColor tint, int xOffset, int yOffset)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if (l.LayerType != ELayerType.Trigger)
                {
                    l.Draw(tint, xOffset, yOffset);
                }
            }
        }

        public void CheckTriggerCollision(PixCollidableObject entity, PixMask mask)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if (l.LayerType == ELayerType.Trigger)
                {
                    l.CheckCollidingTiles(entity, mask, DoTrigger);
                }
            }
        }

        /// <summary>
        /// The TX value of the touched tile position picks which entry of
        /// AscentTileLayer.TriggerActions runs.
        /// </summary>
        private void DoTrigger(TileLayerPosition pos)
        {
            AscentTileLayer.TriggerActions[pos.TX]();
        }

        /// <summary>
        /// True as soon as any Deadly layer overlaps; the remaining layers are not checked.
        /// </summary>
        public bool CheckDeadlyCollision(PixCollidableObject entity, PixMask mask)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if(l.LayerType == ELayerType.Deadly)
                {
                    if (l.CheckCollision(entity, mask))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only Platform layers count as solid; Climbable, Water, Deadly and Trigger layers are
        /// tested by their own methods.
        /// </summary>
        public bool CheckCollision(PixCollidableObject entity, PixMask mask)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if (l.LayerType == ELayerType.Platform)
                {
                    if (l.CheckCollision(entity, mask))
                        return true;
                }
            }
            return false;
        }

        public bool CheckClimbableCollision(PixCollidableObject entity, PixMask mask)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if (l.LayerType == ELayerType.Climbable)
                {
                    if (l.CheckCollision(entity, mask))
                        return true;
                }
            }
            return false;
        }

        public bool CheckWaterCollision(PixCollidableObject entity, PixMask mask)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if (l.LayerType == ELayerType.Water)
                {
                    if (l.CheckCollision(entity, mask))
                        return true;
                }
            }
            return false;
        }

        public void AccumulateWaterCollision(PixCollidableObject entity, PixMask mask, ref float centerX, ref float centerY, ref int numPixels)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if (l.LayerType == ELayerType.Water)
                {
                    l.AccumulateCollisionCenter(entity, mask, ref centerX, ref centerY, ref numPixels);
                }
            }
        }

        /// <summary>
        /// Sums the touched pixels of all Platform layers and divides by their count to give the
        /// mean contact point.
        /// </summary>
        public void GetCollisionCenter(PixCollidableObject entity, PixelEngine.PixMask mask, out float centerX, out float centerY)
        {
            centerX = 0;
            centerY = 0;
            int numPixels = 0;

            AccumulateCollisionCenter(entity, mask, ref centerX, ref centerY, ref numPixels);

            centerX /= numPixels;
            centerY /= numPixels;
        }

        /// <summary>
        /// Adds to the caller's running sums rather than resetting them, so several sources can be
        /// combined, as Projectile does.
        /// </summary>
        public void AccumulateCollisionCenter(PixCollidableObject entity, PixelEngine.PixMask mask, ref float centerX, ref float centerY, ref int numPixels)
        {
            foreach (AscentTileLayer l in TileLayers)
            {
                if (l.LayerType == ELayerType.Platform)
                {
                    l.AccumulateCollisionCenter(entity, mask, ref centerX, ref centerY, ref numPixels);
                }
            }
        }

        public void SaveXml()
        {
        }
    }
}
