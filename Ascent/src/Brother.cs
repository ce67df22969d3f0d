using PixelEngine;

namespace Ascent
{
    public class Brother : WalkingNPC
    {
        public Brother(string image)
            : base(image, 13, 16)
        {

        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            // don't show if we passed this point.
            if (PixSaveState.HasKey("PlayedBrotherIntro") && !PixSaveState.HasKey("King"))
            {
                PixGame.Instance.RemoveObject(this);
            }
            else
            {
                // make brother face forward if he is not going to move
                Animation.PlaySequence("Stand");
            }
        }
    }
}
