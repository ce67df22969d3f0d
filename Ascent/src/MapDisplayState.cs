/*
 * A map screen state. On Start it pauses the game unless the game is already paused, and it shows
 * a full-screen MapDisplay under an outline with a Close button. On Stop it resumes the game only
 * if it did the pausing. MapDisplay draws each visited room's image, placed so that row j = 0 is
 * at the bottom, plus a blinking player marker. Each draw first runs a measure-only pass for the
 * bounds of the visited rooms, then centres or clamps the scroll offsets, then draws. Scrolling is
 * enabled per axis only when the visited area overflows the view.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Ascent
{
    public class MapDisplayState : UIGameState
    {
        Dock dock;
        MapDisplay mapDisplay;
        /// <summary>
        /// Holds whether the game was already paused when the map opened, so Stop resumes only a
        /// pause that Start itself made.
        /// </summary>
        bool wasPaused = false;

        public MapDisplayState()
            : base()
        {
            // Start pauses the game, and Update is where MenuBack is polled to close the map.
            UpdateWhenPaused = true;
            DrawScene = false;

            dock = new Dock();
            dock.HorizontalAlignment = EHorizontalAlignment.Stretch;
            dock.VerticalAlignment = EVerticalAlignment.Stretch;

            mapDisplay = new MapDisplay() { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch };
            dock.Children.Add(mapDisplay);

            NinePatch outline = new NinePatch(PixGame.Instance.GetImage("MapOutline"));
            outline.HorizontalAlignment = EHorizontalAlignment.Stretch;
            outline.VerticalAlignment = EVerticalAlignment.Stretch;
            dock.Children.Add(outline);

            int hPad = PixGame.PixelScale * 3;
            int vPad = PixGame.PixelScale * 3;
            // On these store types the Close button is inset by 10% of the screen instead of three
            // pixel-scale units. For example, a 1280x720 screen gives hPad 128 and vPad 72.
            if (PixelEngine.AppStore.StoreType == PixelEngine.EAppStore.Amazon ||
                PixelEngine.AppStore.StoreType == PixelEngine.EAppStore.OuyaDev)
            {
                hPad = (int)(PixGame.Instance.ScreenWidth * 0.1f);
                vPad = (int)(PixGame.Instance.ScreenHeight * 0.1f);
            }

            dock.Children.Add(new DialogButton("MenuBack", "Close")
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                HorizontalPadding = hPad,
                VerticalAlignment = EVerticalAlignment.Top,
                VerticalPadding = vPad
            });



            Element = dock;
        }

        public override void Start()
        {
            base.Start();

            wasPaused = PixGame.Instance.Paused;

            if (!wasPaused)
                PixGame.Instance.PauseGame();

            mapDisplay.CenterOnPlayer();
        }

        public override void Stop()
        {
            base.Stop();

            if (!wasPaused)
                PixGame.Instance.ResumeGame();

            // Clears pressed inputs on the way out, so a press handled here, such as MenuBack, is
            // not read again afterwards.
            PixGame.InputManager.ClearPressed();
        }

        void Close()
        {
            PixGame.Instance.PlaySound("MenuBack");
            PixGame.Instance.PopGameState();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (PixGame.InputManager.WasClicked("MenuBack"))
            {
                Close();
            }
        }
    }

    public class MapDisplay : UIElement
    {
        PixImage fogOfWarImage;
        PixImage playerImage;

        /// <summary>
        /// playerX/playerY hold the marker position in map pixels, relative to the map origin.
        /// minX..maxY are the bounds of the visited rooms in the same space, recomputed on every
        /// DoDraw pass.
        /// </summary>
        float playerX, playerY;
        float minX, maxX, minY, maxY;
        PixImage[,] mapImages;
        Rectangle srcRect, destRect;
        float mapXOffset = 0;
        float mapYOffset = 0;
        /// <summary>
        /// Map pixels per tile. The room images are drawn at scale / PixelScale, which is 2.
        /// </summary>
        int scale = PixGame.PixelScale * 2;
        bool needCenter = true;
        bool allowMoveX = false;
        bool allowMoveY = false;

        public MapDisplay()
        {
            fogOfWarImage = PixGame.Instance.GetImage("FogOfWar");
            playerImage = PixGame.Instance.GetImage("PlayerMapMarker");

            mapImages = new PixImage[AscentGame.Instance.Rooms.GetLength(0), AscentGame.Instance.Rooms.GetLength(1)];
            for (int i = 0; i < AscentGame.Instance.Rooms.GetLength(0); i++)
            {
                for (int j = 0; j < AscentGame.Instance.Rooms.GetLength(1); j++)
                {
                    mapImages[i, j] = PixGame.Instance.GetImage("Map-" + i + "-" + j);
                }
            }
        }

        public void CenterOnPlayer()
        {
            needCenter = true;
        }

        void CalculatePlayerPosition()
        {
            int x = (int)(InGameState.Instance.Player.MidX / AscentGame.TileSize);
            int y = (int)(InGameState.Instance.Player.MidY / AscentGame.TileSize);

            // Converts the tile position to map pixels: the room offset plus the tile offset,
            // shifted back two tiles. The room row is flipped as in DoDraw, but the tile y within
            // the room is not. For example, with scale 4, TileWidth 20, RoomX 1 and tile x 5, the
            // result is 80 + 20 - 8 = 92.
            playerX = (AscentGame.Instance.RoomX * AscentGame.TileWidth) * scale + x * scale - scale * 2;
            playerY = ((AscentGame.Instance.Rooms.GetLength(1) - AscentGame.Instance.RoomY - 1) * AscentGame.TileHeight) * scale + y * scale - scale * 2;
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            // Only axes that overflow the view move, and the Move gesture is consumed even when
            // neither axis can move.
            if (gesture.GestureType == EPixGestureType.Move)
            {
                if (allowMoveX)
                    mapXOffset += gesture.Delta.X;
                if (allowMoveY)
                    mapYOffset += gesture.Delta.Y;
                return true;
            }
            return false;
        }
        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (allowMoveX)
            {
                // The look axes scroll at 300 map pixels per second, scaled by frame time. The Y
                // axis is subtracted, so its sign is opposite to X.
                mapXOffset += PixGame.InputManager.GetAxis("LookLeftRight") * PixGame.Instance.SecondsElapsed * 300.0f;
            }
            if (allowMoveY)
            {
                mapYOffset -= PixGame.InputManager.GetAxis("LookUpDown") * PixGame.Instance.SecondsElapsed * 300.0f;
            }
        }

        protected override void DrawContents()
        {
            // The first pass only measures the bounds, because the centring and clamping below
            // need them before anything is drawn.
            DoDraw(true);

            if (needCenter)
            {
                // Centres the visited box as offset = (view size - box size) / 2 - box min. For
                // example, a view width of 400 and a box spanning 80..240 give 40, so the box is
                // drawn at 120..280.
                mapXOffset = (ContentLayout.Width - (maxX - minX)) / 2 - minX;
                mapYOffset = (ContentLayout.Height - (maxY - minY)) / 2 - minY;

                allowMoveX = false;
                allowMoveY = false;
                // This holds only when the box is wider than the view. Scrolling is then allowed,
                // and the offset is shifted so the marker keeps 7 tiles of space on the left and
                // 10 on the right. If both margins cannot fit, the right-side adjustment runs last
                // and wins.
                if (mapXOffset < -minX)
                {
                    allowMoveX = true;
                    float x = playerX - scale*7 + mapXOffset;
                    if (x < 0)
                    {
                        mapXOffset += -x;
                    }
                    x = playerX + scale*10 + mapXOffset;
                    if (x > ContentLayout.Width)
                    {
                        mapXOffset -= (x - ContentLayout.Width);
                    }
                }
                if (mapYOffset < -minY)
                {
                    allowMoveY = true;
                    float y = playerY - scale * 7 + mapYOffset;
                    if (y < 0)
                    {
                        mapYOffset += -y;
                    }
                    y = playerY + scale * 10 + mapYOffset;
                    if (y > ContentLayout.Height)
                    {
                        mapYOffset -= (y - ContentLayout.Height);
                    }
                }

                needCenter = false;
            }

            // Runs every frame, so scrolling never moves the box's left edge right of the view's
            // left edge, or its right edge left of the view's right edge.
            if (allowMoveX)
            {
                if (mapXOffset > -minX)
                {
                    mapXOffset = -minX;
                }
                else if (ContentLayout.Width - mapXOffset > maxX)
                {
                    mapXOffset = ContentLayout.Width - maxX;
                }
            }
            if (allowMoveY)
            {
                if (mapYOffset > -minY)
                {
                    mapYOffset = -minY;
                }
                else if (ContentLayout.Height - mapYOffset > maxY)
                {
                    mapYOffset = ContentLayout.Height - maxY;
                }
            }

            // The second pass draws with the clamped offsets.
            DoDraw(false);

            base.DrawContents();
        }

        private void DoDraw(bool calculateOnly)
        {
            float depth = .6f;
            int xOffset = (int)(ContentLayout.Offset.X + this.mapXOffset);
            int yOffset = (int)(ContentLayout.Offset.Y + this.mapYOffset);
            // The bounds are reset on every pass; with no visited room they stay at the float
            // extremes.
            minX = float.MaxValue;
            maxX = float.MinValue;
            minY = float.MaxValue;
            maxY = float.MinValue;
            for (int i = 0; i < AscentGame.Instance.Rooms.GetLength(0); i++)
            {
                for (int j = 0; j < AscentGame.Instance.Rooms.GetLength(1); j++)
                {
                    Room r = AscentGame.Instance.Rooms[i, j];
                    if (r != null && r.Visited)
                    {
                        int dX = xOffset + i * AscentGame.TileWidth * scale;
                        int dY = yOffset + (AscentGame.Instance.Rooms.GetLength(1) - j - 1) * AscentGame.TileHeight * scale;
                        // srcRect is the room's rectangle in map space without the scroll offsets.
                        // Bounds are measured from it, and the draw position adds the offsets.
                        srcRect = new Rectangle(i * AscentGame.TileWidth * scale, (AscentGame.Instance.Rooms.GetLength(1) - j - 1) * AscentGame.TileHeight * scale, AscentGame.TileWidth * scale, AscentGame.TileHeight * scale);
                        if (calculateOnly)
                        {
                            minX = Math.Min(srcRect.X, minX);
                            maxX = Math.Max(srcRect.Right, maxX);
                            minY = Math.Min(srcRect.Y, minY);
                            maxY = Math.Max(srcRect.Bottom, maxY);
                        }
                        else
                        {
                            destRect = srcRect;
                            destRect.X += xOffset;
                            destRect.Y += yOffset;
                            PixGame.Instance.Scene.DrawImageAbsolute(mapImages[i, j], destRect.X, destRect.Y, depth, PixColor.White, scale / PixGame.PixelScale);
                        }
                    }
                }
            }

            CalculatePlayerPosition();
            if (!calculateOnly)
            {
                // The marker's alpha pulses between 0.2 and 0.8.
                float alpha = .5f + (float)Math.Sin(PixGame.Instance.TotalSecondsElapsed * 5.0f) * .3f;
                PixGame.Instance.Scene.DrawImageAbsolute(playerImage, xOffset + playerX, yOffset + playerY, depth, new PixColor(1.0f, 1.0f, 1.0f, alpha));
            }
        }
    }
}
