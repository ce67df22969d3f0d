using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Inherit this class to power the basic engine code member variables and functions
	/// needed by an object to be added to the game as a Rectangle-hitbox-based physical object.  Inherits from 
	/// Pix2DLocatableObject.
	/// </summary>
	public class PixCollidableObject : Pix2DLocatableObject, IComparable
	{
		protected float width;
		protected float height;
		/// <summary>
		/// Set only through SetCollisionGroup; changing it after AddedToGame leaves registration
		/// unchanged.
		/// </summary>
		private string collisionGroup = null;
		private bool collisionEnabled = false;
		private float collisionPriority = 0.5f;
		protected PixMask mask = null;

		public float Width //the width of the object
		{
			get
			{
				return this.width;
			}
		}

		public float Height //the height of the object
		{
			get
			{
				return this.height;
			}
		}

		public PixMask Mask
		{
			get
			{
				return mask;
			}
			set
			{
				mask = value;
			}
		}

		public float CollisionPriority
		{
			get
			{
				return collisionPriority;
			}
			set
			{
				collisionPriority = value;
			}
		}

		public virtual bool CollisionEnabled
		{
			get
			{
				return collisionEnabled;
			}
			set
			{
				collisionEnabled = value;
			}
		}

		public string CollisionGroup
		{
			get
			{
				return collisionGroup;
			}
		}

		public virtual Rectangle BoundingBox
		{
			get
			{
				// Casting to int drops the fraction, so X = 3.7 gives a box starting at 3.
				return new Rectangle((int)X, (int)Y, (int)width, (int)height);
			}
		}

		public float MidX
		{
			get
			{
				return X + Width / 2.0f;
			}
			set
			{
				// Keeps the centre at value: with Width 10, MidX = 50 sets X to 45.
				X = value - Width / 2.0f;
			}
		}

		public float MidY
		{
			get
			{
				return Y + Height / 2.0f;
			}
			set
			{
				Y = value - Height / 2.0f;
			}
		}

		public Vector2 MidPoint
		{
			get
			{
				return new Vector2(MidX, MidY);
			}
			set
			{
				MidX = value.X;
				MidY = value.Y;
			}
		}


		protected void SetCollisionGroup(string collisionGroup)
		{
			SetCollisionGroup(collisionGroup, true);
		}

		protected void SetCollisionGroup(string collisionGroup, bool collisionEnabled)
		{
			this.collisionGroup = collisionGroup;
			this.collisionEnabled = collisionEnabled;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// Objects with no group never register, so RemovedFromGame must use the same null
			// check to keep unregistering matched.
			if (collisionGroup != null)
			{
				scene.RegisterForCollisions(this);
			}
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			if (collisionGroup != null)
			{
				scene.UnregisterForCollisions(this);
			}
		}


		/// <summary>
		/// allows us to compare objects with the sorted list classes
		/// applicable in PixCollidableObjects
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			// Orders by CollisionPriority ascending, so with the default 0.5 a 0.2 object sorts
			// first; throws if obj is not a PixCollidableObject.
			return CollisionPriority.CompareTo(((PixCollidableObject)obj).CollisionPriority);
		}

		/// <summary>
		/// Uses centres, not corners: a 10x10 object at (0,0) and one at (20,0) are 20 apart,
		/// centre to centre.
		/// </summary>
		public override float GetDistance(PixCollidableObject otherObject)
		{
			return (float)Math.Sqrt((MidX - otherObject.MidX) * (MidX - otherObject.MidX) + (MidY - otherObject.MidY) * (MidY - otherObject.MidY));
		}

		/// <summary>
		/// The given point is compared with this object's centre, not its corner.
		/// </summary>
		public override float GetDistance(float otherX, float otherY)
		{
			return (float)Math.Sqrt((MidX - otherX) * (MidX - otherX) + (MidY - otherY) * (MidY - otherY));
		}

	}
}
