/*
 * Runs the playing state of the game. It owns the player, the backdrop, the particle systems, the
 * speech bubble, the chapter text, the popups and the touch controls. StartGame restores saved
 * abilities and a saved room, or begins in room (1,0). Each Update checks the menu keys, wraps the
 * player into a neighbouring room, moves the camera and ticks the speech, breath, particles and
 * room. Popups sit on a stack and pause the game while open. RestartGame clears objects and saved
 * state and then sets this state again.
 */
#region Using Statements
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using PixelEngine;
using TileLib;
#endregion

namespace Ascent
{
    public class InGameState : PixGameState
    {
        #region Static Reference
        /// <summary>
        /// Built on the first read of Instance and returned on every later read, so the
        /// constructor's UI and particle setup is shared.
        /// </summary>
        protected static InGameState instance;
		public static InGameState Instance
		{
			get {
				if (instance == null) {
					instance = new InGameState ();
				}
				return instance;
			}
		}
		#endregion
        #region Variables
        bool speechVisible = false;
        /// <summary>
        /// Seconds left before the bubble closes by itself; zero means it stays open until
        /// CloseText is called.
        /// </summary>
        float speechDisplayTime = 0.0f;
        /// <summary>
        /// Run by CloseText when the bubble closes.
        /// </summary>
        Action speechFinishAction = null;
        protected Player player;
        public Player Player { get { return player; } private set { player = value; } }
        /// <summary>
        /// Stays off during the intro so UpdateCamera leaves the camera alone; StartGame turns it
        /// on.
        /// </summary>
        protected bool cameraTracksPlayer = false;

        protected SmokeParticleSystem smoke;
        protected SpeechBubble speechBubble;
        /// <summary>
        /// Open popups with the newest on top; ClosePopup always removes the top one.
        /// </summary>
        protected Stack<UIElement> popups = new Stack<UIElement>();
        protected PopupBox popupbox;
        protected IntroSequence introSequence;
        Dock mainDock;
        protected ActionDisplay actionDisplay;
        protected BreathMeter breathMeter;

        protected PixBackdrop backdrop;
        public PixBackdrop Backdrop { get { return backdrop; } private set { backdrop = value; } }

        /// <summary>
        /// The camera target is kept as float so the small lerp steps can build up; the camera
        /// itself only receives whole pixels.
        /// </summary>
        protected float desiredX = 0;
        protected float desiredY = 0;

        /// <summary>
        /// Set by ShowActionContext and wiped at the end of each Update, so a caller must set it
        /// every frame to keep the text shown.
        /// </summary>
        protected string actionText;

        protected ChapterText chapterText;

        protected int numPopups = 0;

        bool inGame = false;
        public bool InGame { get { return inGame; } private set { inGame = value; } }

        /// <summary>
        /// Shifts from OffsetCamera, applied once by the next UpdateCamera and then zeroed.
        /// </summary>
        protected float cameraXOffset = 0;
        protected float cameraYOffset = 0;
        /// <summary>
        /// When true, the next tracking UpdateCamera jumps straight to the player and then clears
        /// the flag.
        /// </summary>
        protected bool forceCameraCenter = true;
        public bool ForceCameraCenter { get { return forceCameraCenter; } set { forceCameraCenter = value; } }
        /// <summary>
        /// Lets an OffsetCamera shift take effect even on a frame with no look input.
        /// </summary>
        protected bool forceCameraOffset = false;
        public bool ForceCameraOffset { get { return forceCameraOffset; } set { forceCameraOffset = value; } }

        PixelParticleSystem pixelParticleSystem;
        public PixelParticleSystem PixelParticleSystem { get { return pixelParticleSystem; } private set { pixelParticleSystem = value; } }

        protected ButtonDock buttonDock;
        public ButtonDock ButtonDock { get { return buttonDock; } set { buttonDock = value; } }
        
