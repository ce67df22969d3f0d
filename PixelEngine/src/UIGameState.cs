/*
 * A game state that shows a UI element tree, with UpdateWhenPaused on and DrawScene off. Start
 * saves the current interface root, installs Element as root and active input element, and
 * requests a layout pass. Stop restores the saved root and pops the input element. Start and Stop
 * must come in pairs, since only one previous root is kept.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace PixelEngine
{
    public class UIGameState : PixGameState
    {
        public UIGameState()
        {
            UpdateWhenPaused = true;
            DrawScene = false;
        }

        public UIGameState(UIElement element) : this()
        {
            Element = element;
        }

        private UIElement previousRoot;

        /// <summary>
        /// Must be set, through the element constructor or by a subclass, before Start installs it.
        /// </summary>
        public virtual UIElement Element { get; protected set; }

        public override void Start()
        {
            base.Start();

            previousRoot = PixGame.Instance.UserInterface.RootUIElement;
            PixGame.Instance.UserInterface.RootUIElement = Element;
            PixGame.Instance.UserInterface.PushActiveInputElement(Element);
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }//End method

        public override void Stop()
        {
            base.Stop();

            PixGame.Instance.UserInterface.RootUIElement = previousRoot;
            PixGame.Instance.UserInterface.PopActiveInputElement();
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

    }//End class UIGameState
}//End namespace
