/*
 * Shared enums for facing direction, tile layer kinds and touchpad axes, plus interfaces for
 * objects that can be named or triggered.
 */
using PixelEngine;
using Microsoft.Xna.Framework.Graphics;
using TileLib;

namespace Ascent
{
    enum EFacingDirection { Right, Left, Forward };

    public enum ELayerType { Decoration, Platform, Climbable, Water, Deadly, Trigger }

    public enum EJoyToucpadAxisType { Horizontal, Vertical } 

    public interface INamedObject
    {
        void SetName(string name);
    }

    public interface ITriggerableObject
    {
        void Trigger();
    }
}
