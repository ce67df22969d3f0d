using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using Microsoft.Xna.Framework.Input;


namespace Ascent
{
    /// <summary>
    /// Pause overlay showing ability icons and lesser shrine progress, with a stack of modal
    /// popups.
    /// </summary>
    public class PauseMenuState : UIGameState
    {
        HorizontalStack currentAbilityStack; 

        Dock dock;

        private bool wasPaused;
        Dictionary<String, ImageElement> abilityImages;
        private TextBlock shrineText;

        GameMenu pauseMenu;
        GameMenuItem buyNow, aboutDisplay, moreGames, rateGame; 

        private static PauseMenuState instance;
        /// <summary>
        /// Created on first access; one shared instance.
        /// </summary>
        public static PauseMenuState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PauseMenuState();
                }
                return instance;
            }
        }

        PixColor hiddenColor;
        
        /// <summary>
        /// Popups close in last-opened order; each one also pushed an active input element, which
        /// must be popped with it.
        /// </summary>
        Stack<UIElement> popups;
               
        public void UpdateMenu()
        {
            if (buyNow != null)
            {
                buyNow.UIElement.Visible = PixGame.Instance.IsTrialMode;
            }
            pauseMenu.SelectIndex(0, false);
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        private void AddIcon(String name)
        {
            ImageElement imageElem = new ImageElement("Icon" + name) { HorizontalPadding = PixGame.PixelScale * 3, VerticalPadding = PixGame.PixelScale * 3 };
            abilityImages[name] = imageElem;
            currentAbilityStack.Children.Add(imageElem);
        }

        private void UpdateStatus()
        {
            ImageElement imageElem;
            foreach (String name in abilityImages.Keys)
            {
                imageElem = abilityImages[name];
                // An ability icon is lit only if the save holds a key matching its name, which
                // must match the shrine SaveName such as "Air".
                imageElem.Color = PixSaveState.HasKey(name) ? PixColor.White : hiddenColor;
            }

            shrineText.Text = "Lesser Shrines\n" + ShrineLesser.NumVisited + " of " + ShrineLesser.NumShrines;
        }

        public override void Start()
        {
            base.Start();
            UpdateMenu();
            pauseMenu.SelectIndex(0, false);
            UpdateStatus();
            
            // Pauses only if the game wasn't already paused, so Stop doesn't resume a pause it
            // didn't cause.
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
            // Clears pending presses so the key that closed the menu doesn't also act in gameplay.
            PixGame.InputManager.ClearPressed();

            InGameState.Instance.ForceCameraCenter = true;
            InGameState.Instance.UpdateCamera(0);
        }

        public void ShowPopup(UIElement popup)
        {
            // Each popup asks for a save next frame, so progress from shrine blessings is saved.
            AscentGame.Instance.SaveNextFrame = true;
            dock.Children.Add(popup);
            PixGame.Instance.UserInterface.PushActiveInputElement(popup);
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;

            popups.Push(popup);
        }

        public void ShowPopup(String text)
        {
            ShowPopup(text, (Action)null);
        }

        public void ShowPopup(String text, Action closeAction)
        {
            ShowPopup(text, PixGame.Instance.GetImage("PopupBox"), closeAction);
        }

        public void ShowPopup(String text, PixImage ninePatchImage, Action closeAction)
        {
            ShowPopup(text, ninePatchImage, new DialogInput { ButtonName = "ContinueOrBack", Text = "Continue", CloseOnInput = true, Action = closeAction });
        }

        public void ShowPopup(String text, PixImage ninePatchImage, params DialogInput[] inputs)
        {
            Popup popup = new Popup(text, ninePatchImage, inputs);
            popup.CloseAction = ClosePopup;

            ShowPopup(popup);
        }

        public void ClosePopup()
        {
            // Closing with no popup open does nothing, so a repeated close cannot unbalance the
            // input stack.
            if (popups.Count > 0)
            {
                PixGame.Instance.UserInterface.PopActiveInputElement();
                dock.Children.Remove(popups.Pop());
            }
        }

        public void ConfirmExit()
        {
            ShowPopup("Are you sure you want to exit?", PixGame.Instance.GetImage("PopupBox"),
                new DialogInput { Text = "Yes, Exit", Action = PixGame.Instance.Exit, ButtonName = "Action", WaitForRelease = true, CloseOnInput = true },
                new DialogInput { Text = "No", ButtonName = "MenuBack", CloseOnInput = true }
            );
        }

        public void ConfirmRestart()
        {
            ShowPopup("Are you sure you want to restart?\nAll game progress will be lost.", PixGame.Instance.GetImage("PopupBox"),
                new DialogInput { Text = "Yes, Restart", Action = Restart, ButtonName = "Action", CloseOnInput = true },
                new DialogInput { Text = "No", ButtonName = "MenuBack", CloseOnInput = true }
            );
        }

        private void Restart()
        {
            Close();
            InGameState.Instance.RestartGame();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (PixGame.InputManager.WasClicked("MenuBack") || PixGame.InputManager.WasClicked("ShowPauseMenu"))
            {
                PixGame.Instance.PlaySound("MenuBack");
                // On the Amazon store, back suspends the app instead of closing the menu.
                if (AppStore.StoreType == EAppStore.Amazon)
                {
                    PixGame.Instance.Suspend();
                }
                else
                {
                    Close();
                }
            }
        }

        private void Close()
        {
            PixGame.Instance.PopGameState();
        }

        
        private static void GoToAbout()
        {
            PixGame.Instance.PushGameState("AboutDisplay", false);
        }

        private static void GoToMap()
        {
            PixGame.Instance.PushGameState("MapDisplay", false);
        }

        private static void GoToOptions()
        {
            PixGame.Instance.PushGameState("OptionsMenu", false);
        }
    }
}
