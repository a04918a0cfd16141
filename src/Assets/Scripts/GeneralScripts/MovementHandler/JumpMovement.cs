/*
 * Counts the jumps left against a maximum. UseJump spends one and ResetJump refills the count to
 * the maximum. The Enabled or Disabled state is stored separately and changes only when
 * UpdateJumpState recomputes it from the count, so that call has to follow any change to the
 * count.
 */
using UnityEngine;
using Timer;
namespace MovementHandler
{
    public enum JumpStates
    {
        Disabled,
        Enabled
    }
    public class JumpMovement
    {
        /// <summary>
        /// Starts as Disabled, the enum's first value, until UpdateJumpState runs, even while jumps
        /// remain.
        /// </summary>
        private JumpStates jump_state;
        private int max_num_jumps = 2;
        private int num_jumps = 2;



        public JumpMovement()
        {
            max_num_jumps = 2;
            num_jumps = 2;
        }

        public JumpMovement(int max_num_jumps, int num_jumps)
        {
            this.max_num_jumps = max_num_jumps;
            this.num_jumps = num_jumps;
        }



        public static int RetrieveAmountOfJumps(JumpMovement jump_module)
        {
            return jump_module.num_jumps;
        }

        public static void ResetJump(JumpMovement jump_module)
        {
            jump_module.num_jumps = jump_module.max_num_jumps;
        }

        public static void UpdateJumpState(JumpMovement jump_module)
        {
            // Only a count of exactly zero disables jumping.
            if (jump_module.num_jumps == 0)
            {
                jump_module.jump_state = JumpStates.Disabled;
            }
            else { jump_module.jump_state = JumpStates.Enabled; }
        }

        public static JumpStates RetrieveJumpState(JumpMovement jump_module)
        {
            return jump_module.jump_state;
        }



        public static void UseJump(JumpMovement jump_module)
        {
            jump_module.num_jumps--;
        }
    }

    public class JumpManager
    {
        public JumpManager()
        {

        }
    }
}
