/*
 * The kinds of store AppStore.StoreType can hold, numbered from zero in the order listed.
 */
namespace PixelEngine
{
    public enum EAppStore
    {
        GooglePlay,
        Amazon,
        AmazonLuna,
        Nook,
        iOS,
        AppleTV,
        Ouya,
        OuyaStore,
        OuyaDev,
        OculusStore
    }
}
