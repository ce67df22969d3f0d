/*
 * Sprite NPC that can walk to a target X and stop there. WalkTo picks the run direction and speed,
 * and each Update stops the walk once X reaches or passes the target, then plays the requested end
 * animation.
 */
using PixelEngine;

namespace Ascent
{
    public class WalkingNPC : NPC
    {
        bool doWalk = false;
        protected ScriptedSequence cutScene;
        float desiredX;
        string endAnimation;

        public WalkingNPC(string image, int spriteWidth, int spriteHeight)
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage(image),
                spriteWidth * PixGame.PixelScale,
                spriteHeight * PixGame.PixelScale);
            // Frame layout expected in every sheet: 0 stand, 1 and 4 facing, 2-3 and 5-6 running,
            // 7 injured, 8 injured-hit.
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("FaceRight", new int[] { 1 });
            Animation.AddSequence("FaceLeft", new int[] { 4 });
            Animation.AddSequence("RunRight", new int[] { 2, 3 }, .1f, true);
            Animation.AddSequence("RunLeft", new int[] { 5, 6 }, .1f, true);
            Animation.AddSequence("JumpRight", new int[] { 3 });
            Animation.AddSequence("JumpLeft", new int[] { 6 });
            Animation.AddSequence("Injured", new int[] { 7 });
            Animation.AddSequence("InjuredHit", new int[] { 8 }, 2);
            Depth = .65f;
            
            SetCollisionGroup("NPC");
            GenerateCollisionMaskFromAnimation();

            CollisionEnabled = true;
        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            // Clears any walk left over from before, so a re-added NPC starts standing still.
            doWalk = false;
            DX = 0;
        }


        public void WalkTo(float desiredX, float speed, string endAnimation)
        {
            this.desiredX = desiredX;
            this.endAnimation = endAnimation;
            doWalk = true;

            // An equal target takes the left branch, and Update stops the walk on its next tick
            // since X <= desiredX already holds.
            if (desiredX > X)
            {
                Animation.PlaySequence("RunRight");
                DX = speed;
            }
            else
            {
                Animation.PlaySequence("RunLeft");
                DX = -speed;
            }

            // Run animation speed tracks walk speed: 4 scaled pixels gives 1, and 8 gives 2.
            Animation.CurrentSequence.AnimationSpeed = speed / (PixGame.PixelScale * 4);
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (doWalk)
            {
                // X is not snapped to desiredX, so the NPC can stop a little past the target.
                if (DX > 0 && X >= desiredX
                    || DX < 0 && X <= desiredX)
                {
                    doWalk = false;
                    DX = 0;
                    Animation.PlaySequence(endAnimation);
                }
            }
        }
    }
}
