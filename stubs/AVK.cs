// Stand-in for the vehicle kit that src/cyrivan/AVK comes from (not rebuilt: its driving, weapons
// and damage need the engine's physics): only the members the game scripts set and read.
using UnityEngine;

namespace cyrivan.AVK
{
    public class Entity : MonoBehaviour
    {
        public float mHealth;
    }

    public class PlayerEntity : Entity
    {
    }

    public class EntityRegen : MonoBehaviour
    {
        public float regenPerTick;
    }

    public class Weapon : MonoBehaviour
    {
        public float shotsPerSec;
    }

    public class Projectile : MonoBehaviour
    {
        public int damageMin;
        public int damageMax;
        public int criticalDamageMin;
        public int criticalDamageMax;
    }

    public class GunRocketTurretController : MonoBehaviour
    {
        public float turretTurnAngleMax;
    }

    public static class PlayerInput
    {
        public static float vehicleVertical;
        public static float vehicleHorizontal;
        public static bool speedBoost;
    }

    // Drives a car along its path in the kit; here it only holds the path it is given.
    public class AggressivePathFollowerAI : WaypointPathFollower
    {
    }
}
