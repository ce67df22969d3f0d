/*
 * Lets an object built from a level receive that level's placed properties after Instantiate
 * positions it.
 */
namespace TileLib
{
    public interface ILevelPropertyObject
    {
        /// <summary>
        /// Instantiate passes an empty set, not null, when none were placed.
        /// </summary>
        void SetProperties(LevelObjectProperties properties);
    }
}
