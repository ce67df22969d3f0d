using System;
using Microsoft.Xna.Framework;
using PixelEngine;

public class UnityHost : UnityEngine.MonoBehaviour
{
    public bool IsTrialMode { get; set; }
    public int ScreenWidth { get; private set; }
    public int ScreenHeight { get; private set; }

    public void SetScreenScale(int referenceSize, out int width, out int height) { throw new NotImplementedException(); }
    public void StartGame(PixGame game) { throw new NotImplementedException(); }

    public void DrawImage(PixImage image, float depth, ref Rectangle destRect, PixColor color) { throw new NotImplementedException(); }
    public void DrawImage(PixImage image, float x, float y, float depth, PixColor color) { throw new NotImplementedException(); }
    public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale) { throw new NotImplementedException(); }
    public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale) { throw new NotImplementedException(); }
    public void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color) { throw new NotImplementedException(); }
}
