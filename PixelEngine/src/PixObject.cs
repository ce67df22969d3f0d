namespace PixelEngine
{
    /// <summary>
    /// A base class for objects that can be updated, drawn, and are also part of some sort of scene
    /// </summary>
    public class PixObject :
        IInitializable,
        IDrawable,
        IUpdateable
    {
        /* Properties */
        /// <summary>
        /// The scene this object is a part of
        /// </summary>
        protected PixScene scene;

        /* Public Functions */
        /// <summary>
        /// Called once, after the object is created, after the FrameworkBase gets to start drawing frames
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Assigns the scene this object is a member of
        /// </summary>
        /// <param name="scene">The scene this object will be a member of</param>
        public virtual void SetScene(PixScene scene)
        {
            // Only stores the reference; AddObject calls this before AddedToGame, so overrides of
            // AddedToGame can use scene.
            this.scene = scene;
        }

        /// <summary>
        /// Called once per frame by the owning scene with the frame's elapsed seconds.
        /// </summary>
        public virtual void Update(float secondsElapsed)
        {
        }

        /// <summary>
        /// Called once per frame by the owning scene after Update.
        /// </summary>
        public virtual void Draw()
        {
        }

        /// <summary>
        /// Called after the scene takes reference to this object
        /// </summary>
        public virtual void AddedToGame()
        {
        }

        /// <summary>
        /// Called after the scene removes it's reference to this object, before
        /// the garbage collector is typically called
        /// </summary>
        public virtual void RemovedFromGame()
        {
        }
    }
}
