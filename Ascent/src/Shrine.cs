/*
 * Base for shrines the player kneels at. While the player overlaps a shrine, a context prompt is
 * shown each frame. The first press of Action marks the shrine visited, runs the subclass's
 * Activate, plays a sound and stores SaveName in the save state, and later presses run ReActivate.
 * Visited is read back from the save state when the shrine joins the game.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Ascent
{
    public abstract class Shrine : PixDrawable
    {
        private bool visited;

        public bool Visited
        {
            get { return visited; }
            set { visited = value; }
        }

        protected abstract String SaveName { get; }

        public Shrine()
        {
            Image = PixGame.Instance.GetImage("Shrine");
            Depth = 0.65f;
            CollisionEnabled = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Only whether the key exists matters, not its stored value.
            Visited = PixSaveState.HasKey(SaveName);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (Scene.CheckCollision(this, "Player") != null)
            {
                // A disabled player gets no prompt and cannot activate the shrine.
                if (InGameState.Instance.Player.Enabled)
                {
                    if (PixGame.InputManager.WasPressed("Action"))
                    {
                        if (!Visited)
                        {
                            Visited = true;
                            Activate();

                            PixGame.Instance.PlaySound("PowerUp");

                            // Saved after Activate, so any save state read inside Activate still
                            // shows this shrine as not visited.
                            PixSaveState.SetInt(SaveName, 1);
                        }
                        else
                        {
                            ReActivate();
                        }
                    }

                    InGameState.Instance.ShowActionContext("Kneel at Shrine");
                }
            }
        }

        public virtual void Activate() { }
        public virtual void ReActivate() { }
    }
}