        /// <summary>
        /// The getter truncates, so a Scale of 1.5 reads back as 1. The setter saves the value
        /// under ButtonScale and triggers a rescale and a layout pass.
        /// </summary>
        public int ButtonScale { get { return (int)DPad.Scale; } set { DPad.Scale = value; ButtonDock.UpdateScale (); PixSaveState.SetInt ("ButtonScale", value); PixGame.Instance.UserInterface.NeedLayoutUpdate = true; } }
		public bool SpeechVisible { get { return speechVisible; } }
		/// <summary>
		/// Layout is refreshed only when a button is shown, not when it is hidden.
		/// </summary>
		public bool ShootButtonVisible { get { return ButtonDock.ShootButton.Visible ; } set { ButtonDock.ShootButton.Visible = value; if (ButtonDock.ShootButton.Visible) PixGame.Instance.UserInterface.NeedLayoutUpdate = true; } }
		public bool ActionButtonVisible { get { return ButtonDock.ActionButton.Visible ; } set { ButtonDock.ActionButton.Visible = value; if (ButtonDock.ActionButton.Visible) PixGame.Instance.UserInterface.NeedLayoutUpdate = true; } }
        #endregion
        #region Constructor
        private InGameState()
        {
            // Load the backdrop image.
            Backdrop = new PixBackdrop(PixGame.Instance.GetImage("Sky"));
            Backdrop.Parallax = 0.8f;

            // Initialize the player.
            Player = new Player();

            // Initialize the speech bubble.
            speechBubble = new SpeechBubble();
            speechBubble.SetScene(PixGame.Instance.Scene);

            // Initialize the chapter text.
            chapterText = new ChapterText();
            chapterText.SetScene(PixGame.Instance.Scene);

            // Initialize the smoke particles.
            smoke = new SmokeParticleSystem();
            smoke.SetScene(PixGame.Instance.Scene);

            // Initialize the introduction.
            introSequence = new IntroSequence();

            // Initialize the pixel particle system.
            PixelParticleSystem = new PixelParticleSystem(PixGame.PixelScale, 256);
            PixelParticleSystem.SetScene(PixGame.Instance.Scene);

            // Add pixel particle types.
            PixelParticleSystem.AddParticleType("Pixel", new DeathParticle
            {
                Duration = 1.0f,
                DurationRand = 0.3f,
                DX = 0,
                DY = 0,
                VelocityRand = PixGame.PixelScale * 2,
                Gravity = PixGame.PixelScale * 50,
                Fade = true
            });
            PixelParticleSystem.AddParticleType("Geyser", new DeathParticle
            {
                Duration = 1.0f,
                DurationRand = 0.3f,
                DX = 0,
                DY = 0,
                VelocityRand = PixGame.PixelScale * 20,
                Gravity = PixGame.PixelScale * 30,
                Fade = true
            });

            // Initialize the user interface.
            mainDock = new Dock();

            // HUD inset from the top corners. It is five pixel scales, or a tenth of the screen on
            // iOS and Amazon builds, e.g. 48 on a screen 480 high.
            int actionPadX = PixGame.PixelScale * 5;
            int actionPadY = PixGame.PixelScale * 5;
            if (AppStore.StoreType == EAppStore.iOS ||
                AppStore.StoreType == EAppStore.Amazon)
            {
                actionPadX = (int)(PixGame.Instance.ScreenWidth * 0.1f);
                actionPadY = (int)(PixGame.Instance.ScreenHeight * 0.1f);
            }

            popupbox = new PopupBox();
            popupbox.HorizontalAlignment = EHorizontalAlignment.Center;
            popupbox.VerticalAlignment = EVerticalAlignment.Center;
            popupbox.Visible = false;
            mainDock.Children.Add(popupbox);

            actionDisplay = new ActionDisplay();
            actionDisplay.HorizontalAlignment = EHorizontalAlignment.Left;
            actionDisplay.VerticalAlignment = EVerticalAlignment.Top;
            actionDisplay.HorizontalPadding = actionPadX;
            actionDisplay.VerticalPadding = actionPadY;
            mainDock.Children.Add(actionDisplay);

            breathMeter = new BreathMeter();
            breathMeter.HorizontalAlignment = EHorizontalAlignment.Right;
            breathMeter.VerticalAlignment = EVerticalAlignment.Top;
            breathMeter.HorizontalPadding = actionPadX;
            breathMeter.VerticalPadding = actionPadY;
            breathMeter.Visible = false;
            mainDock.Children.Add(breathMeter);

            // The vertical stack holds the stretched, greedy overlay; on touch devices the button
            // dock comes after it.
            VerticalStack rightStack = new VerticalStack();
            rightStack.HorizontalAlignment = EHorizontalAlignment.Stretch;
            rightStack.VerticalAlignment = EVerticalAlignment.Stretch;
            mainDock.Children.Add(rightStack);

            ScreenOverlay overlay = new ScreenOverlay();
            overlay.HorizontalAlignment = EHorizontalAlignment.Stretch;
            overlay.VerticalAlignment = EVerticalAlignment.Stretch;
            overlay.Greedy = true;
            rightStack.Children.Add(overlay);
            if (PixGameBase.SupportsTouch) {
                // buttonDock exists only with touch support, and Start and StartGame check the
                // same flag before touching it.
                buttonDock = new ButtonDock();
                rightStack.Children.Add(buttonDock);
            }

            if (PixGameBase.SupportsTouch) {
                // The interrupt button is stretched over the whole main dock.
                TouchButton interruptButton = new TouchButton("Interrupt");
                interruptButton.HorizontalAlignment = EHorizontalAlignment.Stretch;
                interruptButton.VerticalAlignment = EVerticalAlignment.Stretch;
                mainDock.Children.Add(interruptButton);
            }
        }
        #endregion
        #region Methods
        public override void Start()
        {
            base.Start();

            // Resets to the intro: not in game and the camera not tracking, with a snap requested
            // for when tracking begins.
            InGame = false;

            ForceCameraCenter = true;
            cameraTracksPlayer = false;

            // Add the backdrop to the scene.
            PixGame.Instance.AddObject(Backdrop);

			// The main dock becomes both the UI root and the input target; ShowPopup later pushes
			// popups above it for input.
			PixGame.Instance.UserInterface.RootUIElement = mainDock;
			PixGame.Instance.UserInterface.ActiveInputUIElement = mainDock;

            PixGame.Instance.AddObject(introSequence);

            if (PixGameBase.SupportsTouch) {
                // Touch controls stay hidden until StartGame shows them.
                buttonDock.Visible = false;
            }
        }
        public void StartGame()
        {
            cameraTracksPlayer = true;

            // RestoreSave applies abilities and settings first, so they hold in both branches.
            bool hasSavedRoom = RestoreSave ();

            if (hasSavedRoom) {
                // Restore the checkpoint.
                Instance.Player.X = PixSaveState.GetInt ("CheckpointX");
                Instance.Player.Y = PixSaveState.GetInt ("CheckpointY");

                // Add the player.
                PixGame.Instance.AddObject (Instance.Player);
                Instance.Player.Enabled = true;

                SetRoom (PixSaveState.GetInt ("RoomX"), PixSaveState.GetInt ("RoomY"));

                // Resuming a save opens the pause menu over the restored room instead of playing
                // at once.
                PixGame.Instance.PushGameState ("PauseMenu", false);
            }
            else {
                PixGame.Instance.PlayBackgroundMusic ("Shimmer", 0.5f, 5.0f);

                // Move to the initial level.
                Instance.SetRoom (1, 0);
            }

            InGame = true;

            if (PixGameBase.SupportsTouch) {
                buttonDock.Visible = true;
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            }
        }
        public void ShowEnding() {
            // After the intro switches to its ending, the restart keeps progress, because
            // RestartGame(false) reloads the stored save instead of writing over it.
            introSequence.SwitchToEnding ();

            RestartGame (false);
        }
        public void RestartGame()
        {
            RestartGame (true);
        }
        public void RestartGame(bool deleteSave)
        {
            ForceCameraCenter = true;

            // All keys are cleared. With deleteSave the emptied state is saved; otherwise Load
            // brings the stored keys back.
            PixSaveState.DeleteAll();

            if (deleteSave) {
                PixSaveState.Save ();
            } else {
                PixSaveState.Load ();
            }

            // Remove the player from the game.
            player.Enabled = false;

            // The player is disabled before every object is removed. Then the room is deactivated
            // and cleared, and music, backdrop and particles are reset.
            PixGame.Instance.RemoveAllObjects();

            AscentGame.Instance.CurrentRoom.Deactivate ();
            AscentGame.Instance.ClearRoom();

            PixGame.Instance.StopBackgroundMusic();
            Backdrop.Image = PixGame.Instance.GetImage("Sky");

            smoke.Clear ();
            PixelParticleSystem.Clear ();

            // Each room resets its objects before InGame is set as the game state again.
            ResetRooms();
            PixGame.Instance.SetGameState("InGame");
        }
        public bool RestoreSave()
        {
            // Each ability is on exactly when its key is in the save, so an empty save turns all
            // six off.
            Player.CanDoubleJump = PixSaveState.HasKey("Boots");
            Player.CanClimb = PixSaveState.HasKey("Gloves");
            Player.CanShoot = PixSaveState.HasKey("Slingshot");
            Player.HasExtraBreath = PixSaveState.HasKey("Water");
            Player.CanFloat = PixSaveState.HasKey("Air");
            Player.CanStomp = PixSaveState.HasKey("Earth");

            // Restore user settings/preferences.
            AscentGame.Instance.RumbleEnabled = !PixSaveState.HasKey("RumbleEnabled") || PixSaveState.GetInt("RumbleEnabled") == 1;
            if (PixSaveState.HasKey("SoundVolume"))
                AscentGame.Instance.MasterVolume = PixSaveState.GetFloat("SoundVolume");
            // The title-safe percent falls back to 0.9 when none is saved, and only when screen
            // configuration is enabled.
            if (AscentGame.DoScreenConfiguration) {
                if (PixSaveState.HasKey ("TitleSafePercent")) 
                    AscentGame.Instance.SetTitleSafePercent(PixSaveState.GetFloat ("TitleSafePercent"));
                else
                    AscentGame.Instance.SetTitleSafePercent (0.9f);
            }

            // Story progress picks the version of room (1,0): King comes before FedBetsy, and with
            // neither key the initial version is used.
            if (PixSaveState.HasKey("King")) {
                AscentGame.Instance.Rooms[1, 0] = AscentGame.Instance.IntroRoomFinal;
            }
            else if (PixSaveState.HasKey("FedBetsy")) {
                AscentGame.Instance.Rooms[1, 0] = AscentGame.Instance.IntroRoom;
            }
            else {
                AscentGame.Instance.Rooms[1, 0] = AscentGame.Instance.IntroRoomInitial;
            }

            // Restore rooms visited.
            UpdateRoomsVisited();

            // Ensure a room is saved.
            if (PixSaveState.HasKey("RoomX"))
                return true;
            return false;
        }
        private void UpdateRoomsVisited() {
            // Each room present in the grid takes Visited from its "Room-x-y" key, which SetRoom
            // writes. Room (2,3), for example, reads "Room-2-3", and rooms with no key are marked
            // unvisited.
            for (int x = 0; x < AscentGame.Instance.Rooms.GetLength(0); x++) {
                for (int y = 0; y < AscentGame.Instance.Rooms.GetLength(1); y++) {
                    if (AscentGame.Instance.Rooms[x, y] != null) {
                        if (PixSaveState.HasKey("Room-" + x + "-" + y))
                            AscentGame.Instance.Rooms[x, y].Visited = true;
                        else
                            AscentGame.Instance.Rooms[x, y].Visited = false;
                    }
                }
            }
        }
        private void ResetRooms() {
            for (int x = 0; x < AscentGame.Instance.Rooms.GetLength(0); x++) {
                for (int y = 0; y < AscentGame.Instance.Rooms.GetLength(1); y++) {
                    if (AscentGame.Instance.Rooms[x, y] != null) {
                        AscentGame.Instance.Rooms[x, y].ResetObjects();
                    }
                }
            }
        }
        public void SetRoom(int x, int y)
        {
            SetRoom(x, y, false);
        }
        public void SetRoom(int x, int y, bool placePlayerAtCheckpoint)
        {
            // startup stays true only when no room is current, as on the first SetRoom after a
            // start or restart, and that case places the player at the checkpoint.
            bool startup = true;
            
            Room room = AscentGame.Instance.GetRoom(x, y);

            // If the room isn't different from the existing one, ignore.
            if (room == AscentGame.Instance.CurrentRoom)
                return;

            // Remove previous room objects.
            if (AscentGame.Instance.CurrentRoom != null) {
                AscentGame.Instance.CurrentRoom.Deactivate();
                startup = false;
            }

            // Smoke and pixel particles from the old room are cleared so they don't carry over.
            smoke.Clear();
            PixelParticleSystem.Clear();

            AscentGame.Instance.SetRoom(x,y);

            if (startup || placePlayerAtCheckpoint) {
                room.PlacePlayerAtCheckPoint();
            }

            room.Activate();

            // Mark the room as visited.
            room.Visited = true;

            // Stores the visit as "Room-x-y", the key that UpdateRoomsVisited reads back.
            PixSaveState.SetInt("Room-" + x + "-" + y, 1);

            // Ensure the camera will display.
            ForceCameraCenter = true;
            UpdateCamera(0);

            // Hide the speech bubble, unless it's coming from the player.
            if (speechBubble.Speaker != Player) {
                CloseText();
            }
        }

