// Stand-in for the Simple Waypoint System asset: the bus's path mover. StartMove only sets it moving.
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
