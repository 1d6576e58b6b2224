/*
 * Switches the on-screen controls between walking and driving. RCC_EnterExitPlayer's OnGetInto
 * event reports a nearby car and whether it can be entered, and HandleButton stores that car. The
 * UI's GetInto and GetOut calls then hand the player to the car, raise this class's static events
 * and swap the two control panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetIntoCarButtonHandler : MonoBehaviour
{
    public GameObject GetInBTN, GetOutBTN, rootOfPlayer, playerControls, vehicleControls;

    private RCC_CarControllerV3 car;
    public delegate void GetIntoCar(GameObject obj);
    public static event GetIntoCar OnGetIntoCar;
    public delegate void GetOutOfCar(GameObject obj);
    public static event GetOutOfCar OnGetOutOfCar;
    private void OnEnable()
    {
        RCC_EnterExitPlayer.OnGetInto += HandleButton;

    }
    private void OnDisable()
    {
        RCC_EnterExitPlayer.OnGetInto -= HandleButton;
    }

    private void Start()
    {
        playerControls.SetActive(true);
        vehicleControls.SetActive(false);
    }

    /// <summary>
    /// The car is stored even when flag is false, so GetInto still acts on it while its button is
    /// hidden.
    /// </summary>
    void HandleButton(bool flag,RCC_CarControllerV3 carHandler)
    {
        GetInBTN.SetActive(flag);
        GetOutBTN.SetActive(!flag);
        car = carHandler;
    }

    public void GetInto()
    {
        if(car!=null)
        {
            // DontRequireReceiver means a car object with no Act method raises no error.
            car.SendMessage("Act", rootOfPlayer, SendMessageOptions.DontRequireReceiver);
            if (OnGetIntoCar != null)
            {
                OnGetIntoCar(car.gameObject);
            }
            GetInBTN.SetActive(false);
            GetOutBTN.SetActive(true);
            playerControls.SetActive(false);
            vehicleControls.SetActive(true);
        }
        
    }

    public void GetOut()
    {
        if (OnGetOutOfCar != null)
        {
            OnGetOutOfCar(car.gameObject);
        }
        // With the car cleared, GetInto does nothing until OnGetInto reports a car again. GetInBTN
        // also stays hidden until then.
        car = null;
        GetOutBTN.SetActive(false);
        playerControls.SetActive(true);
        vehicleControls.SetActive(false);
    }
}
