using UnityEngine;

namespace cyrivan.AVK
{
    /// <summary>
    /// Base class for traveling along a WaypointPath.
    /// </summary>
    public abstract class WaypointPathFollower : MonoBehaviour
    {
        /// <summary>
        /// The path to follow.
        /// </summary>
        public WaypointPath path;
    }
}
