/*
 * A pause screen, kept as one shared instance, that freezes the game, lists menu actions beside
 * icons for earned abilities and the count of lesser shrines, and stacks popups over the menu.
 * Start pauses the game and refreshes the menu and status, and Stop undoes only the pause it
 * caused. Menu actions either pop this state, push another state by name, open a store listing, or
 * raise a confirmation popup. The popups stack and the dock's children change together, and each
 * popup is also pushed as the active input element, so ClosePopup undoes the most recent one on
 * all three.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using Microsoft.Xna.Framework.Input;


namespace Ascent
{
    public class PauseMenuState : UIGameState
    {
        HorizontalStack currentAbilityStack; 

        Dock dock;

        /// <summary>
        /// True when the game was already paused as Start ran, so Stop leaves that pause in place
        /// rather than resuming a game this state did not pause.
        /// </summary>
        private bool wasPaused;
        /// <summary>
        /// Keyed by the ability name passed to AddIcon, which UpdateStatus also looks up as a save
        /// key.
        /// </summary>
        Dictionary<String, ImageElement> abilityImages;
        private TextBlock shrineText;

        GameMenu pauseMenu;
        GameMenuItem buyNow, aboutDisplay, moreGames, rateGame; 

        /// <summary>
        /// Created lazily on first read of Instance and never replaced, so every caller shares one
        /// menu tree and one popup stack.
        /// </summary>
        private static PauseMenuState instance;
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
        /// Open popups, newest on top; ClosePopup removes them in reverse order of ShowPopup.
        /// </summary>
        Stack<UIElement> popups;

        /// <summary>
        /// Builds the menu once, the first time Instance is used (today in LoadContent, when the
        /// game adds the state): the outline holds the menu on the left and the ability icons with
        /// the shrine count on the right. Popups are added to the full-screen dock above it.
        /// </summary>
        private PauseMenuState()
            : base()
        {
            // Icons of abilities not yet earned are drawn dark. ImageElement ignores the colour's
            // alpha, so the dimming is in the colour itself.
            hiddenColor = new PixColor(64, 64, 64, 255);
            popups = new Stack<UIElement>();
            abilityImages = new Dictionary<String, ImageElement>();

            dock = new Dock();
            dock.HorizontalAlignment = EHorizontalAlignment.Stretch;
            dock.VerticalAlignment = EVerticalAlignment.Stretch;

            // The outline is made before its contents so it draws beneath them.
            NinePatch outline = new NinePatch(PixGame.Instance.GetImage("PauseMenuOutline"));
            outline.HorizontalAlignment = EHorizontalAlignment.Center;
            outline.VerticalAlignment = EVerticalAlignment.Center;
            dock.Children.Add(outline);

            HorizontalStack contents = new HorizontalStack();
            contents.HorizontalPadding = PixGame.PixelScale * 5;
            contents.VerticalPadding = PixGame.PixelScale * 5;
            outline.Child = contents;

            List<GameMenuItem> items = new List<GameMenuItem>();
            items.Add(new GameMenuItem { Name = "Resume", SelectAction = Close });
            items.Add(new GameMenuItem { Name = "Map", SelectAction = GoToMap });

            // The options state is added only on platforms that have options to set.
            if (AscentGame.DoScreenConfiguration || AscentGame.UseTouchInput)
            {
                items.Add(new GameMenuItem { Name = "Options", SelectAction = GoToOptions });
            }

            aboutDisplay = new GameMenuItem { Name = "About", SelectAction = GoToAbout };
            items.Add(aboutDisplay);

            // Always built; UpdateMenu shows it only in the trial.
            buyNow = new GameMenuItem { Name = "Buy Now", SelectAction = BuyNow };
            items.Add(buyNow);

            // On platforms that cannot open URLs, moreGames and rateGame stay null and are left
            // out of the menu.
            if (AppStore.CanOpenURLs)
            {
                moreGames = new GameMenuItem { Name = "More Games", SelectAction = PixGame.Instance.ShowWebsite };
                items.Add(moreGames);

                rateGame = new GameMenuItem { Name = "Rate", SelectAction = RateGame };
                items.Add(rateGame);
            }

            items.Add(new GameMenuItem { Name = "Restart", SelectAction = ConfirmRestart });
            items.Add(new GameMenuItem { Name = "Exit", SelectAction = ConfirmExit });

            // No exit action: Update handles MenuBack, which suspends instead on Amazon.
            pauseMenu = new GameMenu(items, null);
            contents.Children.Add(pauseMenu);

            VerticalStack statusStack = new VerticalStack();
            statusStack.HorizontalPadding = PixGame.PixelScale * 5;
            statusStack.VerticalAlignment = EVerticalAlignment.Center;
            contents.Children.Add(statusStack);

            currentAbilityStack = new HorizontalStack();
            currentAbilityStack.HorizontalAlignment = EHorizontalAlignment.Center;
            statusStack.Children.Add(currentAbilityStack);

            // The names are the save keys the abilities are stored under.
            AddIcon("Boots");
            AddIcon("Gloves");
            AddIcon("Slingshot");
            AddIcon("Water");
            AddIcon("Earth");
            AddIcon("Air");

            shrineText = new TextBlock();
            shrineText.HorizontalAlignment = EHorizontalAlignment.Center;
            shrineText.VerticalPadding = PixGame.PixelScale * 3;
            statusStack.Children.Add(shrineText);

            Element = dock;
        }//End constructor

        private void BuyNow()
        {
            PixGame.Instance.OpenUrl(GetStoreUrl(AppStore.UpsellAppID));
        }

        private void RateGame()
        {
            PixGame.Instance.OpenUrl(GetStoreUrl(AppStore.AppID));
        }

        /// <summary>
        /// The store listing of an app, in the address form each Android store opens.
        /// </summary>
        private static string GetStoreUrl(string appId)
        {
            if (AppStore.StoreType == EAppStore.Amazon)
            {
                return "amzn://apps/android?p=" + appId;
            }
            return "market://details?id=" + appId;
        }
               
        /// <summary>
        /// Run on each Start: shows Buy Now only in trial mode, moves the highlight back to the
        /// first item (Resume), and asks for a new layout because an item's visibility may have
        /// changed.
        /// </summary>
        public void UpdateMenu()
        {
            if (buyNow != null)
            {
                buyNow.UIElement.Visible = PixGame.Instance.IsTrialMode;
            }
            pauseMenu.SelectIndex(0, false);
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// The image name is "Icon" plus the ability name, so "Water" loads "IconWater". The icon
        /// joins the dictionary and the stack; a repeated name would replace the dictionary entry
        /// yet still add another icon to the stack.
        /// </summary>
        private void AddIcon(String name)
        {
            ImageElement imageElem = new ImageElement("Icon" + name) { HorizontalPadding = PixGame.PixelScale * 3, VerticalPadding = PixGame.PixelScale * 3 };
            abilityImages[name] = imageElem;
            currentAbilityStack.Children.Add(imageElem);
        }

        /// <summary>
        /// Recomputed on every Start: an icon is white when its save key exists and dimmed
        /// otherwise, and the shrine line reads, for 3 of 10 visited, "Lesser Shrines\n3 of 10".
        /// </summary>
        private void UpdateStatus()
        {
            ImageElement imageElem;
            foreach (String name in abilityImages.Keys)
            {
                imageElem = abilityImages[name];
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
            
            // Recorded before pausing, so opening this menu over an already paused game does not
            // cause Stop to resume it.
            wasPaused = PixGame.Instance.Paused;
            if (!wasPaused)
            {
                PixGame.Instance.PauseGame();
            }
        }

        /// <summary>
        /// Reverses Start: resumes only if Start did the pausing, then clears pressed input so the
        /// button that closed the menu is not also seen by the game this frame.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (!wasPaused)
            {
                PixGame.Instance.ResumeGame();
            }
            PixGame.InputManager.ClearPressed();

            // Recenters the camera on the player at once, with zero elapsed time, so the first
            // frame after the menu does not show the camera catching up.
            InGameState.Instance.ForceCameraCenter = true;
            InGameState.Instance.UpdateCamera(0);
        }

        /// <summary>
        /// Every popup goes through here. It asks for a save on the next frame, draws the popup
        /// above the menu in the dock, gives it input focus and records it for ClosePopup.
        /// </summary>
        public void ShowPopup(UIElement popup)
        {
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
            // The default popup has one Continue button on the ContinueOrBack input that closes it
            // and then runs closeAction, which may be null.
            ShowPopup(text, ninePatchImage, new DialogInput { ButtonName = "ContinueOrBack", Text = "Continue", CloseOnInput = true, Action = closeAction });
        }

        public void ShowPopup(String text, PixImage ninePatchImage, params DialogInput[] inputs)
        {
            Popup popup = new Popup(text, ninePatchImage, inputs);
            // Closing a popup always goes through ClosePopup, which pops both the input focus and
            // the popup stack.
            popup.CloseAction = ClosePopup;

            ShowPopup(popup);
        }

        /// <summary>
        /// Removes the newest popup and its input focus together; when no popup is open it does
        /// nothing.
        /// </summary>
        public void ClosePopup()
        {
            if (popups.Count > 0)
            {
                PixGame.Instance.UserInterface.PopActiveInputElement();
                dock.Children.Remove(popups.Pop());
            }
        }

        /// <summary>
        /// Exit needs the Action button released before it fires, so the press that chose the menu
        /// item does not also confirm at once; No uses MenuBack and only closes the popup.
        /// </summary>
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

        /// <summary>
        /// Close pops this state first, so Stop resumes the game and clears input before the
        /// restart runs.
        /// </summary>
        private void Restart()
        {
            Close();
            InGameState.Instance.RestartGame();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Back and the pause button both leave the menu, but on the Amazon store they suspend
            // the app instead and the menu stays open.
            if (PixGame.InputManager.WasClicked("MenuBack") || PixGame.InputManager.WasClicked("ShowPauseMenu"))
            {
                PixGame.Instance.PlaySound("MenuBack");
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
