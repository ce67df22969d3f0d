/*
 * Turns single-finger drags into a floating analogue stick, and turns vertical flicks into pressed
 * input actions. JoyTouchpadAxis exposes either axis of a pad through IInputAxis. JoyTouchpad
 * captures one touch at a time and sets the stick centre from the touch position. As a drag moves,
 * it applies a per-axis dead zone and can re-centre the stick when the finger pulls back from its
 * furthest point. It then clamps the offset into XAxis and YAxis. A stopwatch that starts on
 * release lets a quick re-touch keep the old centre.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using PixelEngine;


namespace Ascent
{
    public class JoyTouchpadAxis : IInputAxis
    {
        public JoyTouchpadAxis(JoyTouchpad pad, EJoyToucpadAxisType axisType)
        {
            this.pad = pad;
            this.axisType = axisType;
        }

        /// <summary>
        /// The input manager argument is ignored, and the value always comes from the pad's stored
        /// axis.
        /// </summary>
        public float GetValue(PixInputManager inputManager)
        {
            return (axisType == EJoyToucpadAxisType.Horizontal ? pad.XAxis : pad.YAxis);
        }

        JoyTouchpad pad;
        EJoyToucpadAxisType axisType;
    }

    public class JoyTouchpad : UIElement
    {
        /// <summary>
        /// These are the screen positions of the current stick centre and of the furthest point
        /// reached on each axis in the current direction.
        /// </summary>
        Vector2 padCenter;

        bool haveTouch = false;
        int touchID;

        float maxX;
        float maxY;

        Vector2 moveAverage;

        /// <summary>
        /// This is the drag distance that maps to a full axis value of ±1.
        /// </summary>
        float maxPixelScale;
        /// <summary>
        /// The largest length the joystick can travel.
        /// </summary>
        public float MaxPixelScale
        {
            get { return maxPixelScale; }
            set { maxPixelScale = value; }
        }

        float deadZone;
        /// <summary>
        /// How far the joystick must move before it registers input
        /// </summary>
        public float DeadZone
        {
            get { return deadZone; }
            set { deadZone = value; }
        }

        /// <summary>
        /// This is how far the finger must pull back from its furthest point before the centre
        /// jumps to that point.
        /// </summary>
        float resetZone;
        public float ResetZone
        {
            get { return resetZone; }
            set { resetZone = value; }
        }

        private float xAxis;
        public float XAxis
        {
            get { return xAxis; }
            private set { xAxis = value; }
        }

        private float yAxis;
        public float YAxis
        {
            get { return yAxis; }
            private set { yAxis = value; }
        }

        private string swipeUpAction;
        public string SwipeUpAction
        {
            get { return swipeUpAction; }
            set { swipeUpAction = value; }
        }

        private string swipeDownAction;
        public string SwipeDownAction
        {
            get { return swipeDownAction; }
            set { swipeDownAction = value; }
        }

        private string swipeLeftAction;
        public string SwipeLeftAction
        {
            get { return swipeLeftAction; }
            set { swipeLeftAction = value; }
        }

        private string swipeRightAction;
        public string SwipeRightAction
        {
            get { return swipeRightAction; }
            set { swipeRightAction = value; }
        }

        ImageElement padImage;
        public ImageElement PadImage
        {
            get { return padImage; }
            set { padImage = value; }
        }

        public JoyTouchpad()
        {
            MaxPixelScale = 50;
            DeadZone = DPad.Scale * 2;
            ResetZone = DPad.Scale * 4;
        }

        /// <summary>
        /// Runs from a release until the next press. Capture uses it to measure how soon a finger
        /// comes back.
        /// </summary>
        Stopwatch timer = new Stopwatch();
        public override bool HandleTouch(PixTouch touch)
        {
            // While a touch is held, other touch IDs go to the base element. Every other touch is
            // consumed, because the method always returns true.
            if (haveTouch && touch.TouchID != this.touchID)
            {
                //No multi-touch on this lite touch controller
                return base.HandleTouch(touch);
            }

            switch (touch.TouchState)
            {
                case EPixTouchState.Pressed:

                    Capture(touch);
                    // Capture has already read the timer. Stopping it here means the next Capture
                    // will always reset the centre until another release restarts it.
                    timer.Stop();

                    break;

                case EPixTouchState.Released:
                case EPixTouchState.Cancelled:

                    ReleaseTouch();
                    haveTouch = false;
                    // Lifting the finger zeroes both axes at once, so the stick does not keep
                    // pushing after release.
                    XAxis = YAxis = 0;
                    if (padImage != null)
                    {
                        padImage.Alpha = .25f;
                    }

                    timer.Reset();
                    timer.Start();

                    break;

                case EPixTouchState.Dragged:

                    // This lets a drag that starts outside the element, or starts without a
                    // Pressed event, still take control of the stick.
                    if (!haveTouch)
                    {
                        Capture(touch);
                    }

                    if (touch.TouchID == touchID)
                    {
                        Vector2 delta = touch.Position - padCenter;

                        // Each axis has its own dead zone. With a DeadZone of 4, a delta of (3,
                        // 20) becomes (0, 20), so purely vertical input stays clean.
                        if (Math.Abs(delta.X) < DeadZone)
                        {
                            delta = new Vector2(0, delta.Y);
                        }

                        if (Math.Abs(delta.Y) < DeadZone)
                        {
                            delta = new Vector2(delta.X, 0);
                        }

                        // A positive delta tracks the largest X reached; zero or negative tracks
                        // the smallest. A pull back past ResetZone moves the centre to that
                        // extreme, so reversing direction responds without crossing the old
                        // centre. For example, with the centre at 100 and ResetZone 8, dragging to
                        // 160 and back to 150 moves the centre to 160.
                        if (delta.X > 0)
                        {
                            if (touch.Position.X > this.maxX)
                            {
                                this.maxX = touch.Position.X;
                            }
                            else
                            {
                                if (maxX - touch.Position.X > ResetZone)
                                {
                                    padCenter = new Vector2(maxX, padCenter.Y);
                                }
                            }
                        }
                        else
                        {
                            if (touch.Position.X < this.maxX)
                            {
                                this.maxX = touch.Position.X;
                            }
                            else
                            {
                                if (maxX - touch.Position.X < -ResetZone)
                                {
                                    padCenter = new Vector2(maxX, padCenter.Y);
                                }
                            }
                        }

                        // The Y axis follows the same extreme-tracking and re-centring rule as X.
                        if (delta.Y > 0)
                        {
                            if (touch.Position.Y > this.maxY)
                            {
                                this.maxY = touch.Position.Y;
                            }
                            else
                            {
                                if (maxY - touch.Position.Y > ResetZone)
                                {
                                    padCenter = new Vector2(padCenter.X, maxY);
                                }
                            }
                        }
                        else
                        {
                            if (touch.Position.Y < this.maxY)
                            {
                                this.maxY = touch.Position.Y;
                            }
                            else
                            {
                                if (maxY - touch.Position.Y < -ResetZone)
                                {
                                    padCenter = new Vector2(padCenter.X, maxY);
                                }
                            }
                        }


                        // Re-centring only affects later events, because delta was taken from the
                        // centre before it moved. With MaxPixelScale 50, a delta of 25 gives 0.5
                        // and a delta of 80 clamps to 1.
                        XAxis = PixUtil.Clamp(delta.X / MaxPixelScale, -1f, 1f);
                        // Y is negated, so dragging toward the top of the screen (negative delta)
                        // gives a positive YAxis.
                        YAxis = PixUtil.Clamp(-delta.Y / MaxPixelScale, -1f, 1f);
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// The centre moves to the touch only if the timer is stopped or more than 0.1 seconds have
        /// passed since release. A faster re-touch keeps the previous centre and extremes.
        /// </summary>
        private void Capture(PixTouch touch)
        {
            //Do an initial snap to where the player touched
            CaptureTouch(touch.TouchID);

            //Track if the player dragged between taps
            if (!timer.IsRunning || (timer.ElapsedTicks / (float)Stopwatch.Frequency) > .1f)
            {
                //If the player dragged the joystick around between taps don't pull the bottom left corner
                padCenter = touch.Position;
                maxX = padCenter.X;
                maxY = padCenter.Y;
            }

            haveTouch = true;
            this.moveAverage = Vector2.Zero;
            this.touchID = touch.TouchID;

            if (padImage != null)
            {
                padImage.Alpha = .5f;
            }
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            // Only flicks whose vertical movement exceeds their horizontal movement are mapped. A
            // negative Delta.Y means up and a positive one means down. A flick with no matching
            // action set falls through to the base class.
            if (gesture.GestureType == EPixGestureType.Flick)
            {
                if (Math.Abs(gesture.Delta.Y) > Math.Abs(gesture.Delta.X))
                {
                    if (!string.IsNullOrEmpty(SwipeUpAction))
                    {
                        if (gesture.Delta.Y < 0)
                        {
                            PixGameBase.InputManager.AddPressed(SwipeUpAction);
                            return true;
                        }
                    }

                    if (!string.IsNullOrEmpty(SwipeDownAction))
                    {
                        if (gesture.Delta.Y > 0)
                        {
                            PixGameBase.InputManager.AddPressed(SwipeDownAction);
                            return true;
                        }
                    }
                }
            }

            return base.HandleGesture(gesture);
        }

    }
}
