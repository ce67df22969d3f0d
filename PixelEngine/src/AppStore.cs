/*
 * Static settings that any code can read or set: a store kind and two app IDs. URL opening is
 * always reported as available.
 */
namespace PixelEngine
{
    public static class AppStore
    {
        public static EAppStore StoreType { get; set; }
        public static string AppID { get; set; }
        public static string UpsellAppID { get; set; }
        public static bool CanOpenURLs { get { return true; } }
    }//End class AppStore
}
