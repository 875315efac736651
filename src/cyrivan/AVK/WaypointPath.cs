using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace cyrivan.AVK
{
    /// <summary>
    /// List of waypoints which optionally serve as the waypoints used by a WaypointPathFollower.
    /// </summary>
    public class WaypointPath : MonoBehaviour
    {
        private List<Vector3> waypoints = new List<Vector3>();

        public int count
        {
            get { return waypoints.Count; }
        }

        /// <summary>
        /// Children are ordered by name, not hierarchy, so "WP10" comes before "WP2". World
        /// positions are copied as values, so they survive the children being destroyed.
        /// </summary>
        private void Awake()
        {
            //Convert GameObject transforms into Vector3s, sorted by name.
            waypoints = (from t in transform.Cast<Transform>()
                         orderby t.name
                         select t.position).ToList();

            //Remove the GameObjects.
            transform.Cast<Transform>().Select(t => t.gameObject).ToList().ForEach(o => Destroy(o));
        }

        /// <summary>
        /// Get the waypoint at specified index. Index is automatically wrapped to # of waypoints.
        /// </summary>
        public Vector3 WaypointAtIndex(int index)
        {
            // An empty path yields the origin instead of throwing.
            if (waypoints.Count == 0)
            {
                return Vector3.zero;
            }

            //wrap index to waypoints length.
            index %= waypoints.Count;

            //Prevent negative indexes
            if (index < 0)
            {
                // C# % keeps the dividend's sign: with 5 waypoints, -7 % 5 = -2, plus 5 gives 3.
                index += waypoints.Count;
            }
            return waypoints[index];
        }

        /// <summary>
        /// Find the index of waypoint closest to a point in 3d world.
        /// </summary>
        public int IndexClosestTo(Vector3 point)
        {
            if (waypoints.Count == 0)
            {
                // -1 means the path has no waypoints.
                return -1;
            }
            int index = 0;
            float closestSquaredDistance = float.MaxValue;
            for (int i = 0; i < waypoints.Count; i++)
            {
                // Squared distances rank the same as distances without a square root.
                float squaredDistanceToThis = (point - waypoints[i]).sqrMagnitude;
                // Strict < keeps the first of equally close waypoints.
                if (squaredDistanceToThis < closestSquaredDistance)
                {
                    closestSquaredDistance = squaredDistanceToThis;
                    index = i;
                }
            }
            return index;
        }
    }
}
