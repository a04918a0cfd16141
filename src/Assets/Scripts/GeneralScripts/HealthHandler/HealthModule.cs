/*
 * Keeps a current health value, a maximum and a regeneration rate, all read and written through
 * static methods that take the instance. SetHealth stores any value, so callers call CapHealth
 * afterwards to pull health back into the range from zero to max_health. RetrieveState turns the
 * current share of max_health into one of four HealthState levels. The regeneration rate is only
 * stored and returned; no method here adds it to health.
 */
using UnityEngine;

namespace HealthHandler
{
    public enum HealthState 
    { 
        Dead = 0,
        Bad = 1,
        Ok = 2,
        Good = 3
    }

    public class Health
    {
        //the current amount of health for this module
        private float health;

        //the maximum amount of health the module can have
        private float max_health;

        private float regen_per_sec;



        public Health()
        {
            health = 100;
            max_health = 100;
            regen_per_sec = 2;
        }

        public Health(float health, float max_health, float regen_per_sec)
        {
            this.health = health;
            this.max_health = max_health;
            this.regen_per_sec = regen_per_sec;
        }



        public static float RetrieveHealth(Health health_module)
        {
            return health_module.health;
        }

        public static float RetrieveMaxHealth(Health health_module)
        {
            return health_module.max_health;
        }

        public static float RetrieveRegenPerSec(Health health_module)
        {
            return health_module.regen_per_sec;
        }



        /// <summary>
        /// Stores the value without clamping, so negative or above-maximum values stay until
        /// CapHealth runs.
        /// </summary>
        public static void SetHealth(Health health_module, float health_amount)
        {
            health_module.health = health_amount;
        }

        /// <summary>
        /// Clamps health into the range from zero to max_health. For example, with a max of 100, -5
        /// becomes 0 and 130 becomes 100.
        /// </summary>
        public static void CapHealth(Health health_module)
        {
            //ensures that health is not negative
            if (health_module.health < 0) { health_module.health = 0; }

            //ensures that the amount of health the entity has is not greater than the max amount
            if (health_module.health > health_module.max_health) { health_module.health = health_module.max_health; }
        }

        public static HealthState RetrieveState(Health health_module)
        {
            float current_health = RetrieveHealth(health_module);
            float max_health = RetrieveMaxHealth(health_module);

            // Good needs exact equality with the maximum. With a max of 100, 99.9 is Ok, 66 is Ok,
            // 33 is Bad, and 32.9 is Dead, so Dead covers any health under about a third, not only
            // zero.
            if (current_health == max_health) { return HealthState.Good; }
            if (current_health >= (max_health * 0.66)) { return HealthState.Ok; }
            if (current_health >= (max_health * 0.33)) { return HealthState.Bad; }
            else { return HealthState.Dead; }

        }
    }
}
