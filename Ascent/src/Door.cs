/*
 * A door that switches between open and closed each time Trigger is called. Unless saveState is
 * off, it records the open state in PixSaveState under name + "-Triggered", and AddedToGame reads
 * that key back. SetName must therefore run before AddedToGame or Trigger, because the key is
 * built from name. DoorTemporary turns saving off, so it comes back closed every time it is added.
 */
using PixelEngine;

namespace Ascent
{
	public class Door : PixEntity, ITriggerableObject, INamedObject
	{
		private string name;

		private bool triggered;
		public bool Triggered
		{
			get { return triggered; }
			private set { triggered = value; }
		}

		protected bool saveState = true;

		public Door()
		{
			// Each frame is 4 by 16 source pixels, scaled by PixelScale.
			Animation = new PixAnimation(PixGame.Instance.GetImage("Door"), 4 * PixGame.PixelScale, 16 * PixGame.PixelScale);

			Animation.AddSequence("Closed", new int[] { 0 }, 0);
			Animation.AddSequence("Open", new int[] { 1, 2, 3 }, 1.2f);
			Animation.AddSequence("Close", new int[] { 2, 1, 0 }, 1.2f);
			// Shows only the last frame of "Open", so a door restored as open appears open without
			// replaying its animation.
			Animation.AddSequence("StartOpen", new int[] { 3 }, 0);

			SetCollisionGroup("Obstacle");
			GenerateCollisionMaskFromAnimation();

			Depth = 0.7f;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// Are we open?
			if (saveState && PixSaveState.HasKey(name + "-Triggered"))
			{
				Triggered = true;
				Animation.PlaySequence("StartOpen");
			}
			else
			{
				Triggered = false;
				Animation.PlaySequence("Closed");
			}
		}

		public void SetName(string name)
		{
			this.name = name;
		}

		public void Trigger()
		{
			if (!Triggered)
			{
				Animation.PlaySequence("Open");
				Triggered = true;
				if (saveState)
				{
					PixSaveState.SetInt(name + "-Triggered", 1);
				}
			}
			else
			{
				Animation.PlaySequence("Close");
				Triggered = false;
				if (saveState)
				{
					PixSaveState.DeleteKey(name + "-Triggered");
				}
			}
		}
	}

	public class DoorTemporary : Door
	{
		public DoorTemporary()
		{
			saveState = false;
		}
	}
}
