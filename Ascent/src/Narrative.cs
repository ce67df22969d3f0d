/*
 * Level objects for story text and triggers. SpeechTrigger and ChapterTrigger each fire once when
 * the player comes within 20 scaled pixels. They then record a save key taken from their message,
 * so the text stays shown-once across reloads. InvisibleTrigger is a hidden proximity trigger that
 * re-arms whenever it is added. ObjectEmitter spawns a new level object at its own position on
 * each Trigger. ObjectSynchronizer keeps a pulse counter on a fixed period, which other objects
 * watch. PulseTrigger fires its own trigger on a fixed period.
 */
using System;
using PixelEngine;

namespace Ascent
{
	public class SpeechTrigger : Pix2DLocatableObject, TileLib.ILevelPropertyObject
	{
		private string message;
		private string messageName;
		private PixCollidableObject speaker;

		private bool triggered = false;

		public SpeechTrigger()
		{
			// Default speaker is the player; SetProperties replaces it only when a "Speaker"
			// property is given.
			speaker = InGameState.Instance.Player;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// Relies on SetProperties having already set messageName, since the saved key is that
			// name.
			triggered = PixSaveState.HasKey(messageName);
		}

		#region ILevelPropertyObject Members

		void TileLib.ILevelPropertyObject.SetProperties(TileLib.LevelObjectProperties properties)
		{
			message = properties.GetProperty("Message");
			// Keeps only ASCII letters, so "Go left, 2!" becomes the key "Goleft". Messages that
			// differ only in punctuation, digits or spaces share one key.
			messageName = System.Text.RegularExpressions.Regex.Replace(message, "[^A-Za-z]", "");
			if (properties.PropertyExists("Speaker"))
			{
				// With as, a named object that is not a PixCollidableObject gives a null speaker.
				speaker = NamedObject.GetNamedObject(properties.GetProperty("Speaker")) as PixCollidableObject;
			}
		}

		#endregion

		public void Trigger()
		{
			if (!triggered)
			{
				// Setting the flag first makes later Update calls skip this trigger.
				triggered = true;
				InGameState.Instance.SayText(speaker, message, 3f);
				PixSaveState.SetInt(messageName, 1);
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (!triggered)
			{
				// The radius is 20 source pixels at the current scale, for example 60 units if
				// PixelScale were 3.
				if (GetDistance(InGameState.Instance.Player) < PixGame.PixelScale * 20)
					Trigger();
			}
		}
	}

	public class ChapterTrigger : Pix2DLocatableObject, TileLib.ILevelPropertyObject
	{
		private string message;
		private string messageName;

		private bool triggered = false;

		public ChapterTrigger()
		{
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// As with SpeechTrigger, once the chapter text has been shown its key keeps it from
			// appearing again.
			triggered = PixSaveState.HasKey(messageName);
		}

		#region ILevelPropertyObject Members

		void TileLib.ILevelPropertyObject.SetProperties(TileLib.LevelObjectProperties properties)
		{
			message = properties.GetProperty("Message");
			messageName = System.Text.RegularExpressions.Regex.Replace(message, "[^A-Za-z]", "");
		}

		#endregion

		public void Trigger()
		{
			if (!triggered)
			{
				triggered = true;
				InGameState.Instance.ShowChapterText(message);
				PixSaveState.SetInt(messageName, 1);
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (!triggered)
			{
				if (GetDistance(InGameState.Instance.Player) < PixGame.PixelScale * 20)
					Trigger();
			}
		}
	}

	public class InvisibleTrigger : TriggeringObject
	{
		private bool switched = false;

		public InvisibleTrigger()
		{
			Visible = false;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// Nothing is saved here, so the trigger fires again each time it is added to the game.
			switched = false;
		}

		public override void Trigger()
		{
			if (!switched)
			{
				switched = true;

				base.Trigger();
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (!switched)
			{
				if (GetDistance(InGameState.Instance.Player) < PixGame.PixelScale * 20)
					Trigger();
			}
		}
	}

	public class ObjectEmitter : Pix2DLocatableObject, ITriggerableObject, TileLib.ILevelPropertyObject
	{
		private string objectName;

		public ObjectEmitter()
		{
		}

		#region ITriggerableObject Members

		public void Trigger()
		{
			// Resolves the level definition by objectName and builds its type with the
			// parameterless constructor. Each call adds a separate new object at the emitter's
			// current position.
			PixEntity newObj = Activator.CreateInstance(TileLib.LevelObjectDefinition.GetDefinition(objectName).ObjectType) as PixEntity;
			newObj.X = X;
			newObj.Y = Y;
			AscentGame.Instance.CurrentRoom.AddTemporaryObject(newObj);
		}

		#endregion

		#region ILevelPropertyObject Members

		public void SetProperties(TileLib.LevelObjectProperties properties)
		{
			objectName = properties.GetProperty("ObjectName");
		}

		#endregion
	}

	public class ObjectSynchronizer : Pix2DLocatableObject, TileLib.ILevelPropertyObject
	{
		private float pulseSeconds = 0.5f;

		private float secondsSincePulse = 0;

		private int pulse;
		public int Pulse
		{
			get { return pulse; }
			private set { pulse = value; }
		}

		public ObjectSynchronizer()
		{
		}
		#region ILevelPropertyObject Members

		public void SetProperties(TileLib.LevelObjectProperties properties)
		{
			// pulseSeconds is 0.5 before this call.
			properties.TryGetProperty("PulseSeconds", ref pulseSeconds);
		}

		#endregion

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			secondsSincePulse += secondsElapsed;
			// Subtracting the period, rather than zeroing it, keeps leftover time. With a 0.5 s
			// period and 0.3 s frames the timer runs 0.3, 0.6→0.1 (pulse), 0.4, 0.7→0.2 (pulse).
			// Only one pulse happens per Update.
			if (secondsSincePulse >= pulseSeconds)
			{
				secondsSincePulse -= pulseSeconds;
				// Pulse starts at 0. PulseObject watches it for changes.
				Pulse++;
			}
		}
	}

	public class PulseTrigger : TriggeringObject
	{
		private float pulseSeconds = 0.5f;

		private float secondsSincePulse = 0;

		public PulseTrigger()
		{
			Visible = false;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			// Starting the timer at a full period makes the first Update fire Trigger at once.
			secondsSincePulse = pulseSeconds;
		}

		public override void SetProperties(TileLib.LevelObjectProperties properties)
		{
			base.SetProperties(properties);
			// Base properties are applied first, then the pulse period is read.
			properties.TryGetProperty("PulseSeconds", ref pulseSeconds);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			secondsSincePulse += secondsElapsed;
			if (secondsSincePulse >= pulseSeconds)
			{
				secondsSincePulse -= pulseSeconds;
				Trigger();
			}
		}

	}

}