        public void ResetRoom()
        {
            // Reloads the current room in place; does nothing when no room is set.
            if (AscentGame.Instance.CurrentRoom != null) {
                AscentGame.Instance.CurrentRoom.Deactivate();
                AscentGame.Instance.CurrentRoom.Activate();
            }
        }

        public Pix2DLocatableObject AddSmoke(PixObject obj, LevelObjectInstance levelObject)
        {
            // The emitter sits at the level object's position.
            return smoke.CreateEmitter(levelObject.X, levelObject.Y, 0.05f);
        }

        public void ShowActionContext(string actionText)
        {
            this.actionText = actionText;
        }

        public void AwardPowerUp(string powerUpText) {
            AwardPowerUp(new TextBlock(powerUpText));
        }

        public void AwardPowerUp(UIElement element) {
            // The player is unfrozen and a popup with a single Continue input that closes it is
            // shown. Pressed input is then cleared so that press isn't read again this frame.
            Player.Unfreeze();

            PixGame.Instance.PlaySound("PowerUp");

            Popup popupPowerUp = new Popup(element, PixGame.Instance.GetImage("PopupBox"), new DialogInput { ButtonName = "ContinueOrBack", Text = "Continue", CloseOnInput = true } );
            popupPowerUp.CloseAction = ClosePopup;
            ShowPopup(popupPowerUp);
            PixGameBase.InputManager.ClearPressed();
        }

