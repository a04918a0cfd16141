/*
 * Wraps a GameObject template and places clones of it in the scene. The first SummonObject
 * overload spawns a clone at a position with an optional spin about the z axis. The second spawns
 * a clone under a parent transform. The template must be set, through a constructor or
 * SetSummonableObject, before either overload is called.
 */
using UnityEngine;

namespace Summon
{
    public class Summonable
    {
        private GameObject summonable_object;

        public Summonable()
        {

        }

        public Summonable(GameObject summonable_object)
        {
            this.summonable_object = summonable_object;
        }



        public static void SetSummonableObject(Summonable summonable, GameObject summonable_object)
        {
            summonable.summonable_object = summonable_object;
        }

        public static GameObject RetrieveSummonableObject(Summonable summonable)
        {
            return summonable.summonable_object;
        }



        /// <summary>
        /// The rotation is in degrees about the z axis and is applied after positioning, so it
        /// turns the clone in place without moving it.
        /// </summary>
        public static void SummonObject(Summonable summonable, Vector3 position, float rotation_value = 0.0f)
        {
            GameObject summoned_object = MonoBehaviour.Instantiate(summonable.summonable_object);
            summoned_object.transform.position = position;

            summoned_object.transform.Rotate(new Vector3(0.0f, 0.0f, rotation_value));
        }

        /// <summary>
        /// Sets the position in world space after parenting, so the parent's location does not
        /// offset it. This overload applies no rotation.
        /// </summary>
        public static void SummonObject(Summonable summonable, Vector3 position, GameObject parent)
        {
            GameObject summoned_object = MonoBehaviour.Instantiate(summonable.summonable_object, parent.transform);
            summoned_object.transform.position = position;
        }
    }
}
