// Stand-ins for the bike, cycle and car kits (the bike controller's controlHub, its cameras and rider,
// and the car controller with its camera): plain components with only the fields that Uimanager sets
// or reads. They drive nothing.
using UnityEngine;

public class controlHub : MonoBehaviour
{
    public float Vertical;
    public float Horizontal;
    public bool reverse;
    public bool rearBrakeOn;
    public bool restartBike;
}

public class camSwitcher : MonoBehaviour
{
    public Transform cameraTarget;
}

public class BikeCamera : MonoBehaviour
{
    public Transform target;
    public Transform BikerMan;
}

public class PlayerController : MonoBehaviour
{
    public Transform Cur_player;
}

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
}
