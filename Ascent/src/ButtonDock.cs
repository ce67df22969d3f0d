/*
 * Builds the on-screen control overlay as a dock that starts hidden. On touch builds it places a
 * translucent joystick pad at the top-left, registers that pad as the source of the MoveLeftRight
 * and MoveUpDown axes, and puts the shoot, action and jump buttons at the top-right. The menu
 * button is added on every build, at the top centre. All paddings and image scales derive from
 * DPad.Scale and are applied by UpdateScale, which the constructor calls last.
 */
using System;
using PixelEngine;

namespace Ascent
{
    /// <summary>
    /// On-screen controls. Touch builds get a joystick pad with shoot, action and jump buttons;
    /// every build gets the menu button.
    /// </summary>
    public class ButtonDock : Dock
    {
        /// <summary>
        /// These touch-only fields are assigned only when UseTouchInput is true and stay null
        /// otherwise, which is why UpdateScale checks the same flag before using them.
        /// </summary>
        UIElementWrapper imageWrapper;
        ImageElement padImage;
        DPadTouchButton shootButton;
        DPadTouchButton jumpButton;
        DPadTouchButton menuButton;
        DPadTouchButton actionButton;
        JoyTouchpad joyTouchPad;

        public DPadTouchButton ShootButton
        {
            get { return shootButton; }
            private set { shootButton = value; }
        }
        public DPadTouchButton ActionButton
        {
            get { return actionButton; }
            private set { actionButton = value; }
        }
        public JoyTouchpad JoyTouchPad
        {
            get { return joyTouchPad; }
            private set { joyTouchPad = value; }
        }

        public ButtonDock()
        {
            // Starts hidden; nothing in this class ever makes it visible.
            Visible = false;

            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Top;

			if (AscentGame.UseTouchInput)
			{
				Dock joyTouchDock = new Dock();
				joyTouchDock.HorizontalAlignment = EHorizontalAlignment.Left;
				joyTouchDock.VerticalAlignment = EVerticalAlignment.Top;
				
				Children.Add(joyTouchDock);

				// The wrapper exists so that its padding, set in UpdateScale, can offset the pad
				// image from the dock's corner without moving the stretched touch pad beside it.
				imageWrapper = new UIElementWrapper();
				joyTouchDock.Children.Add(imageWrapper);
				padImage = new ImageElement("JoyTouchpad")
				{
					HorizontalAlignment = EHorizontalAlignment.Left,
					VerticalAlignment = EVerticalAlignment.Top,
					Alpha = 0.25f
				};
				imageWrapper.Child = padImage;
				// The touch pad stretches over the same dock as the image and is handed that image
				// through PadImage. Its MaxPixelScale is read from DPad.Scale only here.
				JoyTouchPad = new JoyTouchpad() { MaxPixelScale = DPad.Scale, HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch };
				JoyTouchPad.SwipeDownAction = "Stomp";
				JoyTouchPad.PadImage = padImage;

				// The movement axes read from this touch pad, so it must exist before the input
				// manager is queried for movement.
				PixGame.InputManager.AddAxis("MoveLeftRight", new JoyTouchpadAxis(joyTouchPad, EJoyToucpadAxisType.Horizontal));
				PixGame.InputManager.AddAxis("MoveUpDown", new JoyTouchpadAxis(joyTouchPad, EJoyToucpadAxisType.Vertical));

				joyTouchDock.Children.Add(JoyTouchPad);

				HorizontalStack actionButtonStack = new HorizontalStack()
				{
					HorizontalAlignment = EHorizontalAlignment.Right,
					VerticalAlignment = EVerticalAlignment.Top,
					HorizontalPadding = PixGame.PixelScale,
					VerticalPadding = DPad.Scale
				};
				// The shoot button sits to the left of a column holding Action above Jump.
				// Assigning through the properties makes them readable from outside, while their
				// setters stay private.
				actionButtonStack.Children.Add(ShootButton = new DPadTouchButton("Shoot", "Shoot") { VerticalAlignment = EVerticalAlignment.Top });
				VerticalStack stack = new VerticalStack();
				stack.Children.Add(ActionButton = new DPadTouchButton("Action", "Action") { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
				stack.Children.Add(jumpButton = new DPadTouchButton("Jump", "Jump") { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
				actionButtonStack.Children.Add(stack);
				Children.Add(actionButtonStack);
			}

            // Added after the touch controls, so on every build it is the dock's last child.
            Children.Add(menuButton = new DPadTouchButton("ShowPauseMenu", "ShowMenu") { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Top });

            // Applies the initial sizes. For example, with DPad.Scale 2 the shoot button gets
            // padding of 12 horizontally and 6 vertically.
            UpdateScale();
        }

        /// <summary>
        /// Re-applies the DPad.Scale sizes; call it after DPad.Scale changes. Each button's child
        /// is assumed to be an ImageElement.
        /// </summary>
        public void UpdateScale()
        {
            if (AscentGame.UseTouchInput)
            {
                // Pads the joystick image 5 scale units in from the top-left, so with a scale of 3
                // it sits 15 pixels in from each edge.
                imageWrapper.HorizontalPadding = 5 * DPad.Scale;
                imageWrapper.VerticalPadding = 5 * DPad.Scale;
                padImage.Scale = DPad.Scale;

                ActionButton.HorizontalPadding = 4.0f * DPad.Scale;
                ActionButton.VerticalPadding = 3.0f * DPad.Scale;
                (ActionButton.Child as ImageElement).Scale = DPad.Scale;

                ShootButton.HorizontalPadding = 6.0f * DPad.Scale;
                ShootButton.VerticalPadding = 3.0f * DPad.Scale;
                (ShootButton.Child as ImageElement).Scale = DPad.Scale;

                jumpButton.HorizontalPadding = 4.0f * DPad.Scale;
                jumpButton.VerticalPadding = 3.0f * DPad.Scale;
                (jumpButton.Child as ImageElement).Scale = DPad.Scale;
            }

            // This runs on every build, so the menu button's child must be an ImageElement even
            // when touch input is off.
            menuButton.HorizontalPadding = 4.0f * DPad.Scale;
            menuButton.VerticalPadding = 3.0f * DPad.Scale;
            (menuButton.Child as ImageElement).Scale = DPad.Scale;
        }
    }
}
