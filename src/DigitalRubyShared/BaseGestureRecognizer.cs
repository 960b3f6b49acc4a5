using System.Collections;
using System.Collections.Generic;

namespace DigitalRubyShared
{
    /// <summary>
    /// Enumerates the various states a gesture can be in
    /// </summary>
    public enum GestureRecognizerState
    {
        /// <summary>
        /// Possible state (default)
        /// </summary>
        Possible,

        /// <summary>
        /// Gesture began
        /// </summary>
        Began,

        /// <summary>
        /// Gesture is executing
        /// </summary>
        Executing,

        /// <summary>
        /// Gesture has ended
        /// </summary>
        Ended,

        /// <summary>
        /// Gesture has ended but pending another tap in order to execute (tap gestures with a required tap count &gt; 1). Do not use this manually.
        /// </summary>
        EndPending,

        /// <summary>
        /// Gesture failed
        /// </summary>
        Failed
    }

    /// <summary>
    /// Main gesture updated delegate
    /// </summary>
    /// <param name="gesture">Gesture</param>
    /// <param name="touches">Touches</param>
    public delegate void GestureRecognizerUpdated(GestureRecognizer gesture, System.Collections.Generic.ICollection<GestureTouch> touches);
}
