// Stand-in for the Realistic Car Controller asset: the car's script, and the player's enter/exit sensor, which
// tells its listeners when its trigger meets a car. Nothing here drives.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}

public class RCC_EnterExitPlayer : MonoBehaviour
{
    public delegate void GetInto(bool flag, RCC_CarControllerV3 car);
    public static event GetInto OnGetInto;

    private void OnTriggerEnter(Collider other)
    {
        RCC_CarControllerV3 car = other.gameObject.GetComponent<RCC_CarControllerV3>();
        if (car != null && OnGetInto != null)
        {
            OnGetInto(true, car);
        }
    }
}
