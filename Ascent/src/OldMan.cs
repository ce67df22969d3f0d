/*
 * Two keeper NPCs control the way into the climb. OldMan picks one of three prebuilt cutscenes
 * from PixSaveState keys when the player stands near him on the ground, and the opening scene ends
 * by triggering AscentDoor. Once the King key exists, interacting with him rates the player by
 * Lesser Shrines visited. OldManFinal appears only for the epilogue and removes itself once
 * PlayedEndSequence is set.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Ascent
{
	public class OldMan : WalkingNPC
	{
		ScriptedSequence closedCutScene;
		ScriptedSequence openCutScene;
		ScriptedSequence endingCutScene;
		ScriptedSequence currentSequence;

		/// <summary>
		/// Rectangle.Inflate widens the box by 5 scaled units on each side, so it grows 10 scaled
		/// units in width and keeps its height. With a PixelScale of 4, that is 20 pixels per side.
		/// </summary>
		public override Rectangle BoundingBox {
			get {
				var bounds = base.BoundingBox;
				bounds.Inflate(PixGame.PixelScale*5,0);
				return bounds;
			}
		}

		public override string InteractMessage
		{
			get{ 
				if(PixSaveState.HasKey("PlayedBrotherIntro"))
				{
					return "Good luck.\nYou will need it.";
				}
				else return "The Ascent of Kings\nis not open to you.";

			}
		}

		public OldMan ()
			:base("OldMan", 16, 14)
		{
			this.Depth = 0.65f;
			this.CollisionEnabled = true;

			this.Animation.PlaySequence ("FaceLeft");

			// All three scenes are built in the constructor, so InGameState.Instance and its
			// Player must already exist. The open scene captures the Player reference at this
			// point.
			closedCutScene = new ScriptedSequence
			{
				Steps = new SequenceStep[]
				{
					new SequenceStep
					{ 
						StartAction = () => InGameState.Instance.Player.Freeze()
					},
					new SpeechSequenceStep(this, "I am the Keeper of\nthe Ascent of Kings."),
					new SpeechSequenceStep(this, "The Ascent of Kings\nis not open to you."),
					new SequenceStep
					{ 
						StartAction = () => InGameState.Instance.Player.Unfreeze()
					}
				}
			};

			openCutScene = new ScriptedSequence
			{
				Steps = new SequenceStep[]
				{
					new SequenceStep
					{ 
						StartAction = () => InGameState.Instance.Player.Freeze()
					},
					new SpeechSequenceStep(this, "I am the Keeper of\nthe Ascent of Kings."),
					new SpeechSequenceStep(InGameState.Instance.Player, "I want to try the Ascent.\nI can do it!"),
					new SpeechSequenceStep(this, "You are young and small,\nand the Ascent is difficult."),
					new SpeechSequenceStep(this, "But you seem strong\nbeyond your size."),
					new SpeechSequenceStep(this, "Very well.\nYou may pass!"),
					new SequenceStep
					{ 
						StartAction = () => 
						{
							this.OpenAscent();
							InGameState.Instance.Player.Unfreeze();
						}
					}
				}
			};

			endingCutScene = new ScriptedSequence
			{
				Steps = new SequenceStep[]
				{
					new SequenceStep
					{ 
						StartAction = () => InGameState.Instance.Player.Freeze()
					},
					new SpeechSequenceStep(this, "You have been blessed by\nthe Shrine of Kings."),
					new SpeechSequenceStep(this, "But the strength of a King's rule\nis determined by the Lesser Shrines."),
					new SpeechSequenceStep(this, "Seek out the blessings of\nthe Lesser Shrines."),
					new SpeechSequenceStep(this, "Return to me, and I will\nassess your progress."),
					new SequenceStep
					{ 
						StartAction = () => 
						{
							InGameState.Instance.Player.Unfreeze();
						}
					}
				}
			};
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();

			// Cleared on each add so a proximity trigger can fire again. Within one stay, once a
			// scene starts, no other scene can replace it.
			currentSequence = null;
		}

		private void OpenAscent()
		{
			(NamedObject.GetNamedObject("AscentDoor") as ITriggerableObject).Trigger();
			// This key is set only when the open scene finishes, and it is what stops Update from
			// starting that scene again.
			PixSaveState.SetInt ("KeeperSaidOpen", 1);
		}

		public override void Interact ()
		{
			if(PixSaveState.HasKey("King"))
			{
				PixGame.Instance.PlaySound("MenuMove");

				// The casts avoid integer division. For example, 5 of 8 visited gives 0.625, the
				// "worthy of respect" tier. The full-clear branch is reached when NumVisited
				// equals NumShrines, because the quotient is then exactly 1.
				float percentComplete = (float)ShrineLesser.NumVisited / (float)ShrineLesser.NumShrines;

				if(percentComplete == 1.0f)
				{
					InGameState.Instance.ShowPopup ("You have been blessed by all " + ShrineLesser.NumShrines + "\nLesser Shrines of the Ancients.\n\nYour reign will be one for the ages!",
						PixGame.Instance.GetImage("PopupBox"),
						new DialogInput
						{
							Text  = "Finish Game",
							ButtonName = "Continue",
							CloseOnInput = true,
							Action = InGameState.Instance.ShowEnding
						},
						new DialogInput
						{
							Text  = "Keep Running Around",
							ButtonName = "MenuBack",
							CloseOnInput = true
						}
					);

					return;
				}


				string desc = "You have been blessed by " + ShrineLesser.NumVisited + " of " + ShrineLesser.NumShrines + "\nLesser Shrines of the Ancients.\n\nYour reign will be ";

				if(percentComplete >= 3.0f/4.0f)
				{
					desc += "powerful and just!";
				}
				else if(percentComplete >= 2.0f/4.0f)
				{
					desc += "worthy of respect.";
				}
				else if(percentComplete >= 1.0f/4.0f)
				{
					desc += "a good one.";
				}
				else
				{
					desc += "(ahem) acceptable.";
				}

				InGameState.Instance.ShowPopup(desc);
			}
			else
			{
				base.Interact ();
			}
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);

			if(currentSequence == null)
			{
				// Trigger zone: the player is on the ground, vertically within this NPC's height
				// and horizontally within 25 scaled units.
				if(InGameState.Instance.Player.OnGround && Math.Abs(this.Y - InGameState.Instance.Player.Y) < this.Height && Math.Abs(this.X - InGameState.Instance.Player.X) < 25*PixGame.PixelScale)
				{
					// Priority order: the ending talk after becoming King, then the closed talk
					// before the brother intro has played, then the opening talk. The closed and
					// ending talks are marked at start and shown once; the open scene can restart
					// on a later add until OpenAscent sets its key.
					if(PixSaveState.HasKey("King"))
					{
						if(!PixSaveState.HasKey("KeeperSaidEnding"))
						{
							currentSequence = endingCutScene;
							currentSequence.Start();
							PixSaveState.SetInt("KeeperSaidEnding",1);
						}
					}
					else if(!PixSaveState.HasKey("PlayedBrotherIntro"))
					{
						if(!PixSaveState.HasKey("KeeperSaidClosed"))
						{
							currentSequence = closedCutScene;
							currentSequence.Start();
							PixSaveState.SetInt ("KeeperSaidClosed",1);
						}
					}
					else if(!PixSaveState.HasKey("KeeperSaidOpen"))
					{
						currentSequence = openCutScene;
						currentSequence.Start();
					}
				}
			}

			if(currentSequence != null)
			{
				currentSequence.Update(secondsElapsed);
			}
		}
	}


	public class OldManFinal : WalkingNPC
	{
		public OldManFinal()
			:base("OldMan",16,14)
		{
			this.Depth = 0.65f;
			this.CollisionEnabled = true;
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();

			this.Animation.PlaySequence ("FaceLeft");

			// Pairs with FatherFinal: once the epilogue has completed, this keeper is taken out of
			// the level.
			if(PixSaveState.HasKey("PlayedEndSequence"))
			{
				PixGame.Instance.RemoveObject(this);
			}
		}
	}
}
