/*
 * Ledges that can break. BreakableLedge breaks when a stomping Player collides with it. It stores
 * that state under a key built from the room coordinates and its own position, so it comes back
 * broken when re-added. BreakableDirtLedge only chooses its image. GoalLedge, when triggered, runs
 * a scripted sequence that holds the player, shows speech and then breaks the ledge. The save key
 * "FallTriggered" keeps that scene from running again.
 */
using PixelEngine;

namespace Ascent
{
	public class BreakableLedge : PixEntity, ICollisionReceiver
	{
		private bool broken;
		public bool Broken
		{
			get { return broken; }
			private set { broken = value; }
		}

		protected string SaveName
		{
			get
			{
				// For example, room (2, 5) with the ledge at X 64, Y 128 gives "Ledge-2-5-64-128".
				// The key depends on where the ledge sits when it is read.
				return "Ledge-" + AscentGame.Instance.RoomX +
					"-" + AscentGame.Instance.RoomY + 
					"-" + X + "-" + Y;
			}
		}

		public BreakableLedge(string imageName)
		{
			// Frame 0 is the intact ledge and frame 1 the broken one, each 32 by 16 source pixels
			// scaled.
			Animation = new PixAnimation(PixGame.Instance.GetImage(imageName), 32 * PixGame.PixelScale, 16 * PixGame.PixelScale);
			Animation.AddSequence("Intact", new int[] { 0 }, 0);
			Animation.AddSequence("Broken", new int[] { 1 }, 0);

			SetCollisionGroup("Obstacle");
			GenerateCollisionMaskFromImage();

			CollisionEnabled = true;
			Gravity = 0;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			Broken = PixSaveState.HasKey(SaveName);

			if (Broken)
			{
				Animation.PlaySequence("Broken");
			}
			else
			{
				Animation.PlaySequence("Intact");
			}
		}

		public void Collide(PixCollidableObject otherObject)
		{
			// Only a Player that is stomping breaks the ledge; any other contact is ignored.
			if (otherObject is Player && (otherObject as Player).Stomping)
				BreakUp();
		}

		public void BreakUp()
		{
			// The guard stops a second stomp from repeating the particles, the sound and the save
			// write.
			if (Broken)
				return;

			// Pixel particles are built from the collision mask over the ledge's area, at a depth
			// just below its own.
			InGameState.Instance.PixelParticleSystem.EmitFromMask("Pixel", (int)X, (int)Y, Depth - 0.01f, mask, PixGame.PixelScale, (int)Width, (int)Height);
			PixGame.Instance.PlaySound("BoulderThump");
			Animation.PlaySequence("Broken");
			Broken = true;

			PixSaveState.SetInt(SaveName, 1);
		}
	}

	public class BreakableDirtLedge : BreakableLedge
	{
		public BreakableDirtLedge()
			: base("LedgeBreakableDirt")
		{ }
	}

	public class GoalLedge : PixEntity, ITriggerableObject
	{
		private PixelEngine.ScriptedSequence breakScene;
		private PixelEngine.ScriptedSequence cutScene;

		private bool triggered = false;

		public GoalLedge()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("LedgeInterior"), 48 * PixGame.PixelScale, 16 * PixGame.PixelScale);
			Animation.AddSequence("Intact", new int[] { 0 }, 0);
			Animation.AddSequence("Broken", new int[] { 1 }, 0);

			SetCollisionGroup("Obstacle");
			GenerateCollisionMaskFromAnimation();

			CollisionEnabled = true;
			Gravity = 0;

			// The sequence pauses 0.5 s and runs four speech steps. Its last step then unfreezes
			// the player, says a line and calls BreakUp.
			breakScene = new ScriptedSequence
			{
				Steps = new SequenceStep[] {
					new SequenceStep{ StepLengthSeconds = 0.5f },
					new SpeechSequenceStep(InGameState.Instance.Player, "I think that's it!"),
					new SpeechSequenceStep(InGameState.Instance.Player, "The Shrine of Kings!"),
					new SpeechSequenceStep(InGameState.Instance.Player, "I did it!"),
					new SpeechSequenceStep(InGameState.Instance.Player, "I'm awesome!"),
					new SequenceStep{ StepLengthSeconds = 0.5f, StartAction=() =>{
						InGameState.Instance.Player.Unfreeze();
						InGameState.Instance.SayText(InGameState.Instance.Player, "Nooooo!", 3f);
						BreakUp();
					}}
					}
			};
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// Once "FallTriggered" is saved, the ledge loads broken with no cutscene, so Trigger
			// and Update do nothing.
			if (PixSaveState.HasKey("FallTriggered"))
			{
				Animation.PlaySequence("Broken");
				triggered = true;
				cutScene = null;
			}
			else
			{
				Animation.PlaySequence("Intact");
				triggered = false;
				cutScene = breakScene;
			}
		}

		public void BreakUp()
		{
			InGameState.Instance.PixelParticleSystem.EmitFromMask("Pixel", (int)X, (int)Y, Depth - 0.01f, mask, PixGame.PixelScale, (int)Width, (int)Height);
			PixGame.Instance.PlaySound("BoulderThump");
			Animation.PlaySequence("Broken");
			AscentGame.Instance.ShakeCamera(PixGame.PixelScale, PixGame.PixelScale, 0.25f);
		}

		#region ITriggerableObject Members

		public void Trigger()
		{
			if (triggered)
				return;
			
			// Activate cutscene
			InGameState.Instance.Player.Enabled = false;
			InGameState.Instance.Player.DX = 0;
			InGameState.Instance.Player.DY = 0;
			InGameState.Instance.Player.Animation.PlaySequence("Stand");
			cutScene.Start();

			// The key is saved when the scene starts, so re-adding the ledge mid-scene shows it
			// already broken.
			PixSaveState.SetInt("FallTriggered", 1);

			triggered = true;
		}

		#endregion

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// The cutscene advances only through this object's Update.
			if (triggered && cutScene != null)
				cutScene.Update(secondsElapsed);
		}
	}
}
