using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// The game root: owns the scene, the user interface, the stack of game states, the loaded
    /// content (images, fonts, sounds, music) and the pause count. UnityHost drives it: StartGame
    /// sets GameHost and calls Initialize and LoadContent, then each frame Update and Draw.
    /// </summary>
    public class PixGame : PixGameBase
    {
        private static PixGame instance;
        public static PixGame Instance
        {
            get { return instance; }
            private set { instance = value; }
        }

        private static int pixelScale = 1;
        public static int PixelScale
        {
            get { return pixelScale; }
            set { pixelScale = value; }
        }

        /// <summary>
        /// True while at least one PauseGame has not been matched by a ResumeGame.
        /// </summary>
        protected bool paused;
        private int pauseCount = 0;

        private Dictionary<string, PixGameState> gameStates = new Dictionary<string, PixGameState>();
        /// <summary>
        /// The started states, bottom first; the last one is the current state.
        /// </summary>
        private List<PixGameState> stateStack = new List<PixGameState>();
        /// <summary>
        /// States pushed with stopCurrent, which get Start again when they come back on top.
        /// </summary>
        private List<PixGameState> stoppedStates = new List<PixGameState>();
        /// <summary>
        /// True while the current state's transition has not finished.
        /// </summary>
        private bool transitioning = false;

        private Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
        private Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();
        private Dictionary<string, PixSound> sounds = new Dictionary<string, PixSound>();
        private Dictionary<string, PixSound> music = new Dictionary<string, PixSound>();

        private PixSoundInstance musicInstance;
        private string musicName;
        private float musicVolume;
        private float musicFadeSeconds;
        private float musicFadeSecondsSoFar;

        public PixGame(int screenWidth, int screenHeight)
        {
            Instance = this;

            InputManager = new PixInputManager();
            Random = new PixRandom();

            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;

            SingleWhitePixelImage = PixImage.FromColorData(new PixColor[] { PixColor.White }, 1, 1);
        }//End constructor

        #region Hooks

        /// <summary>
        /// Builds the scene and the user interface. They are made here rather than in the
        /// constructor because a scene keeps the GameHost, which StartGame sets only after the game
        /// is constructed.
        /// </summary>
        public virtual void Initialize()
        {
            Scene = new PixPixelScene();
            UserInterface = new PixUI(0, 0, ScreenWidth, ScreenHeight);
        }//End method Initialize

        public virtual void LoadContent()
        {
        }//End method LoadContent

        /// <summary>
        /// The user interface updates first, so a dialog or menu that takes an input clears it
        /// before the state sees it; then the current state (unless paused and it doesn't update
        /// when paused), then the scene unless paused.
        /// </summary>
        public virtual void Update(float secondsElapsed)
        {
            SecondsElapsed = secondsElapsed;
            TotalSecondsElapsed += secondsElapsed;

            UpdateMusic(secondsElapsed);

            UserInterface.Update(secondsElapsed);

            PixGameState state = CurrentGameState;
            if (state != null && (!paused || state.UpdateWhenPaused))
            {
                if (transitioning)
                {
                    transitioning = state.UpdateTransitionInternal(secondsElapsed);
                }

                state.Update(secondsElapsed);
            }

            if (!paused)
            {
                Scene.Update(secondsElapsed);
            }
        }//End method Update

        /// <summary>
        /// When the current state shows the scene, the scene draws and then every state from the
        /// bottom up (the states below make the world the scene shows); otherwise only the current
        /// state draws. The user interface draws last, over all of it.
        /// </summary>
        public virtual void Draw()
        {
            PixGameState current = CurrentGameState;

            if (current == null || current.DrawScene)
            {
                Scene.Draw();

                // By index, so a draw that changes the stack doesn't break the loop.
                for (int i = 0; i < stateStack.Count; i++)
                {
                    DrawState(stateStack[i]);
                }
            }
            else
            {
                DrawState(current);
            }

            GameHost.BeginInterfaceDraws();
            UserInterface.Draw();

            if (current != null)
            {
                current.PostDraw();
            }
        }//End method Draw

        private void DrawState(PixGameState state)
        {
            state.Render();
            state.DrawImages();
            state.DrawImmediate();
        }//End method DrawState

        public virtual void LostControl()
        {
        }//End method LostControl

        public virtual void GamePurchased()
        {
        }//End method GamePurchased

        public virtual void UserSignedIn()
        {
        }//End method UserSignedIn

        public virtual void UserSigningOut()
        {
        }//End method UserSigningOut

        public virtual void UserSignedOut()
        {
        }//End method UserSignedOut

        public virtual void Exiting()
        {
        }//End method Exiting

        private bool rumbleEnabled = true;
        public virtual bool RumbleEnabled
        {
            get { return rumbleEnabled; }
            set { rumbleEnabled = value; }
        }

        private float masterVolume = 1f;
        /// <summary>
        /// Scales every sound and the music, 0 to 1.
        /// </summary>
        public virtual float MasterVolume
        {
            get { return masterVolume; }
            set
            {
                masterVolume = value;
                ApplyMusicVolume();
            }
        }

        #endregion Hooks

        #region Properties

        private UnityHost gameHost;
        public UnityHost GameHost
        {
            get { return gameHost; }
            set { gameHost = value; }
        }

        private PixPixelScene scene;
        public PixPixelScene Scene
        {
            get { return scene; }
            private set { scene = value; }
        }

        private PixUI userInterface;
        public PixUI UserInterface
        {
            get { return userInterface; }
            private set { userInterface = value; }
        }

        private int screenWidth;
        public int ScreenWidth
        {
            get { return screenWidth; }
        }

        private int screenHeight;
        public int ScreenHeight
        {
            get { return screenHeight; }
        }

        private int screenPPI;
        /// <summary>
        /// Screen pixels per inch, from Unity's Screen.dpi (set by UnityHost.StartGame).
        /// </summary>
        public int ScreenPPI
        {
            get { return screenPPI; }
            set { screenPPI = value; }
        }

        private float cameraX;
        public float CameraX
        {
            get { return cameraX; }
            set { cameraX = value; }
        }

        private float cameraY;
        public float CameraY
        {
            get { return cameraY; }
            set { cameraY = value; }
        }

        private float secondsElapsed;
        /// <summary>
        /// The length of the current frame.
        /// </summary>
        public float SecondsElapsed
        {
            get { return secondsElapsed; }
            private set { secondsElapsed = value; }
        }

        private float totalSecondsElapsed;
        /// <summary>
        /// Time since the game started, counting paused time too.
        /// </summary>
        public float TotalSecondsElapsed
        {
            get { return totalSecondsElapsed; }
            private set { totalSecondsElapsed = value; }
        }

        private PixImage singleWhitePixelImage;
        public PixImage SingleWhitePixelImage
        {
            get { return singleWhitePixelImage; }
            private set { singleWhitePixelImage = value; }
        }

        /// <summary>
        /// Only the host decides this; the game reads it.
        /// </summary>
        public bool IsTrialMode
        {
            get { return GameHost.IsTrialMode; }
        }

        public bool Paused
        {
            get { return paused; }
        }

        public PixGameState CurrentGameState
        {
            get { return stateStack.Count > 0 ? stateStack[stateStack.Count - 1] : null; }
        }

        private bool musicEnabled;
        public bool MusicEnabled
        {
            get { return musicEnabled; }
            set { musicEnabled = value; }
        }

        private string defaultImagePath;
        public string DefaultImagePath
        {
            get { return defaultImagePath; }
            set { defaultImagePath = value; }
        }

        private string defaultFontPath;
        public string DefaultFontPath
        {
            get { return defaultFontPath; }
            set { defaultFontPath = value; }
        }

        private string defaultSoundPath;
        public string DefaultSoundPath
        {
            get { return defaultSoundPath; }
            set { defaultSoundPath = value; }
        }

        private string defaultMusicPath;
        public string DefaultMusicPath
        {
            get { return defaultMusicPath; }
            set { defaultMusicPath = value; }
        }

        private PixFont defaultFont;
        public PixFont DefaultFont
        {
            get { return defaultFont; }
            set { defaultFont = value; }
        }

        #endregion Properties

        #region Screen

        /// <summary>
        /// Changes the game's size (the title-safe area). With center, the smaller game area is
        /// drawn in the middle of the host's screen; otherwise at its top left.
        /// </summary>
        public void ResizeScreen(int width, int height, bool center)
        {
            screenWidth = width;
            screenHeight = height;

            if (center)
            {
                GameHost.SetViewOffset((GameHost.ScreenWidth - width) / 2, (GameHost.ScreenHeight - height) / 2);
            }
            else
            {
                GameHost.SetViewOffset(0, 0);
            }

            UserInterface.Width = width;
            UserInterface.Height = height;
            UserInterface.NeedLayoutUpdate = true;
        }//End method ResizeScreen

        #endregion Screen

        #region Game states

        public void AddGameState(string name, PixGameState state)
        {
            state.Name = name;
            gameStates[name] = state;
        }//End method AddGameState

        /// <summary>
        /// Stops every state on the stack, the top one first, and starts the named one alone.
        /// </summary>
        public void SetGameState(string name)
        {
            PixGameState state = gameStates[name];

            while (stateStack.Count > 0)
            {
                PixGameState top = stateStack[stateStack.Count - 1];
                stateStack.RemoveAt(stateStack.Count - 1);

                // A state pushed over with stopCurrent was stopped already.
                if (!stoppedStates.Remove(top))
                {
                    top.Stop();
                }
                top.Suspended = false;
            }

            StartState(state);
        }//End method SetGameState

        /// <summary>
        /// Starts the named state over the current one. The current state stays started but
        /// Suspended (it neither updates nor gets Start again when it comes back); with stopCurrent
        /// it is stopped as well, and started again when the pushed state is popped.
        /// </summary>
        public void PushGameState(string name, bool stopCurrent)
        {
            PixGameState state = gameStates[name];
            PixGameState current = CurrentGameState;

            if (current != null)
            {
                current.Suspended = true;
                if (stopCurrent)
                {
                    current.Stop();
                    stoppedStates.Add(current);
                }
            }

            StartState(state);
        }//End method PushGameState

        /// <summary>
        /// Stops the current state and goes back to the one below, which is resumed: its
        /// ResumeAction runs (or it starts again if it was stopped by the push).
        /// </summary>
        public void PopGameState()
        {
            PixGameState top = CurrentGameState;
            stateStack.RemoveAt(stateStack.Count - 1);
            top.Stop();

            PixGameState below = CurrentGameState;
            if (below != null)
            {
                below.Suspended = false;
                // The state below has already finished its transition.
                transitioning = false;

                if (stoppedStates.Remove(below))
                {
                    below.Start();
                }

                if (below.ResumeAction != null)
                {
                    below.ResumeAction();
                }
            }
        }//End method PopGameState

        private void StartState(PixGameState state)
        {
            stateStack.Add(state);
            state.Suspended = false;
            state.BeginTransition();
            transitioning = true;
            state.Start();
        }//End method StartState

        #endregion Game states

        #region Pause and lifecycle

        /// <summary>
        /// Pauses nest: each PauseGame needs its own ResumeGame, so stacked popups keep the game
        /// paused until the last one closes.
        /// </summary>
        public void PauseGame()
        {
            pauseCount++;
            paused = true;
        }//End method PauseGame

        public void ResumeGame()
        {
            if (pauseCount > 0)
            {
                pauseCount--;
            }

            paused = pauseCount > 0;
        }//End method ResumeGame

        /// <summary>
        /// Unity has no call that sends the app to the background, so this does what losing
        /// control does (the game pauses itself) and leaves the rest to the platform.
        /// </summary>
        public void Suspend()
        {
            LostControl();
        }//End method Suspend

        public void Exit()
        {
            Exiting();
            Application.Quit();
        }//End method Exit

        public void OpenUrl(string url)
        {
            Application.OpenURL(url);
        }//End method OpenUrl

        public void ShowWebsite()
        {
            OpenUrl(WebsiteURL);
        }//End method ShowWebsite

        #endregion Pause and lifecycle

        #region Scene pass-through

        public void AddObject(PixObject obj)
        {
            Scene.AddObject(obj);
        }//End method AddObject

        public void RemoveObject(PixObject obj)
        {
            Scene.RemoveObject(obj);
        }//End method RemoveObject

        public void RemoveAllObjects()
        {
            Scene.RemoveAllObjects();
        }//End method RemoveAllObjects

        public OrderedThreadSafeList<PixCollidableObject> GetCollisionGroup(string name)
        {
            return Scene.GetCollisionGroup(name);
        }//End method GetCollisionGroup

        #endregion Scene pass-through

        #region Content

        /// <summary>
        /// Turns a content path as the code writes it ("Levels\\Intro.xml") into a Resources path
        /// ("Levels/Intro"): forward slashes, no extension.
        /// </summary>
        private static string ResourcePath(string path)
        {
            path = path.Replace('\\', '/');

            int slash = path.LastIndexOf('/');
            int dot = path.LastIndexOf('.');
            if (dot > slash)
            {
                path = path.Substring(0, dot);
            }

            return path;
        }//End method ResourcePath

        private static string Combine(string folder, string name)
        {
            return string.IsNullOrEmpty(folder) ? name : folder + "/" + name;
        }//End method Combine

        private static Texture2D LoadTexture(string path)
        {
            Texture2D texture = Resources.Load<Texture2D>(ResourcePath(path));
            // Point filtering and clamping keep the pixel art sharp, as PixImage.FromColorData does.
            texture.filterMode = FilterMode.Point;
            texture.wrapMode = TextureWrapMode.Clamp;
            return texture;
        }//End method LoadTexture

        public object DeserializeXml(string path, Type type)
        {
            TextAsset asset = Resources.Load<TextAsset>(ResourcePath(path));
            XmlSerializer serializer = new XmlSerializer(type);
            using (StringReader reader = new StringReader(asset.text))
            {
                return serializer.Deserialize(reader);
            }
        }//End method DeserializeXml

        /// <summary>
        /// Each entry is its own texture in DefaultImagePath, used at its UsedWidth x UsedHeight;
        /// each sprite sheet is one texture whose sprites become sub-images of it.
        /// </summary>
        public void LoadImageManifest(ImageManifest manifest)
        {
            foreach (ImageManifestEntry entry in manifest.Entries)
            {
                PixImage image = new PixImage(LoadTexture(Combine(DefaultImagePath, entry.ImageName)));
                image.Width = entry.UsedWidth;
                image.Height = entry.UsedHeight;
                images[entry.ImageName] = image;
            }

            foreach (ImageManifestSpriteSheet sheet in manifest.SpriteSheets)
            {
                PixImage sheetImage = new PixImage(LoadTexture(Combine(DefaultImagePath, sheet.SpriteSheetName)));

                foreach (ImageManifestSprite sprite in sheet.Sprites)
                {
                    PixImage image = new PixImage(sheetImage);
                    image.XOffset = sprite.XOffset;
                    image.YOffset = sprite.YOffset;
                    image.Width = sprite.Width;
                    image.Height = sprite.Height;
                    images[sprite.ImageName] = image;
                }
            }
        }//End method LoadImageManifest

        public PixImage GetImage(string name)
        {
            return images[name];
        }//End method GetImage

        /// <summary>
        /// Registers an already loaded font under another name.
        /// </summary>
        public PixFont AddFont(string name, PixFont font)
        {
            fonts[name] = font;
            return font;
        }//End method AddFont

        /// <summary>
        /// Loads a font from its glyph sheet; assetName is the path as given (e.g.
        /// "Fonts\\04b25-2"), not put under DefaultFontPath.
        /// </summary>
        public PixFont AddFont(string name, string assetName)
        {
            PixFont font = new PixFont(new PixImage(LoadTexture(assetName)));
            fonts[name] = font;
            return font;
        }//End method AddFont

        public PixFont GetFont(string name)
        {
            return fonts[name];
        }//End method GetFont

        #endregion Content

        #region Sound and music

        public void AddSound(string name)
        {
            AudioClip clip = Resources.Load<AudioClip>(ResourcePath(Combine(DefaultSoundPath, name)));
            sounds[name] = new PixSound(name, new SoundEffect(clip));
        }//End method AddSound

        public void AddMusic(string name)
        {
            AudioClip clip = Resources.Load<AudioClip>(ResourcePath(Combine(DefaultMusicPath, name)));
            music[name] = new PixSound(name, new SoundEffect(clip));
        }//End method AddMusic

        public void PlaySound(string name)
        {
            PlaySound(name, 1f);
        }//End method PlaySound

        public void PlaySound(string name, float volume)
        {
            sounds[name].Play(volume * MasterVolume);
        }//End method PlaySound

        /// <summary>
        /// Starts a sound that the caller can stop, optionally looping.
        /// </summary>
        public PixSoundInstance StartSound(string name, bool loop)
        {
            PixSoundInstance soundInstance = sounds[name].CreateInstance();
            soundInstance.SetVolume(MasterVolume);
            soundInstance.Play(loop);
            return soundInstance;
        }//End method StartSound

        public void PlayBackgroundMusic(string name)
        {
            PlayBackgroundMusic(name, 1f, 0f);
        }//End method PlayBackgroundMusic

        /// <summary>
        /// Plays one looping track at a time. The track playing now stops at once; the new one fades
        /// in from silence to volume over fadeSeconds. Asking for the track already playing does
        /// nothing.
        /// </summary>
        public void PlayBackgroundMusic(string name, float volume, float fadeSeconds)
        {
            if (!MusicEnabled || name == musicName)
                return;

            PixSound track = music[name];

            StopBackgroundMusic();

            musicName = name;
            musicVolume = volume;
            musicFadeSeconds = fadeSeconds;
            musicFadeSecondsSoFar = 0;

            musicInstance = track.CreateInstance();
            ApplyMusicVolume();
            musicInstance.Play(true);
        }//End method PlayBackgroundMusic

        public void StopBackgroundMusic()
        {
            if (musicInstance != null)
            {
                musicInstance.Stop();
                musicInstance = null;
            }

            musicName = null;
        }//End method StopBackgroundMusic

        private void UpdateMusic(float secondsElapsed)
        {
            if (musicInstance != null && musicFadeSecondsSoFar < musicFadeSeconds)
            {
                musicFadeSecondsSoFar += secondsElapsed;
                ApplyMusicVolume();
            }
        }//End method UpdateMusic

        private void ApplyMusicVolume()
        {
            if (musicInstance == null)
                return;

            float fade = 1f;
            if (musicFadeSecondsSoFar < musicFadeSeconds)
            {
                fade = musicFadeSecondsSoFar / musicFadeSeconds;
            }

            musicInstance.SetVolume(musicVolume * fade * MasterVolume);
        }//End method ApplyMusicVolume

        #endregion Sound and music
    }//End class PixGame
}
