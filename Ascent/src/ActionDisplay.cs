/*
 * Shows a prompt made of the action input's icon, or a yellow "[Spacebar]" label when no icon
 * image exists, followed by a changeable caption. The prompt starts hidden and stays hidden until
 * a caption is set.
 */
using System;
using PixelEngine;

namespace Ascent
{
    public class ActionDisplay : HorizontalStack
    {
        TextBlock actionText;

        public ActionDisplay()
        {
            PixImage icon = AscentGame.UseTouchInput ? PixGame.Instance.GetImage("Action") : PixGame.InputManager.GetInputImage("Action");
            if (icon == null)
            {
                Children.Add(new TextBlock("[Spacebar]") { TextColor = PixColor.Yellow });
            }
            else
            {
                ImageElement iconElement = new ImageElement(icon) { VerticalAlignment = EVerticalAlignment.Center };
				if (AscentGame.UseTouchInput)
				{
					// Touch icons come from the game's own images, so they are scaled up to the
					// engine pixel scale.
					iconElement.Scale = PixGame.PixelScale;
				}
                Children.Add(iconElement);
            }
            actionText = new TextBlock() { HorizontalPadding = PixGame.PixelScale * 2, VerticalAlignment = EVerticalAlignment.Center };
            Children.Add(actionText);

            Visible = false;
        }

        public void SetActionText(string text)
        {
            if (text == null)
            {
                Visible = false;
            }
            else
            {
                // Layout is requested only when the caption changes or the prompt was hidden, so
                // repeated calls with the same text do not request a layout update each time.
                if (!Visible || actionText.Text != text)
                {
                    actionText.Text = text;
                    Visible = true;
                    PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
                }
            }

            // This runs after both branches, so a null text also hides the on-screen action button
            // when touch input is used.
            if (AscentGame.UseTouchInput)
            {
                InGameState.Instance.ActionButtonVisible = Visible;
            }
        }
    }
}
