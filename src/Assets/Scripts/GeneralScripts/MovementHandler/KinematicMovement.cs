/*
 * Holds per-axis velocity and velocity limits; with an empty constructor every field starts at
 * zero.
 */
using UnityEngine;

namespace MovementHandler
{
    public class KinematicMovement
    {
        private float x_velocity;
        private float y_velocity;
        private float x_max_velocity;
        private float y_max_velocity;



        public KinematicMovement()
        {

        }
    }
}
