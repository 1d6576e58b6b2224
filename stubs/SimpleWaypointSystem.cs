// Stand-in for the Simple Waypoint System asset: the bus's path mover. StartMove sets it moving, which the
// example shows; it moves nothing, since there is no path or renderer here.
namespace SWS
{
    public class splineMove : UnityEngine.MonoBehaviour
    {
        public bool moving { get; private set; }

        public void StartMove()
        {
            moving = true;
        }
    }
}