        public void SayText(PixCollidableObject speaker, string contents)
        {
            SayText(speaker, contents, 0.0f, null);
        }

        public void SayText(PixCollidableObject speaker, string contents, float displaySeconds)
        {
            SayText(speaker, contents, displaySeconds, null);
        }
        public void SayText(PixCollidableObject speaker, string contents, float displaySeconds, Action finishAction)
        {
            // New text replaces the display time and the finish action, so a previous finish
            // action that hasn't run yet is dropped.
            speechDisplayTime = displaySeconds;
            speechFinishAction = finishAction;

            if (!speechVisible) {
                speechVisible = true;
            }

            speechBubble.SayText(speaker, contents);
        }

        /// <summary>
        /// The bubble is hidden and the finish action cleared before it runs, so it runs only once
        /// and may say the next line.
        /// </summary>
        public void CloseText()
        {
            if (speechVisible)
            {
                Action finishAction = speechFinishAction;
                speechFinishAction = null;
                speechVisible = false;
                if (finishAction != null)
                {
                    finishAction();
                }
            }
        }

        public void ShowChapterText(string text)
        {
            chapterText.TriggerText(text);
        }

		public int NumPopups { get { return numPopups; } }

        public void ShowPopup(UIElement popup)
        {
            // Every popup asks for a save on the next frame, is added to the dock, takes input
            // focus and pauses the game; ClosePopup undoes each step.
            AscentGame.Instance.SaveNextFrame = true;

            mainDock.Children.Add(popup);
            PixGame.Instance.UserInterface.PushActiveInputElement(popup);

			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;

            popups.Push(popup);
            numPopups++;
            
            PixGame.Instance.PauseGame();
        }

