/*
 * Sets up and runs the game: screen and tile metrics, input mappings, images, fonts, sounds,
 * object and tile definitions, the room grid, and the game states. The constructor fixes the pixel
 * scale and layer size first, because LoadContent and the room loading read those static values.
 * LoadContent must also run PixSaveState.Load before it reads saved settings such as button scale
 * and title-safe percent. At run time the class tracks the current room by grid coordinates and
 * applies a timed camera shake only while drawing. It also saves progress in response to exit,
 * sign-out and deferred save requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TileLib;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Ascent
{
	public class AscentGame : PixGame
	{
		/// <summary>
		/// Room size in tiles. Each room layer is TileWidth by TileHeight tiles of TileSize pixels.
		/// </summary>
		public static int TileWidth = 26;
		public static int TileHeight = 15;
		/// <summary>
		/// Pixel size of one tile, set in the constructor as 16 times the pixel scale.
		/// </summary>
		public static int TileSize;
		/// <summary>
		/// Pixel size of a full room layer. The camera shake clamp in Draw uses these values.
		/// </summary>
		public static int LayerWidth, LayerHeight;
		public static bool UseTouchInput;

		/// <summary>
		/// Set in LoadContent for the Oculus store build. It controls the title-safe setup and
		/// whether the calibration and options states are registered.
		/// </summary>
		public static bool DoScreenConfiguration = false;

		private const float DefaultBloomSaturation = 1.2f;
		private const float DefaultBaseSaturation = 0.9f;
		private const float DefaultBloomThreshold = 0.7f;
		private const float DefaultBloomBlur = 2;



		/// <summary>
		/// Casts the shared base instance. The result is null if the running game is not an
		/// AscentGame.
		/// </summary>
		public static new AscentGame Instance
		{
			get
			{
				return PixGame.Instance as AscentGame;
			}
		}

		/// <summary>
		/// The room the player is in, or null after ClearRoom. Only SetRoom assigns a non-null
		/// room, and it keeps RoomX and RoomY matching that room's grid cell.
		/// </summary>
		public Room CurrentRoom { get; private set; }
		public int RoomX { get; private set; }
		public int RoomY { get; private set; }
		/// <summary>
		/// Room grid indexed [x, y], 10 columns by 5 rows. Cells that LoadContent leaves unassigned
		/// stay null.
		/// </summary>
		public Room[,] Rooms { get; private set; }

		/// <summary>
		/// The intro room has three variants. Only IntroRoom is placed in the grid, at [1, 0]. The
		/// initial and final variants are reachable only through these properties.
		/// </summary>
		public Room IntroRoomInitial { get; private set; }
		public Room IntroRoom { get; private set; }
		public Room IntroRoomFinal { get; private set; }

		/// <summary>
		/// Remaining shake time. Update counts it down and Draw shakes the camera while it is above
		/// zero.
		/// </summary>
		private float cameraShakeSeconds;
		private float cameraShakeDX;
		private float cameraShakeDY;


		/// <summary>
		/// Deferred save request. The next Update saves once and then clears the flag.
		/// </summary>
		public bool SaveNextFrame { get; set; }

		private float titleSafePercent;
		/// <summary>
		/// The getter returns the clamped value. The setter persists the value as given, and
		/// loading clamps it again through SetTitleSafePercent.
		/// </summary>
		public float TitleSafePercent
		{
			get
			{
				return titleSafePercent;
			}
			set
			{
				SetTitleSafePercent(value);

				PixSaveState.SetFloat("TitleSafePercent", value);
			}
		}


		/// <summary>
		/// Persists the setting as 1 or 0 under the key RumbleEnabled each time it is set.
		/// </summary>
		public override bool RumbleEnabled
		{
            get
            {
                return base.RumbleEnabled;
            }
            set
            {
    			base.RumbleEnabled = value;

                PixSaveState.SetInt("RumbleEnabled", value ? 1 : 0);
            }
		}

        /// <summary>
        /// Persists the volume under the key SoundVolume, not under the property's own name.
        /// </summary>
        public override float MasterVolume
        {
            get
            {
                return base.MasterVolume;
            }
            set
            {
                base.MasterVolume = value;

                PixSaveState.SetFloat("SoundVolume", value);
            }
        }


		/// <summary>
		/// Cache of loaded fonts keyed by rounded pixel size, so each size's font file is loaded
		/// and adjusted only once.
		/// </summary>
		Dictionary<int, PixFont> loadedFonts = new Dictionary<int, PixFont>();

		/// <summary>
		/// Static metrics are set here, before LoadContent. For example, pixel scale 3 gives
		/// TileSize 48, LayerWidth 26 * 48 = 1248 and LayerHeight 15 * 48 = 720.
		/// </summary>
		public AscentGame(int screenWidth, int screenHeight, int pixelScale, bool useTouchInput, bool supportsTouch) : base(screenWidth, screenHeight)
		{
			PixGame.PixelScale = pixelScale;
			UseTouchInput = useTouchInput;
			PixGameBase.SupportsTouch = supportsTouch;
			MusicEnabled = true;

			TileSize = 16 * PixGame.PixelScale;
			LayerWidth = TileWidth * TileSize;
			LayerHeight = TileHeight * TileSize;

			Rooms = new Room[10, 5];
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		/// <summary>
		/// Setup order matters. Saved state is loaded before saved keys are read, and images are
		/// loaded before button images and fonts use them. Fonts come before text padding is
		/// measured, and definitions and rooms come before game states. The first state is set
		/// last.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();

			DoScreenConfiguration = AppStore.StoreType == EAppStore.OculusStore;
			// Default on-screen button scale from screen density. For example, 270 PPI gives
			// round(270 / 180 * 4) = 6. A saved ButtonScale then overrides this.
			DPad.Scale = (int)Math.Round(PixGame.Instance.ScreenPPI / 180f * 4);

			PixSaveState.Load();

			if (PixSaveState.HasKey("ButtonScale"))
			{
				DPad.Scale = PixSaveState.GetInt("ButtonScale");
			}

			// Input
			PixGameBase.InputManager.AddDefaultMappings();

			// An action name can hold several mappings. Gamepad mappings here and keyboard
			// mappings below are both added under the same names. Y serves both Action and
			// VisitWebsite, and the Down key serves both Down and Stomp.
			PixGameBase.InputManager.AddMapping("Left", new ButtonMapping(Buttons.LeftThumbstickLeft, Buttons.DPadLeft));
			PixGameBase.InputManager.AddMapping("Right", new ButtonMapping(Buttons.LeftThumbstickRight, Buttons.DPadRight));
			PixGameBase.InputManager.AddMapping("Up", new ButtonMapping(Buttons.LeftThumbstickUp, Buttons.DPadUp));
			PixGameBase.InputManager.AddMapping("Down", new ButtonMapping(Buttons.LeftThumbstickDown, Buttons.DPadDown));
			PixGameBase.InputManager.AddMapping("Jump", new ButtonMapping(Buttons.A));
			PixGameBase.InputManager.AddMapping("Action", new ButtonMapping(Buttons.Y));
			PixGameBase.InputManager.AddMapping("Shoot", new ButtonMapping(Buttons.X));
			PixGameBase.InputManager.AddMapping("Stomp", new ButtonMapping(Buttons.B));
			PixGameBase.InputManager.AddMapping("ShowMap", new ButtonMapping(Buttons.Back));
			PixGameBase.InputManager.AddMapping("ShowPauseMenu", new ButtonMapping(Buttons.Start));
			PixGameBase.InputManager.AddMapping("CameraRight", new ButtonMapping(Buttons.RightThumbstickRight));
			PixGameBase.InputManager.AddMapping("CameraLeft", new ButtonMapping(Buttons.RightThumbstickLeft));
			PixGameBase.InputManager.AddMapping("CameraUp", new ButtonMapping(Buttons.RightThumbstickUp));
			PixGameBase.InputManager.AddMapping("CameraDown", new ButtonMapping(Buttons.RightThumbstickDown));
			PixGameBase.InputManager.AddMapping("VisitWebsite", new ButtonMapping(Buttons.Y));

			PixGameBase.InputManager.AddMapping("Left", new KeyMapping(PixInputKey.Left));
			PixGameBase.InputManager.AddMapping("Right", new KeyMapping(PixInputKey.Right));
			PixGameBase.InputManager.AddMapping("Up", new KeyMapping(PixInputKey.Up));
			PixGameBase.InputManager.AddMapping("Down", new KeyMapping(PixInputKey.Down));
			PixGameBase.InputManager.AddMapping("Jump", new KeyMapping(PixInputKey.X));
			PixGameBase.InputManager.AddMapping("Action", new KeyMapping(PixInputKey.Space));
			PixGameBase.InputManager.AddMapping("Shoot", new KeyMapping(PixInputKey.Z));
			PixGameBase.InputManager.AddMapping("Stomp", new KeyMapping(PixInputKey.Down));
			PixGameBase.InputManager.AddMapping("ShowPauseMenu", new KeyMapping(PixInputKey.Tab, PixInputKey.Escape));

			// Images
			switch (PixGame.PixelScale)
			{
				case 2:
					DefaultImagePath = "Textures\\Small";
					break;
				case 3:
					DefaultImagePath = "Textures\\Medium";
					break;
				case 4:
					DefaultImagePath = "Textures\\Large";
					break;
			}

			DefaultFontPath = "Fonts";
			DefaultSoundPath = "Audio";
			DefaultMusicPath = "Audio";

			// The scale-specific manifest loads first, then the scale-independent one. The path is
			// set back to Textures after both loads.
			ImageManifest im = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
			LoadImageManifest(im);

			DefaultImagePath = "Textures\\Invariant";

			im = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
			LoadImageManifest(im);

			DefaultImagePath = "Textures";

			// Button prompt images are assigned only when a controller is the primary input. The
			// Ouya set maps its face-button images onto the A, X, B and Y buttons.
			if (PixGameBase.InputManager.UseControllerAsPrimaryInput())
			{
				if ( AppStore.StoreType == EAppStore.OuyaStore)
				{
					PixGameBase.InputManager.SetButtonImage(Buttons.A, GetImage("ButtonOuyaO"));
					PixGameBase.InputManager.SetButtonImage(Buttons.X, GetImage("ButtonOuyaU"));
					PixGameBase.InputManager.SetButtonImage(Buttons.B, GetImage("ButtonOuyaA"));
					PixGameBase.InputManager.SetButtonImage(Buttons.Y, GetImage("ButtonOuyaY"));
				}
				else
				{
					PixGameBase.InputManager.SetButtonImage(Buttons.A, GetImage("ButtonA"));
					PixGameBase.InputManager.SetButtonImage(Buttons.X, GetImage("ButtonX"));
					PixGameBase.InputManager.SetButtonImage(Buttons.B, GetImage("ButtonB"));
					PixGameBase.InputManager.SetButtonImage(Buttons.Y, GetImage("ButtonY"));
				}
			}

			// Font pixel size is round(scale * 0.6), giving 1 at scale 2 and 2 at scales 3 and 4.
			int size = AddScaledFont("MainFont", 0.6f);

			DefaultFont = GetFont("MainFont");
			// Collidable text size is size * 5 * textScale, truncated. At scale 2 it is 1 * 5 *
			// 1.5 = 7, at scale 3 it is 2 * 5 * 1 = 10, and at scale 4 it is 2 * 5 * 1.5 = 15.
			float textScale = PixGame.PixelScale == 3 ? 1f : 1.5f;
			PixCollidableText.SetFont(DefaultFont, textScale, (int)(size * 5 * textScale));
			PixUI.DefaultPressedNinePatch = GetImage("ButtonPressed");
			PixUI.DefaultUnpressedNinePatch = GetImage("ButtonUnpressed");

			float height;
			float descent;
			// Measures a string with a descender to get the font's descent. Half of the descent
			// becomes the default padding for text buttons.
			DefaultFont.MeasureString(new System.Text.StringBuilder("Yy"), out height, out descent);
			TextTouchButton.DefaultTextHorizontalPadding = descent / 2;
			TextTouchButton.DefaultTextVerticalPadding = descent / 2;

			AddSound("Jump");
			AddSound("HeroThump");
			AddSound("FatherTalk");
			AddSound("HeroTalk");
			AddSound("Lever");
			AddSound("PowerUp");
			AddSound("Shoot");
			AddSound("HeroDie");
			AddSound("BoulderThump");
			AddSound("Lunge");
			AddSound("Pound");
			AddSound("Geyser");
			AddSound("Barnacle");
			AddSound("Bells");
			AddSound("Splash");

			AddSound("Ribbit");
			AddSound("RibbitBaby");
			AddSound("RibbitLarge");
			AddSound("RibbitDeadly");

			AddSound("CalfPurr");
			AddSound("Calf");
			AddSound("Bull");
			AddSound("Chomp");
			AddSound("Whoosh");

			AddSound("Tick");
			AddSound("Tock");
			AddSound("Static");
			AddSound("GlassBreak");
			AddSound("PopCrackle");

			AddSound("MenuSelect");
			AddSound("MenuMove");
			AddSound("MenuBack");

			AddMusic("Ascent");
			AddMusic("Shimmer");
			AddMusic("Echoey");
			AddMusic("Air");

			// Registers each placeable level object by name, with its behaviour type, image and
			// sprite cell size. ImageSpriteFrame picks a starting cell, such as frame 7 for the
			// injured brothers or frame 1 for the right-facing arrow. Several entries share one
			// image.
			LevelObjectDefinition.AddDefinition("Hero", new LevelObjectDefinition() { ImageName = "Hero", ImageSpriteWidth = 13, ImageSpriteHeight = 13 });
			LevelObjectDefinition.AddDefinition("Brother1", new LevelObjectDefinition() { ObjectType = typeof(Brother1), ImageName = "Brother1", ImageSpriteWidth = 13, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("Brother1Injured", new LevelObjectDefinition() { ObjectType = typeof(Brother1Injured), ImageName = "Brother1", ImageSpriteWidth = 13, ImageSpriteHeight = 16, ImageSpriteFrame = 7 });
			LevelObjectDefinition.AddDefinition("Brother2", new LevelObjectDefinition() { ObjectType = typeof(Brother2), ImageName = "Brother2", ImageSpriteWidth = 13, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("Brother2Injured", new LevelObjectDefinition() { ObjectType = typeof(Brother2Injured), ImageName = "Brother2", ImageSpriteWidth = 13, ImageSpriteHeight = 16, ImageSpriteFrame = 7 });
			LevelObjectDefinition.AddDefinition("Brother3", new LevelObjectDefinition() { ObjectType = typeof(Brother3), ImageName = "Brother3", ImageSpriteWidth = 13, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("Brother3Injured", new LevelObjectDefinition() { ObjectType = typeof(Brother3Injured), ImageName = "Brother3", ImageSpriteWidth = 13, ImageSpriteHeight = 16, ImageSpriteFrame = 7 });
			LevelObjectDefinition.AddDefinition("Father", new LevelObjectDefinition() { ObjectType = typeof(Father), ImageName = "Father", ImageSpriteWidth = 13, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("FatherInitial", new LevelObjectDefinition() { ObjectType = typeof(FatherInitial), ImageName = "Father", ImageSpriteWidth = 13, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("FatherFinal", new LevelObjectDefinition() { ObjectType = typeof(FatherFinal), ImageName = "Father", ImageSpriteWidth = 13, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("OldMan", new LevelObjectDefinition() { ObjectType = typeof(OldMan), ImageName = "OldMan", ImageSpriteWidth = 16, ImageSpriteHeight = 14 });
			LevelObjectDefinition.AddDefinition("OldManFinal", new LevelObjectDefinition() { ObjectType = typeof(OldManFinal), ImageName = "OldMan", ImageSpriteWidth = 16, ImageSpriteHeight = 14 });
			LevelObjectDefinition.AddDefinition("PondReeds", new LevelObjectDefinition() { ObjectType = typeof(PondReeds), ImageName = "PondReeds", ImageSpriteWidth = 10, ImageSpriteHeight = 10 });
			LevelObjectDefinition.AddDefinition("Blob", new LevelObjectDefinition() { ObjectType = typeof(BlobObstacle), ImageName = "Blob", ImageSpriteWidth = 10, ImageSpriteHeight = 9 });
			LevelObjectDefinition.AddDefinition("BlobBaby", new LevelObjectDefinition() { ObjectType = typeof(BlobBaby), ImageName = "BlobBaby", ImageSpriteWidth = 5, ImageSpriteHeight = 5 });
			LevelObjectDefinition.AddDefinition("BlobDeadly", new LevelObjectDefinition() { ObjectType = typeof(BlobDeadly), ImageName = "BlobDeadly", ImageSpriteWidth = 10, ImageSpriteHeight = 9 });
			LevelObjectDefinition.AddDefinition("BlobFlying", new LevelObjectDefinition() { ObjectType = typeof(BlobFlying), ImageName = "BlobFlying", ImageSpriteWidth = 12, ImageSpriteHeight = 8 });
			LevelObjectDefinition.AddDefinition("BlobFlyingDeadly", new LevelObjectDefinition() { ObjectType = typeof(BlobFlyingDeadly), ImageName = "BlobFlyingDeadly", ImageSpriteWidth = 12, ImageSpriteHeight = 8 });
			LevelObjectDefinition.AddDefinition("BlobLarge", new LevelObjectDefinition() { ObjectType = typeof(BlobLarge), ImageName = "BlobLarge", ImageSpriteWidth = 12, ImageSpriteHeight = 11 });
			LevelObjectDefinition.AddDefinition("BlobAquatic", new LevelObjectDefinition() { ObjectType = typeof(BlobAquatic), ImageName = "BlobAquatic", ImageSpriteWidth = 10, ImageSpriteHeight = 9 });
			LevelObjectDefinition.AddDefinition("BarnacleLeft", new LevelObjectDefinition() { ObjectType = typeof(BarnacleLeft), ImageName = "BarnacleLeft", ImageSpriteWidth = 26, ImageSpriteHeight = 9 });
			LevelObjectDefinition.AddDefinition("BarnacleRight", new LevelObjectDefinition() { ObjectType = typeof(BarnacleRight), ImageName = "BarnacleRight", ImageSpriteWidth = 26, ImageSpriteHeight = 9 });
			LevelObjectDefinition.AddDefinition("PlanktonSwarm", new LevelObjectDefinition() { ObjectType = typeof(PlanktonSwarm), ImageName = "Swarm" });
			LevelObjectDefinition.AddDefinition("VineCreeper", new LevelObjectDefinition() { ObjectType = typeof(VineCreeper), ImageName = "VineCreeper", ImageSpriteWidth = 11, ImageSpriteHeight = 9 });
			LevelObjectDefinition.AddDefinition("Bull", new LevelObjectDefinition() { ObjectType = typeof(Bull), ImageName = "Bull", ImageSpriteWidth = 20, ImageSpriteHeight = 15 });
			LevelObjectDefinition.AddDefinition("Calf", new LevelObjectDefinition() { ObjectType = typeof(Calf), ImageName = "Calf", ImageSpriteWidth = 15, ImageSpriteHeight = 11 });
			// Smoke has no ObjectType. It uses InitializeAction instead, so InGameState.Instance
			// must already exist here.
			LevelObjectDefinition.AddDefinition("Smoke", new LevelObjectDefinition() { ImageName = "Smoke", ImageSpriteWidth = 13, ImageSpriteHeight = 16, InitializeAction = InGameState.Instance.AddSmoke });
			LevelObjectDefinition.AddDefinition("Lever", new LevelObjectDefinition() { ObjectType = typeof(Lever), ImageName = "Lever", ImageSpriteWidth = 8, ImageSpriteHeight = 8 });
			LevelObjectDefinition.AddDefinition("WallPlateLeft", new LevelObjectDefinition() { ObjectType = typeof(WallPlateLeft), ImageName = "WallPlateLeft" });
			LevelObjectDefinition.AddDefinition("WallPlateRight", new LevelObjectDefinition() { ObjectType = typeof(WallPlateRight), ImageName = "WallPlateRight" });
			LevelObjectDefinition.AddDefinition("FloorPlate", new LevelObjectDefinition() { ObjectType = typeof(FloorPlate), ImageName = "FloorPlate" });
			LevelObjectDefinition.AddDefinition("Door", new LevelObjectDefinition() { ObjectType = typeof(Door), ImageName = "Door", ImageSpriteWidth = 4, ImageSpriteHeight = 18 });
			LevelObjectDefinition.AddDefinition("DoorTemporary", new LevelObjectDefinition() { ObjectType = typeof(DoorTemporary), ImageName = "Door", ImageSpriteWidth = 4, ImageSpriteHeight = 18 });
			LevelObjectDefinition.AddDefinition("Pounder", new LevelObjectDefinition() { ObjectType = typeof(Pounder), ImageName = "Pounder" });
			LevelObjectDefinition.AddDefinition("LavaPlatform", new LevelObjectDefinition() { ObjectType = typeof(LavaPlatform), ImageName = "LavaPlatform" });
			LevelObjectDefinition.AddDefinition("Chalice", new LevelObjectDefinition() { ObjectType = typeof(Chalice), ImageName = "Chalice" });
			LevelObjectDefinition.AddDefinition("Shrine", new LevelObjectDefinition() { ObjectType = typeof(ShrineLesser), ImageName = "Shrine" });
			LevelObjectDefinition.AddDefinition("ShrineAir", new LevelObjectDefinition() { ObjectType = typeof(ShrineAir), ImageName = "ShrineAir" });
			LevelObjectDefinition.AddDefinition("ShrineWater", new LevelObjectDefinition() { ObjectType = typeof(ShrineWater), ImageName = "ShrineWater" });
			LevelObjectDefinition.AddDefinition("ShrineEarth", new LevelObjectDefinition() { ObjectType = typeof(ShrineEarth), ImageName = "ShrineEarth" });
			LevelObjectDefinition.AddDefinition("ShrineKing", new LevelObjectDefinition() { ObjectType = typeof(ShrineKing), ImageName = "ShrineKing" });
			LevelObjectDefinition.AddDefinition("GoalLedge", new LevelObjectDefinition() { ObjectType = typeof(GoalLedge), ImageName = "LedgeInterior", ImageSpriteWidth = 48, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("BreakableDirtLedge", new LevelObjectDefinition() { ObjectType = typeof(BreakableDirtLedge), ImageName = "LedgeBreakableDirt", ImageSpriteWidth = 32, ImageSpriteHeight = 16 });
			LevelObjectDefinition.AddDefinition("BoulderLeft", new LevelObjectDefinition() { ObjectType = typeof(BoulderLeft), ImageName = "BoulderLeft", ImageSpriteWidth = 12, ImageSpriteHeight = 12 });
			LevelObjectDefinition.AddDefinition("BoulderRight", new LevelObjectDefinition() { ObjectType = typeof(BoulderRight), ImageName = "BoulderRight", ImageSpriteWidth = 12, ImageSpriteHeight = 12 });
			LevelObjectDefinition.AddDefinition("FlyingArrowLeft", new LevelObjectDefinition() { ObjectType = typeof(FlyingArrowLeft), ImageName = "FlyingArrow", ImageSpriteWidth = 9, ImageSpriteHeight = 3 });
			LevelObjectDefinition.AddDefinition("FlyingArrowRight", new LevelObjectDefinition() { ObjectType = typeof(FlyingArrowRight), ImageName = "FlyingArrow", ImageSpriteWidth = 9, ImageSpriteHeight = 3, ImageSpriteFrame = 1 });

			LevelObjectDefinition.AddDefinition("InvisibleTrigger", new LevelObjectDefinition() { ObjectType = typeof(InvisibleTrigger), ImageName = "InvisibleTrigger" });
			LevelObjectDefinition.AddDefinition("Fireworks", new LevelObjectDefinition() { ObjectType = typeof(Fireworks), ImageName = "InvisibleTrigger" });
			LevelObjectDefinition.AddDefinition("SpeechTrigger", new LevelObjectDefinition() { ObjectType = typeof(SpeechTrigger), ImageName = "SpeechTrigger" });
			LevelObjectDefinition.AddDefinition("ChapterTrigger", new LevelObjectDefinition() { ObjectType = typeof(ChapterTrigger), ImageName = "SpeechTrigger" });
			LevelObjectDefinition.AddDefinition("ObjectEmitter", new LevelObjectDefinition() { ObjectType = typeof(ObjectEmitter), ImageName = "ObjectEmitter" });
			LevelObjectDefinition.AddDefinition("ObjectSynchronizer", new LevelObjectDefinition() { ObjectType = typeof(ObjectSynchronizer), ImageName = "ObjectSynchronizer" });
			LevelObjectDefinition.AddDefinition("PulseTrigger", new LevelObjectDefinition() { ObjectType = typeof(PulseTrigger), ImageName = "InvisibleTrigger" });

			LevelObjectDefinition.AddDefinition("SignPost", new LevelObjectDefinition() { ObjectType = typeof(SignPost), ImageName = "Sign" });
			LevelObjectDefinition.AddDefinition("SignPostTrial", new LevelObjectDefinition() { ObjectType = typeof(SignPostTrial), ImageName = "Sign" });
			LevelObjectDefinition.AddDefinition("Flowers", new LevelObjectDefinition() { ObjectType = typeof(Flowers), ImageName = "Flowers" });

			// Tile size in the tile set matches TileSize, so tiles scale with the pixel scale.
			TileSet.AddTileSet("TileSet", new TileSet() { ImageName = "TileSet", TileHeight = TileSize, TileWidth = TileSize });
			// Each animation cycles tiles along one row of the tile set. Row 15 steps through
			// columns 0 to 3 at 0.25 s each, a 1 s cycle. Row 14 uses columns 0 and 1 on a 0.7 s
			// cycle, and row 13 uses columns 2 and 3 on a 0.7 s cycle.
			TileSet.GetTileSet("TileSet").TileAnimations.Add(new TileAnimation() { YTileOffset = 15, XTileOffsetStart = 0, NumFrames = 4, SecondsPerFrame = 0.25f});
			TileSet.GetTileSet("TileSet").TileAnimations.Add(new TileAnimation() { YTileOffset = 14, XTileOffsetStart = 0, NumFrames = 2, SecondsPerFrame = 0.35f});
			TileSet.GetTileSet("TileSet").TileAnimations.Add(new TileAnimation() { YTileOffset = 13, XTileOffsetStart = 2, NumFrames = 2, SecondsPerFrame = 0.35f});

			// Tile triggers call CheckPoint, which reads CurrentRoom. So it depends on SetRoom
			// having chosen a room first.
			AscentTileLayer.TriggerActions.Add(CheckPoint);

			// Places each room at its [x, y] grid cell. Cells not listed here, such as [0, 2],
			// stay null, so GetRoom returns null for them and SetRoom ignores them.
			Rooms[0, 0] = Room.LoadRoom("Meadow");
			Rooms[0, 1] = Room.LoadRoom("AboveMeadow");
			Rooms[1, 0] = IntroRoom = Room.LoadRoom("Intro");
			IntroRoomInitial = Room.LoadRoom("IntroInitial");
			IntroRoomFinal = Room.LoadRoom("IntroFinal");
			Rooms[1, 1] = Room.LoadRoom("Credits1");
			Rooms[1, 2] = Room.LoadRoom("Credits2");
			Rooms[2, 0] = Room.LoadRoom("Second");
			Rooms[2, 1] = Room.LoadRoom("CaveSide");
			Rooms[2, 2] = Room.LoadRoom("CaveSideAbove");
			Rooms[3, 2] = Room.LoadRoom("AboveCave");
			Rooms[3, 1] = Room.LoadRoom("Underground");
			Rooms[3, 0] = Room.LoadRoom("BelowCave");
			Rooms[4, 2] = Room.LoadRoom("FirstWater");
			Rooms[5, 2] = Room.LoadRoom("ToVines");
			Rooms[4, 1] = Room.LoadRoom("BelowVinesLeft");
			Rooms[5, 1] = Room.LoadRoom("BelowVines");
			Rooms[6, 1] = Room.LoadRoom("WaterShrine");
			Rooms[7, 1] = Room.LoadRoom("BullAndBlob");
			Rooms[4, 0] = Room.LoadRoom("JumpOverLava");
			Rooms[5, 0] = Room.LoadRoom("LavaPlatform");
			Rooms[6, 0] = Room.LoadRoom("BonusLavaPlatforms");
			Rooms[8, 1] = Room.LoadRoom("SpearPounders");
			Rooms[8, 0] = Room.LoadRoom("EarthShrine");
			Rooms[9, 0] = Room.LoadRoom("EarthRight");
			Rooms[9, 1] = Room.LoadRoom("EarthRightAbove");
			Rooms[7, 0] = Room.LoadRoom("EarthLeft");
			Rooms[6, 2] = Room.LoadRoom("Vines");
			Rooms[8, 2] = Room.LoadRoom("VinesRight");
			Rooms[6, 3] = Room.LoadRoom("AboveVines");
			Rooms[5, 3] = Room.LoadRoom("Brother3");
			Rooms[6, 4] = Room.LoadRoom("ToGoal");
			Rooms[7, 4] = Room.LoadRoom("LeftOfGoal");
			Rooms[8, 4] = Room.LoadRoom("Goal");
			Rooms[8, 3] = Room.LoadRoom("BelowGoal");
			Rooms[7, 3] = Room.LoadRoom("BelowGoalLeft");
			Rooms[7, 2] = Room.LoadRoom("AboveBullAndBlob");
			Rooms[9, 2] = Room.LoadRoom("AirShrine");
			Rooms[9, 3] = Room.LoadRoom("AirShrineAbove");
			Rooms[9, 4] = Room.LoadRoom("GoalRight");

			// The saved title-safe value is used when it exists. Otherwise the default 0.9 is
			// applied, and SetTitleSafePercent clamps it to 0.8..1.
			if (DoScreenConfiguration)
			{
				if (PixSaveState.HasKey("TitleSafePercent"))
				{
					SetTitleSafePercent(PixSaveState.GetFloat("TitleSafePercent"));
				}
				else
				{
					SetTitleSafePercent(0.9f);
				}
			}

			// The logo state is given InGame as the name of the state that follows it.
			AddGameState("BrarafenLogo", new BrarafenLogoState("InGame", PixGame.PixelScale * 2));
			AddGameState("InGame", InGameState.Instance);
			AddGameState("PauseMenu", PauseMenuState.Instance);
			AddGameState("MapDisplay", new MapDisplayState());
			AddGameState("AboutDisplay", new AboutDisplayState());

			// Calibration is registered only for screen-configuration builds. Options are
			// registered for those builds or for touch input.
			if (DoScreenConfiguration)
			{
				AddGameState("ScreenCalibration", new ScreenCalibrationState());
			}

			if (DoScreenConfiguration || UseTouchInput)
			{
				AddGameState("OptionsMenu", new OptionsMenuState());
			}

			SetGameState("BrarafenLogo");
		}

		/// <summary>
		/// Registers a font under the given name at a size scaled from the pixel scale, and returns
		/// that size. If a font of that size was already loaded, the cached object is registered
		/// under the new name as well. Spacing and line-spacing adjustments are applied only on
		/// first load, so they are never applied twice to one font.
		/// </summary>
		private int AddScaledFont(string name, float sizeMultiplier)
		{
			int size = (int)Math.Round(PixGame.PixelScale * sizeMultiplier);

			if (loadedFonts.ContainsKey(size))
			{
				AddFont(name, loadedFonts[size]);
				return size;
			}

			// The file name carries the size, for example Fonts\04b25-2 at scales 3 and 4.
			PixFont font = AddFont(name, "Fonts\\04b25-" + size);

			font.Spacing = -size;
			font.LineSpacing *= 0.5f;

			loadedFonts[size] = font;

			return size;
		}

		/// <summary>
		/// Opens the pause menu without taking it down again on regain. It does so only during play
		/// and when not already paused.
		/// </summary>
		public override void LostControl()
		{
			base.LostControl();

			if (InGameState.Instance.InGame && !paused)
			{
				PixGame.Instance.PushGameState("PauseMenu", false);
			}
		}

		/// <summary>
		/// Refreshes the pause menu and closes any open popup. A thank-you popup is shown only
		/// during unpaused play.
		/// </summary>
		public override void GamePurchased()
		{
			base.GamePurchased();

			PauseMenuState.Instance.UpdateMenu();
			InGameState.Instance.ClosePopup();

			if (InGameState.Instance.InGame && !Paused)
			{
                InGameState.Instance.ShowPopup("Thank you for your purchase!\n\n" +
                                               "If you enjoy Ascent of Kings, be sure\n" +
                                               "to check out our other games!");
			}
		}

		/// <summary>
		/// Reloads saved state for the profile that signed in.
		/// </summary>
		public override void UserSignedIn()
		{
			base.UserSignedIn();

			PixSaveState.Load();
		}

		/// <summary>
		/// Saves only during play, before the profile leaves.
		/// </summary>
		public override void UserSigningOut()
		{
			base.UserSigningOut();

			if (InGameState.Instance.InGame)
			{
				PixSaveState.Save();
			}
		}

		/// <summary>
		/// During play, restarts the game with false and tells the player the profile signed out.
		/// Outside play it does nothing.
		/// </summary>
		public override void UserSignedOut()
		{
			if (InGameState.Instance.InGame)
			{
				InGameState.Instance.ClosePopup();
				InGameState.Instance.RestartGame(false);
                InGameState.Instance.ShowPopup("Profile signed out.\n\n" +
                                               "Game progress has been saved.\n\n" +
                                               "Please sign in to play.");
			}
		}

		/// <summary>
		/// Saves on exit unless the current state's name is LevelEditor.
		/// </summary>
		public override void Exiting()
		{
			base.Exiting();

			if (CurrentGameState.Name != "LevelEditor")
			{
				PixSaveState.Save();
			}
		}

		/// <summary>
		/// Clamps to 0.8..1, scales the host screen by that factor and rounds each side down to an
		/// even number. For example, 1366 * 0.9 = 1229.4 becomes 1229 and then 1228. The backdrop
		/// source is reset afterwards, because it reads the new screen size that ResizeScreen sets.
		/// </summary>
		public void SetTitleSafePercent(float percent)
		{
			titleSafePercent = PixUtil.Clamp(percent, 0.8f, 1f);
			int width = ((int)(GameHost.ScreenWidth * titleSafePercent)) / 2 * 2;
			int height = ((int)(GameHost.ScreenHeight * titleSafePercent)) / 2 * 2;

			ResizeScreen(width, height, true);
			InGameState.Instance.Backdrop.SrcRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
		}

		/// <summary>
		/// Trigger action registered in LoadContent. It moves the current room's checkpoint to the
		/// closest one.
		/// </summary>
		public void CheckPoint()
		{
			CurrentRoom.SetClosestCheckPoint();
		}
		
		/// <summary>
		/// Returns null for coordinates outside the 10 by 5 grid, as well as for empty cells.
		/// </summary>
		public Room GetRoom(int x, int y)
		{
			if (x < 0 || y < 0 || x >= Rooms.GetLength(0) || y >= Rooms.GetLength(1))
			{
				return null;
			}

			return Rooms[x, y];
		}

		public void ClearRoom()
		{
			CurrentRoom = null;
		}

		/// <summary>
		/// Out-of-range or empty cells leave the current room and coordinates unchanged. A valid
		/// move also resets the room's closest checkpoint.
		/// </summary>
		public void SetRoom(int x, int y)
		{
			Room room = GetRoom(x, y);

			if (room == null) return;

			RoomX = x;
			RoomY = y;
			CurrentRoom = Rooms[x, y];
			CurrentRoom.SetClosestCheckPoint();
		}

		/// <summary>
		/// Overwrites any shake in progress instead of adding to it. dx and dy are the full spans
		/// of the random offset.
		/// </summary>
		public void ShakeCamera(float dx, float dy, float shakeSeconds)
		{
			cameraShakeDX = dx;
			cameraShakeDY = dy;
			cameraShakeSeconds = shakeSeconds;
		}

		/// <summary>
		/// Runs the deferred save before anything else in the frame. The shake timer counts down
		/// after base.Update, so a shake started during this update keeps its full duration until
		/// the next frame.
		/// </summary>
		public override void Update(float secondsElapsed)
		{
			if (SaveNextFrame)
			{
				PixSaveState.Save();
				SaveNextFrame = false;
			}

			if (PixGameBase.InputManager.WasClicked("Pause"))
			{
				if (Paused) ResumeGame();
				else PauseGame();
			}

			base.Update(secondsElapsed);

			if (cameraShakeSeconds > 0)
			{
				cameraShakeSeconds -= secondsElapsed;
			}
		}

		/// <summary>
		/// The camera position is saved, offset for the shake, drawn, then restored. The shake
		/// affects only rendering, and game logic always sees the unshaken camera.
		/// </summary>
		public override void Draw()
		{
			float cameraX = CameraX;
			float cameraY = CameraY;

			if (cameraShakeSeconds > 0)
			{
				// Offset is -span / 2 plus the random value times the span.
				CameraX += -(cameraShakeDX / 2) + PixGameBase.Random.Next() * cameraShakeDX;
				CameraY += -(cameraShakeDY / 2) + PixGameBase.Random.Next() * cameraShakeDY;

				// Clamps the shaken camera to the layer, 0..LayerWidth - ScreenWidth horizontally
				// and 0..LayerHeight - ScreenHeight vertically, so the shake never shows past the
				// room's edges.
				if (CameraX < 0)
				{
					CameraX = 0;
				}
				else if (CameraX > LayerWidth - ScreenWidth)
				{
					CameraX = LayerWidth - ScreenWidth;
				}

				if (CameraY < 0)
				{
					CameraY = 0;
				}
				else if (CameraY > LayerHeight - ScreenHeight)
				{
					CameraY = LayerHeight - ScreenHeight;
				}
			}

			base.Draw();

			CameraX = cameraX;
			CameraY = cameraY;
		}
	}
}
