/// <summary>
/// Sets up and launches the game at startup: it gets the screen size from SetScreenScale, picks a
/// scale argument for AscentGame from the height, fills in store IDs for the chosen store, then
/// hands the game to StartGame.
/// </summary>
public class AscentUnityHost : UnityHost {
    void Start() {

        int width, height;
        SetScreenScale(960, out width, out height);

        IsTrialMode = true;

        PixelEngine.PixGame game;
        // The third argument rises with height: 450 gives 2, 500 gives 3, and 720 gives 4.
        if (height < 480) game = new Ascent.AscentGame(width, height, 2, true, true);
        else if (height < 600) game = new Ascent.AscentGame(width, height, 3, true, true);
        else game = new Ascent.AscentGame(width, height, 4, true, true);


        PixelEngine.AppStore.StoreType = PixelEngine.EAppStore.GooglePlay;

        // change this to match your actual application id (the one in the bundle identifier)
        string appId = "com.example.Ascent";

        switch (PixelEngine.AppStore.StoreType) {
            case PixelEngine.EAppStore.GooglePlay:
            case PixelEngine.EAppStore.Amazon:
                // In trial mode the ID gets "Free" appended, as in com.example.AscentFree, while
                // the upsell ID stays the full app ID.
                PixelEngine.AppStore.AppID = IsTrialMode ? appId + "Free" : appId;
                PixelEngine.AppStore.UpsellAppID = appId;
                PixelEngine.PixGameBase.WebsiteURL = "http://www.brarafensoftware.example/p/android.html";
                break;

            case PixelEngine.EAppStore.Nook:
                PixelEngine.AppStore.AppID = PixelEngine.AppStore.UpsellAppID = "YOUR_NOOK_APP_ID";
                PixelEngine.PixGameBase.WebsiteURL = "http://www.brarafensoftware.example/p/nook.html";
                break;
        }

        StartGame(game);

    }
}
