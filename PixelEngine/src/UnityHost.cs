using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

/// <summary>
/// The engine's Unity component: it sizes the game to the screen, starts it, feeds it Unity's
/// frames, touches and lifecycle messages, and draws what the game queues through
/// UnityEngine.Graphics.DrawTexture at the screen scale.
/// </summary>
public class UnityHost : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// One queued image draw: a rectangle of the image's own pixels into a rectangle of game pixels.
    /// </summary>
    private struct QueuedDraw
    {
        public PixImage Image;
        public Rectangle Source;
        public float X;
        public float Y;
        public float Width;
        public float Height;
        public PixColor Color;
        public float Depth;
        public bool Interface;
        public int Order;
    }

    /// <summary>
    /// What the host remembers of a finger between frames to make gestures from it.
    /// </summary>
    private class TouchTrack
    {
        public Vector2 Start;
        public Vector2 Last;
        public Vector2 Velocity;
        public float Seconds;
        public bool Dragging;
    }

    /// <summary>
    /// A touch that moves less than this many art pixels can still be a tap.
    /// </summary>
    private const float TapSlopArtPixels = 4;
    /// <summary>
    /// A tap is released within this time.
    /// </summary>
    private const float TapSeconds = 0.5f;
    /// <summary>
    /// A drag released faster than this (art pixels per second) is a flick.
    /// </summary>
    private const float FlickArtPixelsPerSecond = 200;

    private PixGame game;

    private List<QueuedDraw> draws = new List<QueuedDraw>();
    private bool drawingInterface = false;

    private Dictionary<int, TouchTrack> touchTracks = new Dictionary<int, TouchTrack>();

    /// <summary>
    /// Where the game's area starts on the screen, in game pixels (non-zero when the game was
    /// resized to a centred title-safe area).
    /// </summary>
    private float viewOffsetX = 0;
    private float viewOffsetY = 0;

    private bool isTrialMode;
    public bool IsTrialMode
    {
        get { return isTrialMode; }
        protected set { isTrialMode = value; }
    }

    private int screenWidth;
    /// <summary>
    /// The screen's width in game pixels (Screen.width / ScreenScale).
    /// </summary>
    public int ScreenWidth
    {
        get { return screenWidth; }
        private set { screenWidth = value; }
    }

    private int screenHeight;
    public int ScreenHeight
    {
        get { return screenHeight; }
        private set { screenHeight = value; }
    }

    /// <summary>
    /// Picks the whole-number screen scale that keeps the screen's long side at referenceSize game
    /// pixels or more (1 below that): scale = max(1, longSide / referenceSize), rounded down. A
    /// 1920x1080 screen with 960 gives scale 2 and a 960x540 game. width and height are the
    /// screen in game pixels.
    /// </summary>
    public void SetScreenScale(int referenceSize, out int width, out int height)
    {
        int longSide = Math.Max(UnityEngine.Screen.width, UnityEngine.Screen.height);
        int scale = Math.Max(1, longSide / referenceSize);

        PixGameBase.ScreenScale = scale;
        ScreenWidth = UnityEngine.Screen.width / scale;
        ScreenHeight = UnityEngine.Screen.height / scale;

        width = ScreenWidth;
        height = ScreenHeight;
    }//End method SetScreenScale

    public void StartGame(PixGame game)
    {
        this.game = game;
        game.GameHost = this;
        // Pixels per inch of the game's own pixels, which are ScreenScale screen pixels wide.
        game.ScreenPPI = (int)(UnityEngine.Screen.dpi / PixGameBase.ScreenScale);

        game.Initialize();
        game.LoadContent();
    }//End method StartGame

    /// <summary>
    /// Where PixGame.ResizeScreen puts the game's area on the screen, in game pixels.
    /// </summary>
    internal void SetViewOffset(float x, float y)
    {
        viewOffsetX = x;
        viewOffsetY = y;
    }//End method SetViewOffset

    /// <summary>
    /// PixGame.Draw calls this before the user interface draws: interface draws come after every
    /// scene draw and keep their call order (parents before children), since their depths are
    /// element IDs that don't follow the element tree.
    /// </summary>
    internal void BeginInterfaceDraws()
    {
        drawingInterface = true;
    }//End method BeginInterfaceDraws

    #region Unity messages

    private void Update()
    {
        if (game == null) return;

        float secondsElapsed = UnityEngine.Time.deltaTime;

        PixGameBase.InputManager.Update(secondsElapsed);

        foreach (UnityEngine.Touch unityTouch in UnityEngine.Input.touches)
        {
            PixTouch touch = PixTouch.FromUnityTouch(unityTouch);
            // FromUnityTouch measures from the game's size; the game's area may be a centred part
            // of the screen.
            touch.Position.X -= viewOffsetX;
            touch.Position.Y += (ScreenHeight - viewOffsetY) - game.ScreenHeight;

            game.UserInterface.HandleTouch(touch);
            MakeGestures(touch, secondsElapsed);
        }

        game.Update(secondsElapsed);
    }//End method Update

    /// <summary>
    /// Unity calls OnGUI for layout and input events too; the game draws once, in the repaint.
    /// </summary>
    private void OnGUI()
    {
        if (game == null || UnityEngine.Event.current.type != UnityEngine.EventType.Repaint) return;

        draws.Clear();
        drawingInterface = false;

        game.Draw();

        if (!PixGameBase.SuppressDepthSort)
        {
            draws.Sort(CompareDraws);
        }

        float scale = PixGameBase.ScreenScale;
        foreach (QueuedDraw draw in draws)
        {
            UnityEngine.Texture2D texture = draw.Image.Texture;
            float textureWidth = texture.width;
            float textureHeight = texture.height;

            // Sub-images sit at XOffset/YOffset (top-left origin) in the texture; Unity's source
            // rectangle is normalized with a bottom-left origin.
            float left = draw.Image.XOffset + draw.Source.X;
            float top = draw.Image.YOffset + draw.Source.Y;
            UnityEngine.Rect source = new UnityEngine.Rect(
                left / textureWidth,
                1f - (top + draw.Source.Height) / textureHeight,
                draw.Source.Width / textureWidth,
                draw.Source.Height / textureHeight);

            UnityEngine.Rect screen = new UnityEngine.Rect(
                (draw.X + viewOffsetX) * scale,
                (draw.Y + viewOffsetY) * scale,
                draw.Width * scale,
                draw.Height * scale);

            // Colours are plain (not premultiplied): the alpha fades, RGB tints. Unity's neutral
            // tint is 0.5.
            UnityEngine.Color tint = new UnityEngine.Color(
                draw.Color.R / 255f * 0.5f,
                draw.Color.G / 255f * 0.5f,
                draw.Color.B / 255f * 0.5f,
                draw.Color.A / 255f * 0.5f);

            UnityEngine.Graphics.DrawTexture(screen, texture, source, 0, 0, 0, 0, tint);
        }
    }//End method OnGUI

    private void OnApplicationPause(bool pauseStatus)
    {
        if (game != null && pauseStatus)
        {
            game.LostControl();
        }
    }//End method OnApplicationPause

    private void OnApplicationFocus(bool hasFocus)
    {
        if (game != null && !hasFocus)
        {
            game.LostControl();
        }
    }//End method OnApplicationFocus

    private void OnApplicationQuit()
    {
        if (game != null)
        {
            game.Exiting();
        }
    }//End method OnApplicationQuit

    #endregion Unity messages

    #region Gestures

    /// <summary>
    /// Tap: pressed and released within TapSeconds without moving more than the slop. Move: each
    /// frame a touch drags (past the slop), Delta = movement since the last frame. Flick: a drag
    /// released fast, Delta = its velocity in game pixels per second. Positions are game pixels.
    /// </summary>
    private void MakeGestures(PixTouch touch, float secondsElapsed)
    {
        TouchTrack track;

        if (touch.TouchState == EPixTouchState.Pressed)
        {
            track = new TouchTrack();
            track.Start = touch.Position;
            track.Last = touch.Position;
            touchTracks[touch.TouchID] = track;
            return;
        }

        if (!touchTracks.TryGetValue(touch.TouchID, out track))
            return;

        if (touch.TouchState == EPixTouchState.Invalid)
        {
            touchTracks.Remove(touch.TouchID);
            return;
        }

        track.Seconds += secondsElapsed;
        Vector2 delta = touch.Position - track.Last;
        track.Last = touch.Position;

        if (delta != Vector2.Zero && secondsElapsed > 0)
        {
            track.Velocity = delta / secondsElapsed;
        }
        else if (touch.TouchState == EPixTouchState.Held)
        {
            track.Velocity = Vector2.Zero;
        }

        if (!track.Dragging && Vector2.Distance(touch.Position, track.Start) > TapSlopArtPixels * PixGame.PixelScale)
        {
            track.Dragging = true;
        }

        if (track.Dragging && delta != Vector2.Zero)
        {
            SendGesture(EPixGestureType.Move, touch.Position, delta);
        }

        if (touch.TouchState == EPixTouchState.Released)
        {
            touchTracks.Remove(touch.TouchID);

            if (!track.Dragging && track.Seconds <= TapSeconds)
            {
                SendGesture(EPixGestureType.Tap, touch.Position, Vector2.Zero);
            }
            else if (track.Dragging && track.Velocity.Length() >= FlickArtPixelsPerSecond * PixGame.PixelScale)
            {
                SendGesture(EPixGestureType.Flick, touch.Position, track.Velocity);
            }
        }
    }//End method MakeGestures

    private void SendGesture(EPixGestureType type, Vector2 position, Vector2 delta)
    {
        PixGesture gesture = new PixGesture();
        gesture.GestureType = type;
        gesture.Position = position;
        gesture.Delta = delta;
        game.UserInterface.HandleGesture(gesture);
    }//End method SendGesture

    #endregion Gestures

    #region Drawing

    /// <summary>
    /// Scene draws first, back to front: a higher depth is further back (the sky is 1, text in front
    /// of its bubble is lower), so it is drawn earlier; equal depths keep their call order.
    /// Interface draws follow in call order.
    /// </summary>
    private static int CompareDraws(QueuedDraw a, QueuedDraw b)
    {
        if (a.Interface != b.Interface)
            return a.Interface ? 1 : -1;

        if (!a.Interface && a.Depth != b.Depth)
            return b.Depth.CompareTo(a.Depth);

        return a.Order.CompareTo(b.Order);
    }//End method CompareDraws

    private void Queue(PixImage image, Rectangle source, float x, float y, float width, float height, float depth, PixColor color)
    {
        // A source larger than a one-pixel-wide image (e.g. the white pixel stretched over a
        // background) samples that pixel; keep the source inside the image.
        source.X = Math.Max(0, Math.Min(source.X, image.Width - 1));
        source.Y = Math.Max(0, Math.Min(source.Y, image.Height - 1));
        source.Width = Math.Min(source.Width, image.Width - source.X);
        source.Height = Math.Min(source.Height, image.Height - source.Y);

        QueuedDraw draw = new QueuedDraw();
        draw.Image = image;
        draw.Source = source;
        // Whole game pixels keep the pixel art on the pixel grid.
        draw.X = (float)Math.Floor(x);
        draw.Y = (float)Math.Floor(y);
        draw.Width = width;
        draw.Height = height;
        draw.Color = color;
        draw.Depth = depth;
        draw.Interface = drawingInterface;
        draw.Order = draws.Count;
        draws.Add(draw);
    }//End method Queue

    public void DrawImage(PixImage image, float depth, ref Rectangle destRect, PixColor color)
    {
        Queue(image, new Rectangle(0, 0, image.Width, image.Height),
            destRect.X, destRect.Y, destRect.Width, destRect.Height, depth, color);
    }

    public void DrawImage(PixImage image, float x, float y, float depth, PixColor color)
    {
        Queue(image, new Rectangle(0, 0, image.Width, image.Height),
            x, y, image.Width, image.Height, depth, color);
    }

    public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale)
    {
        Queue(image, new Rectangle(0, 0, image.Width, image.Height),
            x, y, image.Width * scale, image.Height * scale, depth, color);
    }

    public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
    {
        Queue(image, srcRect, x, y, srcRect.Width * scale, srcRect.Height * scale, depth, color);
    }

    public void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
    {
        Queue(image, srcRect, destRect.X, destRect.Y, destRect.Width, destRect.Height, depth, color);
    }

    #endregion Drawing
}//End class UnityHost
