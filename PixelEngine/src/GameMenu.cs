/*
 * Builds a game menu from a list of GameMenuItem records and wraps each one in a MenuTextButton
 * that shows the item's name. A touch release on a button and a MenuSelect press on the selected
 * index both end in DoSelect, which plays a sound and runs the item's actions; MenuBack runs the
 * menu's ExitAction. SelectionChanged, called here from the constructor, swaps the ImageHost
 * preview and recolors the old and new buttons. Children are cast to MenuTextButton with as and
 * used directly.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public class MenuTextButton : UIElementWrapper
    {
        private GameMenu menu;
        
        private GameMenuItem menuItem;
        public GameMenuItem MenuItem
        {
            get { return menuItem; }
            private set { menuItem = value; }
        }

        public PixColor TextColor
        {
            get { return (Child as TextTouchButton).TextColor; }
            set { (Child as TextTouchButton).TextColor = value; }
        }
        
        /// <summary>
        /// Each button reads these static nine-patches when it is constructed, so changing them
        /// affects only buttons created afterward.
        /// </summary>
        public static PixImage UnpressedNinePatch = PixUI.DefaultUnpressedNinePatch;

        public static PixImage PressedNinePatch = PixUI.DefaultPressedNinePatch;

        public MenuTextButton(GameMenu menu, GameMenuItem item)
        {
            this.menu = menu;
            this.MenuItem = item;
            // Links the item back to the button that shows it, so code holding only the
            // GameMenuItem can reach its UI element.
            item.UIElement = this;

            this.VerticalAlignment = EVerticalAlignment.Center;
            this.HorizontalAlignment = EHorizontalAlignment.Stretch;

            this.Child = new TextTouchButton("Blah", item.Name)
            {
                ReleaseAction = OnClick,
                VerticalAlignment = EVerticalAlignment.Center,
                HorizontalAlignment = EHorizontalAlignment.Stretch,
                VerticalPadding = 0 * PixGame.PixelScale,
                HorizontalPadding = 2 * PixGame.PixelScale,
                PressedNinePatch = MenuTextButton.PressedNinePatch,
                UnpressedNinePatch = MenuTextButton.UnpressedNinePatch
            };
        }

        private void OnClick()
        {
            menu.DoSelect(MenuItem);
        }
    }//End class MenuTextButton

    public class GameMenu : UIMenu
    {
        private ImageElement imageHost;
        public ImageElement ImageHost
        {
            get { return imageHost; }
            set { imageHost = value; }
        }

        private Action exitAction;
        public Action ExitAction
        {
            get { return exitAction; }
            set { exitAction = value; }
        }

        public GameMenu(List<GameMenuItem> menuObjects, Action exitAction) : this(menuObjects, exitAction, 0)
        {
            // no code
        }

        /// <summary>
        /// defaultSelection must index an existing child, because SelectionChanged indexes Children
        /// with it straight away.
        /// </summary>
        public GameMenu(List<GameMenuItem> menuItems, Action exitAction, int defaultSelection)
        {
            ExitAction = exitAction;
            HorizontalAlignment = EHorizontalAlignment.Center;
            VerticalAlignment = EVerticalAlignment.Center;

            foreach (GameMenuItem item in menuItems)
            {
                Children.Add(new MenuTextButton(this, item));
            }//end for

            // Setting selectedIndex directly and passing equal indices with userInitiated false
            // applies the starting item's preview image and color without playing the move sound.
            selectedIndex = defaultSelection;
            SelectionChanged(defaultSelection, defaultSelection, false);

        }//End constructor

        public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
        {
            // The move sound plays only when the user moves to a different child that is visible.
            if (userInitiated && oldIndex != newIndex && Children[newIndex].Visible)
            {
                PixGame.Instance.PlaySound("MenuMove");
            }

            if (imageHost != null)
            {
                imageHost.Image = (Children[newIndex] as MenuTextButton).MenuItem.Image;
            }

            // Colors change only when a MenuNext mapping exists. The old button turns white before
            // the new one gets the yellow tint, so with equal indices the tint wins.
            if (PixGameBase.InputManager.MappingExists("MenuNext"))
            {
                (Children[oldIndex] as MenuTextButton).TextColor = PixColor.White;
                (Children[newIndex] as MenuTextButton).TextColor = new PixColor(255, 255, 100, 255);
            }

        }//End method SelectionChanged

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            
            if (inputManager.WasClicked("MenuSelect"))
            {
                // Clears the pressed input before acting, so the same press is not handled again
                // once the item's actions run.
                inputManager.ClearPressed();
                var button = Children[selectedIndex] as MenuTextButton;
                DoSelect(button.MenuItem);
            }
            else if (ExitAction != null)
            {
                if (inputManager.WasClicked("MenuBack"))
                {
                    inputManager.ClearPressed();
                    PixGame.Instance.PlaySound("MenuBack");
                    ExitAction();
                }
            }
        }


        /// <summary>
        /// Runs in a fixed order: the select sound, then SelectAction, then ExitAction if
        /// ExitOnSelect is set and one exists, then AfterExitAction whether or not the menu exited.
        /// Any of the actions may be null and is then skipped.
        /// </summary>
        internal void DoSelect(GameMenuItem item)
        {
            PixGame.Instance.PlaySound("MenuSelect");

            if (item.SelectAction != null) item.SelectAction();
            if (item.ExitOnSelect && ExitAction != null)
            {
                ExitAction();
            }
            if (item.AfterExitAction != null)
            {
                item.AfterExitAction();
            }

        }//End method DoSelect

    }//End class GameMenu

    //item in a game menu
    public class GameMenuItem
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private Action selectAction;
        public Action SelectAction
        {
            get { return selectAction; }
            set { selectAction = value; }
        }

        private PixImage image;
        public PixImage Image
        {
            get { return image; }
            set { image = value; }
        }

        private UIElement uiElement;
        public UIElement UIElement
        {
            get { return uiElement; }
            set { uiElement = value; }
        }

        private bool exitOnSelect;
        public bool ExitOnSelect
        {
            get { return exitOnSelect; }
            set { exitOnSelect = value; }
        }

        private Action afterExitAction;
        public Action AfterExitAction
        {
            get { return afterExitAction; }
            set { afterExitAction = value; }
        }
        
    }//End class GameMenuItem

}//end namespace PixelEngine
