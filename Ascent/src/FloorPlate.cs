/*
 * A one-shot floor plate. The first time it touches an object in the "Player" collision group, it
 * hides itself and runs the base trigger. AddedToGame re-arms it and shows it again.
 */
using PixelEngine;

namespace Ascent
{
    public class FloorPlate : TriggeringObject
    {
		private bool switched = false;

		public FloorPlate()
		{
			Image = PixGame.Instance.GetImage("FloorPlate");
			SetCollisionGroup("FloorPlate");
			GenerateCollisionMaskFromImage();

			TriggerSound = "Lever";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			switched = false;

			Visible = true;
		}

		public override void Trigger()
		{
			if (!switched)
			{
				switched = true;

				Visible = false;

				base.Trigger();
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (!switched)
				if (Scene.CheckCollision(this, "Player") != null)
					Trigger();
		}
    }
}
