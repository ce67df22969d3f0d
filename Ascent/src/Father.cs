/*
 * Three father NPC variants drive story cutscenes: each builds ScriptedSequence step lists in
 * AddedToGame and advances the active one from Update every frame. Whether a scene plays depends
 * on keys in PixSaveState, or for the prelude on whether the player is already enabled, so each
 * scene plays once rather than on every load. FatherFinal works together with OldManFinal in
 * OldMan.cs. Both check the PlayedEndSequence key, which the final scene sets only in its last
 * step before removing the old man.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using TileLib;

namespace Ascent
{
	public class Father : WalkingNPC
	{
		public Father ()
			:base("Father", 13, 16)
		{
			InteractMessage = "You are too young for\nthe Ascent of Kings.";
		}

		/// <summary>
		/// Both scenes are built lazily in AddedToGame and kept when the object is added again.
		/// currentScript points at whichever one was started last, and only that one is advanced.
		/// </summary>
		ScriptedSequence brotherScene;
		ScriptedSequence playerScene;
		ScriptedSequence currentScript;

		public override void AddedToGame ()
		{
			base.AddedToGame ();

			// The brother lookups run on every AddedToGame, but the lambdas below capture the
			// instances found on the call that first builds brotherScene.
			var brother1 = NamedObject.GetNamedObject ("Brother1") as Brother1;
			var brother2 = NamedObject.GetNamedObject ("Brother2") as Brother2;
			var brother3 = NamedObject.GetNamedObject ("Brother3") as Brother3;

			// The null check means that adding the object to the game again keeps the existing
			// sequence and its captured brothers instead of rebuilding them.
			if(brotherScene == null)
			{
				brotherScene = new ScriptedSequence
				{
					Steps = new SequenceStep[]
					{
						new SequenceStep
						{
							StepLengthSeconds = 0.5f,
							StartAction = () =>
							{
								// The player stays frozen for the whole gift scene; only the last
								// step unfreezes it.
								InGameState.Instance.Player.Freeze();
								PixGame.Instance.PlayBackgroundMusic("Ascent",0.25f,0.25f);

								InGameState.Instance.Player.Animation.PlaySequence("Stand");
							}
						},
						new SpeechSequenceStep(this,"My sons,\nyou make me proud."),
						new SpeechSequenceStep(this,"The Ascent of Kings\n is very dangerous..."),
						new SpeechSequenceStep(this,"But you must each\ngo alone."),
						new SequenceStep
						{ 
							StepLengthSeconds = 0.5f,
							StartAction = () =>
							{
								brother1.Animation.PlaySequence("FaceRight");
							}
						},
						new SpeechSequenceStep(this,"Take this slingshot.\nIt will aid you."),
						new SequenceStep
						{ 
							StepLengthSeconds = 2.0f,
							StartAction = () =>
							{
								// Each brother walks 500 scaled units right and off, while the
								// father steps 15 scaled units left toward the next son. After all
								// three gifts he stands 45 scaled units left of where he began,
								// facing left.
								brother1.WalkTo(brother1.X + PixGame.PixelScale*500,40*PixGame.PixelScale,"Stand");
								this.WalkTo(this.X-PixGame.PixelScale*15,25*PixGame.PixelScale,"FaceLeft");
							}
						},
						new SequenceStep
						{ 
							StepLengthSeconds = 0.5f,
							StartAction = () =>
							{
								brother2.Animation.PlaySequence("FaceRight");
							}
						},
						new SpeechSequenceStep(this,"Take these gloves.\nYou may need them."),
						new SequenceStep
						{ 
							StepLengthSeconds = 2.0f,
							StartAction = () =>
							{
								// Clears the previous speech before this brother leaves.
								InGameState.Instance.CloseText();
								brother2.WalkTo(brother2.X + PixGame.PixelScale*500,40*PixGame.PixelScale,"Stand");
								this.WalkTo(this.X-PixGame.PixelScale*15,25*PixGame.PixelScale,"FaceLeft");
							}
						},
						new SequenceStep
						{ 
							StepLengthSeconds = 0.5f,
							StartAction = () =>
							{
								brother3.Animation.PlaySequence("FaceRight");
							}
						},
						new SpeechSequenceStep(this,"Take these boots.\nThey will be useful."),
						new SequenceStep
						{ 
							StepLengthSeconds = 2.0f,
							StartAction = () =>
							{
								InGameState.Instance.CloseText();
								brother3.WalkTo(brother3.X + PixGame.PixelScale*500,40*PixGame.PixelScale,"Stand");
								this.WalkTo(this.X-PixGame.PixelScale*15,25*PixGame.PixelScale,"FaceLeft");

								// Control returns as soon as the last walk starts, while the
								// brother and father are still moving.
								InGameState.Instance.Player.Unfreeze();
							}
						}
					}
				};
			}

			if(playerScene == null)
			{
				playerScene = new ScriptedSequence
				{
					Steps = new SequenceStep[]
					{
						new SequenceStep
						{
							StartAction = () =>
							{
								InGameState.Instance.Player.Freeze();
								InGameState.Instance.Player.Animation.PlaySequence("Stand");
							}
						},
						new SpeechSequenceStep(InGameState.Instance.Player,"What about me, Father?"),
						new SpeechSequenceStep(this,"This is a trial\nfor your brothers."),
						new SpeechSequenceStep(this,"You are too young."),
						new SpeechSequenceStep(this,"And I have nothing\nleft to give you."),
						new SpeechSequenceStep(InGameState.Instance.Player,"I can still do it!\nYou'll see!"),
						new SequenceStep
						{
							StartAction = () =>
							{
								InGameState.Instance.Player.Unfreeze();
								this.Animation.PlaySequence("Stand");
							}
						}
					}
				};
			}
		
			// The key is written right after Start rather than at the end of the scene. A later
			// AddedToGame therefore never replays the scene, even if the first run did not reach
			// its last step.
			if(!PixSaveState.HasKey("PlayedBrotherIntro"))
			{
				currentScript = brotherScene;
				currentScript.Start();
				PixSaveState.SetInt("PlayedBrotherIntro",1);

				this.Animation.PlaySequence("FaceLeft");					
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Proximity trigger: the player is within 20 scaled units of the father. The scene
			// plays once, keyed by PlayedPlayerIntro, and it replaces currentScript, so a brother
			// scene still in progress would stop being advanced.
			if(InGameState.Instance.Player.GetDistance(this) < PixGame.PixelScale*20)
			{
				if(!PixSaveState.HasKey("PlayedPlayerIntro"))
				{
					currentScript = playerScene;
					currentScript.Start();
					PixSaveState.SetInt("PlayedPlayerIntro",1);
				}
			}

			// currentScript is never cleared, so a finished script keeps receiving Update calls.
			if(currentScript != null)
				currentScript.Update(secondsElapsed);
		}
	}

	public class FatherInitial : WalkingNPC 
	{
		public FatherInitial()
			:base("Father",13,16)
		{
			InteractMessage = "Please go feed Betsy\nin the Meadow.";
		}

		bool playedCutScene = false;
		ScriptedSequence introCutScene;

		public override void AddedToGame ()
		{
			base.AddedToGame ();

			// Whether the prelude runs is taken from the player's Enabled flag rather than from a
			// PixSaveState key. An enabled player means the father just stands; otherwise the
			// scene below adds the player itself.
			playedCutScene = InGameState.Instance.Player.Enabled;

			if(playedCutScene)
			{
				introCutScene = null;
				this.Animation.PlaySequence("Stand");
			}

			if(!playedCutScene)
			{
				playedCutScene = true;

				introCutScene = new ScriptedSequence
				{
					Steps = new SequenceStep[]
					{
						new SequenceStep
						{ 
							StartAction = () =>
							{
								InGameState.Instance.ShowChapterText("- Prelude -");
							}
						},
						new SequenceStep
						{StepLengthSeconds = 0.5f},
						new SequenceStep
						{ 
							StepLengthSeconds = 0.5f,
							StartAction = () =>
							{
								// The player object joins the game only here, after the chapter
								// text and a half-second pause. It is frozen at once so it cannot
								// move during the walk-in.
								PixGame.Instance.AddObject(InGameState.Instance.Player);
								InGameState.Instance.Player.Freeze();
							}
						},
						new SequenceStep
						{ 
							StepLengthSeconds = 2.5f,
							StartAction = () =>
							{
								// The player walks to 15 scaled units left of the father, the same
								// gap the Father scene uses, within a 2.5-second step.
								InGameState.Instance.Player.WalkTo(X - PixGame.PixelScale*15,25*PixGame.PixelScale,"Stand");
							},
						},
						new SpeechSequenceStep(InGameState.Instance.Player,"Dad, what were those\nbells all about?"),
						new SpeechSequenceStep(this,"Nothing that concerns\nyou, son."),
						new SpeechSequenceStep(this,"Can you go to the meadow\nand feed Betsy?"),
						new SpeechSequenceStep(this,"She loves those reeds\nthat grow in the pond."),
						new SequenceStep
						{ 
							StartAction = () =>
							{
								InGameState.Instance.Player.Unfreeze();
								this.Animation.PlaySequence("Stand");
							}
						}
					}
				};

				// Started directly in AddedToGame; Update then advances it every frame while
				// introCutScene is non-null.
				introCutScene.Start();
				this.Animation.PlaySequence("FaceLeft");		
			}

		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if(introCutScene != null)
				introCutScene.Update(secondsElapsed);
		}
	}


	public class FatherFinal : WalkingNPC
	{
		public FatherFinal()
			:base("Father",13,16)
		{
			InteractMessage = "I'm so proud of you!\nMy son will be King!";
		}

		bool playedCutScene = false;

		ScriptedSequence finalScene;

		public override void AddedToGame ()
		{
			base.AddedToGame ();

			// Looked up on every add. The scene's lambdas capture this instance, and the last step
			// removes it from the game.
			var oldMan = NamedObject.GetNamedObject ("OldManFinal") as OldManFinal;

			// Unlike the Father intro keys, PlayedEndSequence is written only in the scene's last
			// step. If the scene never reaches that step, it plays again the next time this object
			// is added.
			playedCutScene = PixSaveState.HasKey("PlayedEndSequence");
			if(playedCutScene)
			{
				finalScene = null;
				this.Animation.PlaySequence("Stand");
			}

			if(!playedCutScene)
			{
				playedCutScene = true;

				// After an add where the scene did not finish, the earlier sequence and the old
				// man it captured are kept and restarted.
				if(finalScene == null)
				{
					finalScene = new ScriptedSequence
					{
						Steps = new SequenceStep[]
						{
							new SequenceStep
							{
								StepLengthSeconds=2.5f,
								StartAction = () =>
								{
									InGameState.Instance.ShowChapterText("- Epilogue - ");
									InGameState.Instance.Player.Freeze();
								}
							},
							new SpeechSequenceStep(oldMan,"Although you are young and small,\nyou have proven yourself worthy."),
							new SpeechSequenceStep(oldMan,"The Ascent of Kings is complete."),
							new SequenceStep
							{
								StartAction = () =>
								{
									// The old man starts walking 500 scaled units right while he
									// keeps talking, so his last lines play as he leaves.
									oldMan.WalkTo(oldMan.X + PixGame.PixelScale*500,12*PixGame.PixelScale,"Stand");
								}
							},
							new SpeechSequenceStep(oldMan,"Enjoy the moment with\nyour family."),
							new SequenceStep{StepLengthSeconds = 0.25f},
							new SpeechSequenceStep(oldMan,"Then come see me."),
							new SequenceStep{StepLengthSeconds = 1.0f},
							new SpeechSequenceStep(this,"Congratulations, Son!"),
							new SpeechSequenceStep(this,"We are all very proud of you!"),
							new SequenceStep
							{
								StartAction = () =>
								{
									// The key is set before the old man is removed; OldManFinal
									// checks the same key to remove itself on later adds.
									PixSaveState.SetInt("PlayedEndSequence",1);
									InGameState.Instance.Player.Unfreeze();
									this.Animation.PlaySequence("Stand");
									PixGame.Instance.RemoveObject(oldMan);
								}
							},
						}
					};
				}

				finalScene.Start();
				this.Animation.PlaySequence("FaceRight");		
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if(finalScene != null)
				finalScene.Update(secondsElapsed);
		}
	}
}
