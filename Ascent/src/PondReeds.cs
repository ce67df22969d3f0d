/*
 * Lets the player pick reeds once per save. While the reeds overlap the player and the
 * "PickedReeds" key is absent, an Action click stores the key and awards a power-up. Without the
 * click, a context prompt is shown instead.
 */
using PixelEngine;

namespace Ascent
{
    public class PondReeds : PixDrawable
    {
        public PondReeds()
        {
            Image = PixGame.Instance.GetImage("PondReeds");

            CollisionEnabled = true;

            Depth = 0.65f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (PixelCollision.CheckCollision(this, InGameState.Instance.Player))
            {
                // Once the key is stored, both the prompt and the award stop for good, including
                // after later loads of that save state.
                if (!PixSaveState.HasKey("PickedReeds"))
                {
                    if (PixGameBase.InputManager.WasClicked("Action"))
                    {
                        PixSaveState.SetInt("PickedReeds", 1);

                        InGameState.Instance.AwardPowerUp("You now have some pond reeds.\nBesty loves these!");
                    }
                    else
                    {
                        // The prompt is requested on every frame of overlap until the player picks
                        // the reeds or walks away.
                        InGameState.Instance.ShowActionContext("Pick some reeds");
                    }
                }
            }
        }

    }
}
