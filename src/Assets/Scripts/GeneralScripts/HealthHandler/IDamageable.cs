/*
 * Contract for objects that report damage, take damage and react to death.
 */
using UnityEngine;

namespace HealthHandler
{
    public interface IDamageable
    {
        public float GetDamageAmount();

        public void ReceiveDamage(float damage);

        public void OnDeath();
    }
}
