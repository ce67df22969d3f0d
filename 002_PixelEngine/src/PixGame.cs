using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public class PixGame : PixGameBase
    {
        public static PixGame Instance { get; private set; }
        public static int PixelScale { get; set; }

        protected bool paused;

        public PixGame(int screenWidth, int screenHeight)
        {
            Instance = this;
        }

        public virtual void Initialize() { }
        public virtual void LoadContent() { }
        public virtual void Update(float secondsElapsed) { }
        public virtual void Draw() { }
        public virtual void LostControl() { }
        public virtual void GamePurchased() { }
        public virtual void UserSignedIn() { }
        public virtual void UserSigningOut() { }
        public virtual void UserSignedOut() { }
        public virtual void Exiting() { }
        public virtual bool RumbleEnabled { get; set; }
        public virtual float MasterVolume { get; set; }

        public UnityHost GameHost { get; set; }
        public PixPixelScene Scene { get; private set; }
        public PixUI UserInterface { get; private set; }
        public int ScreenWidth { get; private set; }
        public int ScreenHeight { get; private set; }
        public int ScreenPPI { get; set; }
        public float CameraX { get; set; }
        public float CameraY { get; set; }
        public float SecondsElapsed { get; private set; }
        public float TotalSecondsElapsed { get; private set; }
        public PixImage SingleWhitePixelImage { get; private set; }
        public bool IsTrialMode { get { throw new NotImplementedException(); } }
        public bool Paused { get { return paused; } }
        public PixGameState CurrentGameState { get { throw new NotImplementedException(); } }
        public bool MusicEnabled { get; set; }

        public string DefaultImagePath { get; set; }
        public string DefaultFontPath { get; set; }
        public string DefaultSoundPath { get; set; }
        public string DefaultMusicPath { get; set; }

        public void ResizeScreen(int width, int height, bool flag) { throw new NotImplementedException(); }
        public void AddGameState(string name, PixGameState state) { throw new NotImplementedException(); }
        public void SetGameState(string name) { throw new NotImplementedException(); }
        public void PushGameState(string name, bool flag) { throw new NotImplementedException(); }
        public void PopGameState() { throw new NotImplementedException(); }
        public void PauseGame() { throw new NotImplementedException(); }
        public void ResumeGame() { throw new NotImplementedException(); }
        public void Suspend() { throw new NotImplementedException(); }
        public void Exit() { throw new NotImplementedException(); }
        public void AddObject(PixObject obj) { throw new NotImplementedException(); }
        public void RemoveObject(PixObject obj) { throw new NotImplementedException(); }
        public void RemoveAllObjects() { throw new NotImplementedException(); }
        public OrderedThreadSafeList<PixCollidableObject> GetCollisionGroup(string name) { throw new NotImplementedException(); }
        public void OpenUrl(string url) { throw new NotImplementedException(); }
        public void ShowWebsite() { throw new NotImplementedException(); }

        public object DeserializeXml(string path, Type type) { throw new NotImplementedException(); }
        public void LoadImageManifest(ImageManifest manifest) { throw new NotImplementedException(); }
        public PixImage GetImage(string name) { throw new NotImplementedException(); }
        public PixFont AddFont(string name, PixFont font) { throw new NotImplementedException(); }
        public PixFont AddFont(string name, string assetName) { throw new NotImplementedException(); }
        public PixFont GetFont(string name) { throw new NotImplementedException(); }
        public PixFont DefaultFont { get; set; }

        public void AddSound(string name) { throw new NotImplementedException(); }
        public void AddMusic(string name) { throw new NotImplementedException(); }
        public void PlaySound(string name) { throw new NotImplementedException(); }
        public void PlaySound(string name, float volume) { throw new NotImplementedException(); }
        public PixSoundInstance StartSound(string name, bool loop) { throw new NotImplementedException(); }
        public void PlayBackgroundMusic(string name) { throw new NotImplementedException(); }
        public void PlayBackgroundMusic(string name, float volume, float fadeSeconds) { throw new NotImplementedException(); }
        public void StopBackgroundMusic() { throw new NotImplementedException(); }
    }//End class PixGame
}
