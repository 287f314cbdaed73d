using UnityEngine;
using System;

namespace Ralnetia
{
    public enum Indicator { basic, advanced, desktop, mobile };

    /// <summary>
    /// Base for indicator styles; subclasses supply the onScreen test and fade updates. It derives
    /// from UnityEngine.Object, not MonoBehaviour, so Unity never calls Update on it.
    /// </summary>
    public abstract class ArrowIndicator : UnityEngine.Object
    {
        #region Main Variables 
        /// <summary>
        /// Indicator style used
        /// </summary>
        public Indicator indicator;
        public int indicatorID;
        /// <summary>
        /// Object that should get indicator
        /// </summary>
        public Transform target;
        /// <summary>
        /// Indicator arrow
        /// </summary>
        public GameObject arrow;

		public Vector3 VR_scale;
        #endregion

        #region Setup Variables   

        /// <summary>
        /// State for subclasses; nothing in this class reads it.
        /// </summary>
        protected bool _onScreen;
        protected bool _onScreenNextValue;
        protected Color transColor;
        protected bool fadingToOn;
        protected bool fadingToOff;
        protected bool fadingUp;
        protected float timeStartLerp;
        protected float elapsedTime;
        protected float lerpAmount;

        #endregion

        #region Properties

        /// <summary>
        /// Determines if target is on screen
        /// </summary>
        public abstract bool onScreen { get; set; }

        #endregion


        #region Effects

        /// <summary>
        /// Updates transparency effects
        /// </summary>
        public abstract void UpdateEffects();
        #endregion
        
    }
}
