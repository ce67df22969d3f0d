/*
 * Props driven by pulses, plus signposts. PulseObject finds its ObjectSynchronizer by name and
 * watches that object's Pulse counter. It calls the virtual Pulse when the counter lands on its
 * interval and offset. Pounder and LavaPlatform override Pulse: the pounder slams down and climbs
 * back, and the lava platform sprays particles and then launches upward. SignPost shows its
 * message when the player overlaps it and presses Action. SignPostTrial removes itself and the
 * "DoorTrial" door when the game is not in trial mode.
 */
using System;
using System.Linq;
using PixelEngine;

namespace Ascent
{
	public class Pounder : PulseObject
	{
		private bool firstTime = true;
		private float bottomY = 0;
		private float topY = 0;

		public Pounder()
		{
			Image = PixGame.Instance.GetImage("Pounder");

			SetCollisionGroup("Enemy");
			GenerateCollisionMaskFromImage();

			Depth = 0.75f;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (firstTime)
			{
				// The placed Y becomes the resting bottom. The pounder then waits one tile minus 4
				// scaled pixels above it.
				bottomY = Y;
				topY = bottomY - (AscentGame.TileSize - PixGame.PixelScale * 4);
				Y = topY;
				firstTime = false;
			}

			// On passing the bottom it clamps, plays the thud and shakes the camera. It then
			// climbs at 20 scaled pixels per second, a fifth of the 100 used for the drop.
			if (Y > bottomY)
			{
				Y = bottomY;
				DY = -PixGame.PixelScale * 20;
				PixGame.Instance.PlaySound("Pound");

				AscentGame.Instance.ShakeCamera(PixGame.PixelScale, PixGame.PixelScale, 0.2f);
			}
			else if (Y < topY)
			{
				// Stops at the top and waits there for the next pulse.
				Y = topY;
				DY = 0;
			}
		}

		protected override void Pulse()
		{
			base.Pulse();

			// Positive DY moves Y toward bottomY, so this starts the fall.
			DY = PixGame.PixelScale * 100;
		}
	}

	public class LavaPlatform : PulseObject
	{
		#region statics

		private static RandomBucket<PixColor> colorBucket = new RandomBucket<PixColor>()
			.Add(PixColor.Red, 2)
			.Add(PixColor.Yellow, 1)
			.Add(PixColor.Orange, 1);

		#endregion

		private bool firstTime = true;
		private float bottomY = 0;

		private float forceSeconds = 0;
		private bool revvingUp = false;

		public LavaPlatform()
		{
			Image = PixGame.Instance.GetImage("LavaPlatform");

			SetCollisionGroup("Obstacle");
			GenerateCollisionMaskFromImage();

			Depth = 0.75f;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (firstTime)
			{
				bottomY = Y;

				firstTime = false;
			}

			// Active
			if (forceSeconds > 0f)
			{
				forceSeconds -= secondsElapsed;
				if (!revvingUp)
				{
					DY -= secondsElapsed * PixGame.PixelScale * 500f;
				}

				// Particles start at bottomY, the resting line, not at the platform's current Y.
				InGameState.Instance.PixelParticleSystem.Emit("Geyser",
					X + Width * 0.2f + (PixGameBase.Random.Next() * Width * 0.6f), bottomY,
					0, -PixGame.PixelScale * 30,
					0.7f + (PixGameBase.Random.Next() * 0.1f),
					colorBucket.Choose());
			}
			else if (revvingUp)
			{
				// The rev-up has ended, so the 1 s push starts and gravity is switched on to bring
				// the platform back down.
				revvingUp = false;
				forceSeconds = 1f;
				Gravity = PixGame.PixelScale * 400;
			}
			// Idle
			else if (Y > bottomY)
			{
				// Once it falls back past its resting line, it clamps there and turns gravity off
				// until the next pulse.
				Y = bottomY;
				DY = 0;
				Gravity = 0;
			}
		}

		protected override void Pulse()
		{
			base.Pulse();

			PixGame.Instance.PlaySound("Geyser");

			forceSeconds = 0.25f;
			revvingUp = true;
		}
	}

	public class PulseObject : PixEntity, TileLib.ILevelPropertyObject
	{
		int pulseInterval = 1;
		int pulseOffset = 0;

		private string synchronizerName;
		private ObjectSynchronizer synchronizer;
		/// <summary>
		/// Starts at -1, so the synchronizer's first value (0) counts as a change. With offset 0
		/// that first value fires Pulse at once.
		/// </summary>
		private int pulse = -1;

		#region ILevelPropertyObject Members

		public void SetProperties(TileLib.LevelObjectProperties properties)
		{
			synchronizerName = properties.GetProperty("SynchronizerName");

			properties.TryGetProperty("PulseInterval", ref pulseInterval);
			properties.TryGetProperty("PulseOffset", ref pulseOffset);
		}

		#endregion

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Looked up lazily here and kept once found.
			if (synchronizer == null)
				synchronizer = NamedObject.GetNamedObject(synchronizerName) as ObjectSynchronizer;

			// Update pulse
			if (synchronizer.Pulse != pulse)
			{
				pulse = synchronizer.Pulse;

				if ((pulse - pulseOffset) % pulseInterval == 0)
				{
					Pulse();
				}
			}
		}

		protected virtual void Pulse()
		{
		}
	}

	public class SignPost : PixDrawable, TileLib.ILevelPropertyObject
	{
		private string message;

		public SignPost()
		{
			Image = PixGame.Instance.GetImage("Sign");
			Depth = 0.65f;

			CollisionEnabled = true;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// The "Read Sign" context shows on every frame of overlap. The popup opens only on a
			// frame when Action is pressed.
			if (Scene.CheckCollision(this, "Player") != null)
			{
				if (PixGameBase.InputManager.WasPressed("Action"))
				{
					PixGame.Instance.PlaySound("MenuMove");
					InGameState.Instance.ShowPopup(message, PixGame.Instance.GetImage("SignBackdrop"), (Action)null);
				}

				// Show context alert
				InGameState.Instance.ShowActionContext("Read Sign");
			}
		}

		#region ILevelPropertyObject Members

		public void SetProperties(TileLib.LevelObjectProperties properties)
		{
			message = properties.GetProperty("Message");
		}

		#endregion
	}

	public class SignPostTrial : PixDrawable
	{
		// An annoying sign that you should get the embodiment instead of a trial
		public SignPostTrial()
		{
			Image = PixGame.Instance.GetImage("Sign");
			Depth = 0.65f;

			CollisionEnabled = true;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// In the full game the sign is taken out on entry, together with the "DoorTrial" door.
			if (!PixGame.Instance.IsTrialMode)
			{
				Remove();
			}
		}

		private void Remove()
		{
			// CH 8: If this sign shouldn't exist, remove it from the game
			Door doorTrial = NamedObject.GetNamedObject("DoorTrial") as Door;
			PixGame.Instance.RemoveObject(doorTrial);
			PixGame.Instance.RemoveObject(this);
		}
	}
}
