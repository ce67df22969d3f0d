/*
 * Modal message box: Show sets the text, makes it visible, takes over input and pauses the game,
 * and a Jump press hides it, hands input back and resumes.
 */
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;


namespace Ascent
{
    public class PopupBox : NinePatch
    {
        private TextBlock text;
        public PopupBox() : base(PixGame.Instance.GetImage("PopupBox"))
        {
            // The text is centred inside the nine-patch frame in orange.
            text = new TextBlock { TextColor = new PixelEngine.PixColor(245, 98, 0, 255), HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center, VerticalAlignment = PixelEngine.EVerticalAlignment.Center };
            this.Child = text;
        }

        public void Show(string message)
        {
            this.text.Text = message;
            this.Visible = true;
            // Becoming the active input element lets its HandleInput see the press that closes it.
            PixGame.Instance.UserInterface.PushActiveInputElement(this);
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            PixGame.Instance.PauseGame();

        }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();
        }

        public override void HandleInput(PixelEngine.PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (inputManager.WasPressed("Jump"))
            {
                this.Visible = false;
                PixGame.Instance.UserInterface.PopActiveInputElement();
                PixGame.Instance.ResumeGame();
            }
        }
    }
}
