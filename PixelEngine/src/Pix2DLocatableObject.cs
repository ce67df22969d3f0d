/*
 * Gives a game object a float X/Y location, also readable and settable as a Vector2, and measures
 * straight-line distance to another object's X/Y or to a point.
 */
using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class Pix2DLocatableObject : PixObject
	{

		public float X;
		public float Y;

		/// <summary>
		/// Each get returns a new Vector2, so move the object by assigning a whole vector.
		/// </summary>
		public Vector2 Position
		{
			get
			{
				return new Vector2(X, Y);
			}
			set
			{
				X = value.X;
				Y = value.Y;
			}
		}
		/// <summary>
		/// Uses the other object's raw X and Y, not its midpoint.
		/// </summary>
		public virtual float GetDistance(PixCollidableObject otherObject)
		{
			return (float)Math.Sqrt(
				(X - otherObject.X) * (X - otherObject.X) +
				(Y - otherObject.Y) * (Y - otherObject.Y));
		}

		public virtual float GetDistance(float otherX, float otherY)
		{
			return (float)Math.Sqrt(
				(X - otherX) * (X - otherX) +
				(Y - otherY) * (Y - otherY));
		}

	}

}