        public void ShowPopup(string text)
        {
            // The cast is needed because a bare null fits both the Action overload and the
            // PixImage one.
            ShowPopup(text, (Action)null);
        }

        public void ShowPopup(string text, Action closeAction)
        {
            ShowPopup(text, PixGame.Instance.GetImage("PopupBox"), closeAction);
        }

        public void ShowPopup(string text, PixImage ninePatchImage, Action closeAction)
        {
            // This is a special case for most popups.
            ShowPopup(text, ninePatchImage, new DialogInput { ButtonName = "ContinueOrBack", Text = "Continue", CloseOnInput = true, Action = closeAction });
        }

        public void ShowPopup(string text, PixImage ninePatchImage, params DialogInput[] inputs)
        {
            Popup popupText = new Popup(text, ninePatchImage, inputs);
            popupText.CloseAction = ClosePopup;
            ShowPopup(popupText);
        }

        public void ClosePopup()
        {
            // With no popups open nothing happens, so extra calls neither pop input focus nor
            // resume the game.
            if (popups.Count > 0) {
                PixGame.Instance.UserInterface.PopActiveInputElement();
                mainDock.Children.Remove(popups.Pop());
                numPopups--;

                PixGame.Instance.ResumeGame();
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Map and pause menu respond only while the player is enabled; each clears pressed
            // input and returns, skipping the rest of this frame's update.
            if (Player.Enabled) {
                if (PixGameBase.InputManager.WasClicked("ShowMap")) {
                    PixGameBase.InputManager.ClearPressed();
                    PixGame.Instance.PushGameState("MapDisplay", false);
                    PixGame.Instance.PlaySound("MenuSelect");
                    return;
                }
                else if (PixGameBase.InputManager.WasClicked("ShowPauseMenu")) {
                    PixGameBase.InputManager.ClearPressed();
                    PixGame.Instance.PushGameState("PauseMenu", false);
                    PixGame.Instance.PlaySound("MenuSelect");
                    return;
                }
            }

            // Handle switching levels;
            if (Player.X > AscentGame.LayerWidth - Player.Width * 0.25f) {
                Player.X -= AscentGame.LayerWidth;
                SetRoom(AscentGame.Instance.RoomX + 1, AscentGame.Instance.RoomY);
            }
            else if (Player.X < -Player.Width * 0.75f) {
                Player.X += AscentGame.LayerWidth;
                SetRoom(AscentGame.Instance.RoomX - 1, AscentGame.Instance.RoomY);
            }

            // Going past the bottom edge leads to RoomY - 1, and going past the top leads to RoomY
            // + 1.
            if (Player.Y > AscentGame.LayerHeight - Player.Height * 0.25f) {
                Player.Y -= AscentGame.LayerHeight;
                SetRoom(AscentGame.Instance.RoomX, AscentGame.Instance.RoomY - 1);
            }
            else if (Player.Y < -Player.Height * 0.75f) {
                Player.Y += AscentGame.LayerHeight;
                SetRoom(AscentGame.Instance.RoomX, AscentGame.Instance.RoomY + 1);
            }

            UpdateCamera(secondsElapsed);
            
            // Update the chapter text.
            chapterText.Update(secondsElapsed);

            // Update the speech bubble.
            if (speechVisible) {
                speechBubble.Update(secondsElapsed);
                // Only timed speech counts down: a display time of 2 closes the bubble after 2 s
                // of updates, while 0 never does.
                if (speechDisplayTime > 0.0f) {
                    speechDisplayTime -= secondsElapsed;
                    if (speechDisplayTime <= 0.0f) {
                        CloseText();
                        speechDisplayTime = 0.0f;
                    }
                }
            }

            // The breath meter shows only while swimming, with length BreathRemaining times
            // PixelScale times 5; 3 breath at scale 2 gives 30.
            if (Player.Enabled && Player.Swimming) {
                breathMeter.Visible = true;
                breathMeter.SetSize(Player.BreathRemaining * PixGame.PixelScale * 5.0f);
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            }
            else {
                breathMeter.Visible = false;
            }

            pixelParticleSystem.Update(secondsElapsed);
            smoke.Update(secondsElapsed);

            if (AscentGame.Instance.CurrentRoom != null) AscentGame.Instance.CurrentRoom.Update(secondsElapsed);
            
            // Update tile sets.
            TileSet.UpdateTileSets(secondsElapsed);

            // The display gets this frame's text, which is then wiped, so the display receives
            // null unless ShowActionContext runs again.
            actionDisplay.SetActionText(actionText);
            actionText = null;
        }
        public void OffsetCamera(float x, float y)
        {
            // Offsets add up across calls until the next tracking UpdateCamera uses them.
            cameraXOffset += x;
            cameraYOffset += y;
            forceCameraOffset = true;
        }
        public void UpdateCamera(float secondsElapsed)
        {
            if (cameraTracksPlayer) {
                float baseX = 0, baseY = 0;

                baseX += cameraXOffset;
                baseY += cameraYOffset;

                cameraXOffset = 0;
                cameraYOffset = 0;

                // The look axes pan 300 pixels per second per unit of axis; the vertical axis is
                // negated.
                baseX += PixGameBase.InputManager.GetAxis("LookLeftRight") * secondsElapsed * 300;
                baseY += -PixGameBase.InputManager.GetAxis("LookUpDown") * secondsElapsed * 300;

                // Manual panning applies when no snap is pending and there is look input or an
                // offset. The target moves by that amount, clamped between 0 and layer size minus
                // screen size.
                if (!ForceCameraCenter && (baseX != 0 || baseY != 0 || forceCameraOffset)) {
                    forceCameraOffset = false;
                    desiredX = PixUtil.Clamp(desiredX + baseX, 0, AscentGame.LayerWidth - PixGame.Instance.ScreenWidth);
                    desiredY = PixUtil.Clamp(desiredY + baseY, 0, AscentGame.LayerHeight - PixGame.Instance.ScreenHeight);
                }
                else {
                    // Otherwise the target eases toward the player by 5% of the gap per call, e.g.
                    // from 100 toward 200 it becomes 105; a forced center uses 1 to jump there.
                    float lerpSpeed = 0.05f;
                    if (ForceCameraCenter) {
                        lerpSpeed = 1.0f;
                        ForceCameraCenter = false;
                    }

                    // The player sits at the horizontal middle and 35% down the screen. With a
                    // screen 320 wide, a layer 640 wide and the player at X 500, the target 340
                    // clamps to 320.
                    desiredX = PixUtil.Lerp(desiredX, PixUtil.Clamp(Player.X - PixGame.Instance.ScreenWidth * 0.5f, 0, AscentGame.LayerWidth - PixGame.Instance.ScreenWidth), lerpSpeed);
                    desiredY = PixUtil.Lerp(desiredY, PixUtil.Clamp(Player.Y - PixGame.Instance.ScreenHeight * 0.35f, 0, AscentGame.LayerHeight - PixGame.Instance.ScreenHeight), lerpSpeed);
                }
                

                // The camera gets the target truncated to whole pixels.
                PixGame.Instance.CameraX = (int)desiredX;
                PixGame.Instance.CameraY = (int)desiredY;
            }
        }
        public override void DrawImages()
        {
            base.DrawImages();

            // The room is drawn after base images, and smoke after the room.
            if (AscentGame.Instance.CurrentRoom != null) AscentGame.Instance.CurrentRoom.Draw();
            smoke.Draw();
        }

        public override void DrawImmediate()
        {
            // Immediate drawing order: pixel particles, the speech bubble if visible, chapter
            // text, then base last.
            pixelParticleSystem.Draw();

            if (speechVisible) {
                speechBubble.Draw();
            }

            chapterText.Draw();

            base.DrawImmediate();
        }
        #endregion
    }
}
