/*
 * Shows or hides everything under this object as a Vuforia trackable is found or lost. Start
 * registers the handler with the TrackableBehaviour on the same object, and Vuforia then calls
 * OnTrackableStateChanged. That method sends DETECTED and TRACKED to OnTrackingFound and every
 * other status to OnTrackingLost. Both switch renderers, colliders and WireframeBehaviour
 * components across the whole child hierarchy on or off together.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Example for creating a Trackable Event Handler with a wireframe.
    /// By implementing the ITrackableEventHandler-interface we can get notified about
    /// the tracking-state of a trackable.
    /// </summary>
    public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Set in Start. It stays null when no TrackableBehaviour is on this object, and then no
        /// state-change callbacks ever arrive.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;

        #endregion PRIVATE_MEMBER_VARIABLES



        #region UNITY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Unity's bool conversion also treats a destroyed component as false. Without this
            // registration the handler never receives tracking events.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion UNITY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
            TrackableBehaviour.Status previousStatus,
            TrackableBehaviour.Status newStatus)
        {
            // DETECTED and TRACKED both count as visible. Any other status hides the content,
            // whatever the previous status was.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion PUBLIC_METHODS



        #region PRIVATE_METHODS

        private void OnTrackingFound()
        {
            // Passing true includes inactive children, so components on currently inactive objects
            // are switched as well.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeBehaviourComponents = GetComponentsInChildren<WireframeBehaviour>(true);

            // Enable rendering:
            foreach (var component in rendererComponents)
                component.enabled = true;

            // Enable colliders:
            foreach (var component in colliderComponents)
                component.enabled = true;

            // Enable wireframe:
            foreach (var component in wireframeBehaviourComponents)
                component.enabled = true;

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }

        /// <summary>
        /// Mirrors OnTrackingFound: the same three component kinds and the same search including
        /// inactive objects, all disabled.
        /// </summary>
        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeBehaviourComponents = GetComponentsInChildren<WireframeBehaviour>(true);
            
            // Disable rendering:
            foreach (var component in rendererComponents)
                component.enabled = false;

            // Disable colliders:
            foreach (var component in colliderComponents)
                component.enabled = false;

            // Disable wireframe:
            foreach (var component in wireframeBehaviourComponents)
                component.enabled = false;

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion PRIVATE_METHODS
    }
}
