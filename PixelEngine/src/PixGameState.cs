using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public class PixGameState
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private bool suspended = false;
        public bool Suspended
        {
            get { return suspended; }
            set { suspended = value; }
        }

        private bool updateWhenPaused; // update when paused
         public bool UpdateWhenPaused
        {
            get { return updateWhenPaused; }
            set { updateWhenPaused = value; }
        }

        private bool drawScene; // draw scene
         public bool DrawScene
        {
            get { return drawScene; }
            set { drawScene = value; }
        }

        private Action resumeAction = null;
        public Action ResumeAction
        {
            get { return resumeAction; }
            set { resumeAction = value; }
        }

        private float transitionSeconds = 0;
        public float TransitionSeconds
        {
            get { return transitionSeconds; }
            set { transitionSeconds = value; }
        }

        /// <summary>
        /// This counts down from TransitionSeconds to below zero while the transition runs.
        /// </summary>
        private float transitionSecondsLeft = 0;

        public PixGameState()
        {
            UpdateWhenPaused = false;
            DrawScene = true;

        }//End constructor
        
        public virtual void Start()
        {

        }//End method Start


        /// <summary>
        /// Update the game
        /// </summary>
        /// <param name="secondsElapsed">Time passed since the last call to Update</param>
        public virtual void Update(float secondsElapsed)
        {

        }//End method Update

        /// <summary>
        /// Returns false once the countdown passes zero, which ends the transition. Otherwise it
        /// hands back whatever the override of UpdateTransition returns.
        /// </summary>
        internal bool UpdateTransitionInternal(float secondsElapsed)
        {
            transitionSecondsLeft -= secondsElapsed;
            if (transitionSecondsLeft < 0)
            {
                return false;
            }

            // The fraction of the transition still to run, from 1 down to 0. For example, 0.25 s
            // remaining of a 1 s transition gives 0.25.
            return UpdateTransition(transitionSecondsLeft / transitionSeconds);

        }//End method UpdateTransitionInternal

        //update the transition animation for a state
        public virtual bool UpdateTransition(float transitionPercent)
        {
            return true;
        }//End method UpdateTransition

        /// <summary>
        /// This has to be called before UpdateTransitionInternal. Otherwise the countdown starts at
        /// 0 and the first update ends the transition at once.
        /// </summary>
        public virtual void BeginTransition()
        {
            transitionSecondsLeft = transitionSeconds;
        }//End method BeginTransition
        
        public virtual void Stop()
        {


        }//End method Stop
        
 
        /// <summary>
        /// Queue anything we want to draw onto the graphics card.
        /// </summary>
        public virtual void Render()
        {

        }//End method Render

        /// <summary>
        /// Draw PixelObjects
        /// </summary>
        public virtual void DrawImages()
        {

        }//End method DrawImages

        //draw graphics immediately
        public virtual void DrawImmediate()
        {

        }//End method DrawImmediate

        //anything after rendering
        public virtual void PostDraw()
        {

        }//End method PostDraw
        
    }//End class PixGameState


}//End namespace PixelEngine
