/*
 * Contract for objects that offer optional health or Rigidbody2D modules and exchange
 * interactions.
 */
using UnityEngine;
using HealthHandler;

namespace InputHandler
{
    public interface IInteractable
    {
        public Option<Health> GiveHealthModule();
        public Option<Rigidbody2D> GiveRigidbody2D();

        public void ApplyInteraction<T>(Option<T> module);
        public void ReceiveInteraction();
    }
}
