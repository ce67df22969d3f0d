/*
 * Places a pickup that ends the trial the first time the player touches it: it plays a sound,
 * shows a popup and removes itself. The collision mask comes from its image and it joins the
 * "Chalice" collision group.
 */
using PixelEngine;


namespace Ascent
{
    public class Chalice : PixEntity
    {
        private bool triggered = false;

        public Chalice()
        {
            this.Image = PixGame.Instance.GetImage("Chalice");
            GenerateCollisionMaskFromImage();
            SetCollisionGroup("Chalice");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!triggered)
            {
                if (Scene.CheckCollision(this, "Player") != null)
                {
                    // The flag is set before removal so that no further Update can fire the sound
                    // and popup again.
                    triggered = true;

                    PixGame.Instance.PlaySound("PowerUp");
                    InGameState.Instance.ShowPopup("You have found the Chalice of Kings!\n\nYour trial is complete!\n\nThis is my current placeholder ending.\nThanks for testing!");
                    PixGame.Instance.RemoveObject(this);
                }
            }
        }
    }

}
