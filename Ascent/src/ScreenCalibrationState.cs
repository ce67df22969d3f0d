/*
 * Full-screen menu for adjusting the title-safe area. It builds a solid-colored dock with a flying
 * blob image in each corner, centered instructions and a save footer, and it pauses the game on
 * Start unless the game was already paused. Each Update flaps the blobs and moves TitleSafePercent
 * by the summed movement and look axes. An Action click saves the value, recenters the camera and
 * pops the state, and Stop restores the earlier pause state.
 */
using System;
using System.Collections.Generic;
using PixelEngine;

namespace Ascent
{
    /// <summary>
    /// GameState that shows a screen calibration menu to adjust
    /// title safe area.
    /// </summary>
    public class ScreenCalibrationState : UIGameState
    {
        Dock dock;
        /// <summary>
        /// Remembers whether the game was paused before Start, so Stop only resumes a pause this
        /// state created.
        /// </summary>
        bool wasPaused = false;
        /// <summary>
        /// Corner blob elements, kept so Update can swap their wing frame each tick.
        /// </summary>
        List<ImageElement> blobs = new List<ImageElement>();
        PixImage blobImage = PixGame.Instance.GetImage("BlobFlying");

        public ScreenCalibrationState()
        {
            // Start pauses the game, so this state must keep updating while paused for its Update
            // to run.
            UpdateWhenPaused = true;
            DrawScene = false;

            dock = new Dock();
            dock.HorizontalAlignment = EHorizontalAlignment.Stretch;
            dock.VerticalAlignment = EVerticalAlignment.Stretch;
            dock.BackgroundColor = new PixColor(13, 173, 213);

            Element = dock;

            // make our flying blobs
            UIElement blob1 = AddFlyingBlob();
            // Each blob is aligned to a dock corner, so the player shrinks or grows the safe area
            // until all four are just visible.
            blob1.HorizontalAlignment = EHorizontalAlignment.Left;
            blob1.VerticalAlignment = EVerticalAlignment.Top;
            dock.Children.Add(blob1);

            UIElement blob2 = AddFlyingBlob();
            blob2.HorizontalAlignment = EHorizontalAlignment.Right;
            blob2.VerticalAlignment = EVerticalAlignment.Top;
            dock.Children.Add(blob2);

            UIElement blob3 = AddFlyingBlob();
            blob3.HorizontalAlignment = EHorizontalAlignment.Left;
            blob3.VerticalAlignment = EVerticalAlignment.Bottom;
            dock.Children.Add(blob3);

            UIElement blob4 = AddFlyingBlob();
            blob4.HorizontalAlignment = EHorizontalAlignment.Right;
            blob4.VerticalAlignment = EVerticalAlignment.Bottom;
            dock.Children.Add(blob4);


            VerticalStack stack = new VerticalStack();
            stack.HorizontalAlignment = EHorizontalAlignment.Center;
            stack.VerticalAlignment = EVerticalAlignment.Center;
            dock.Children.Add(stack);

            stack.Children.Add(new TextBlock()
                {
                    Text = "Screen Size Adjustment\n\n\n",
                    FontScale = 1.5f,
                    HorizontalAlignment = EHorizontalAlignment.Center
                });

            stack.Children.Add(new TextBlock()
                {
                    Text = "Please use a thumbstick or the DPad to adjust the display size\n"
                    + "so that you can just fully see all of the green critters in the corners."
                });

            HorizontalStack footerStack = new HorizontalStack();
            footerStack.HorizontalAlignment = EHorizontalAlignment.Center;
            footerStack.VerticalAlignment = EVerticalAlignment.Bottom;
            footerStack.VerticalPadding = PixGame.PixelScale * 10;
            dock.Children.Add(footerStack);
            
            footerStack.Children.Add(new ImageElement("ButtonY")
                {
                    HorizontalPadding = PixGame.PixelScale * 2,
                    VerticalAlignment = EVerticalAlignment.Center,
                });

            footerStack.Children.Add(new TextBlock("Save Changes")
            {
                VerticalAlignment = EVerticalAlignment.Center,
            });
            
        }


        /// <summary>
        /// Only creates the element and records it in blobs; the caller sets its alignment and adds
        /// it to the dock.
        /// </summary>
        UIElement AddFlyingBlob()
        {
            ImageElement elem = new ImageElement(blobImage);
            blobs.Add(elem);
            return elem;
        }


        public override void Start()
        {
            base.Start();

            wasPaused = PixGame.Instance.Paused;
            if (!wasPaused)
            {
                PixGame.Instance.PauseGame();
            }
        }
        

        public override void Stop()
        {
            base.Stop();
            
            if (!wasPaused)
            {
                PixGame.Instance.ResumeGame();
            }

            // Clears pressed input and recenters the camera immediately with a zero time step
            // after the safe area change.
            PixGame.InputManager.ClearPressed();
            InGameState.Instance.ForceCameraCenter = true;
            InGameState.Instance.UpdateCamera(0);
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // adjust "blob" positions
            foreach (ImageElement elem in blobs)
            {
                // All blobs share one frame: the sine of seven times total seconds picks frame 0
                // when positive and frame 1 otherwise, giving a flap cycle of about 0.9 seconds.
                float wingFrame = (float)Math.Sin(PixGame.Instance.TotalSecondsElapsed * 7);
                elem.SourceRectangle = PixAnimation.GetFrameRectangle(blobImage, 
                    12 * PixGame.PixelScale,
                    8 * PixGame.PixelScale,
                    wingFrame > 0 ? 0 : 1);
            }

            // Axes are summed, so pushing two at once doubles the rate; at a combined value of 1
            // the percent moves 0.2 per second, or 0.1 after half a second.
            float move = PixGame.InputManager.GetAxis("MoveLeftRight")
                            + PixGame.InputManager.GetAxis("MoveUpDown")
                            + PixGame.InputManager.GetAxis("LookLeftRight")
                            + PixGame.InputManager.GetAxis("LookUpDown");

            AscentGame.Instance.SetTitleSafePercent(
                AscentGame.Instance.TitleSafePercent + move * secondsElapsed * 0.2f);

            // Are we done?
            if (PixGame.InputManager.WasClicked("Action"))
            {
                PixGame.Instance.PlaySound("MenuBack");
                Close();
            }
        }


        void Close()
        {
            // Saves the value under TitleSafePercent before popping the state.
            PixSaveState.SetFloat("TitleSafePercent", AscentGame.Instance.TitleSafePercent);
            InGameState.Instance.ForceCameraCenter = true;
            
            PixGame.Instance.PopGameState();
        }
    }
}
