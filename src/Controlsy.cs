using UnityEngine;

/// <summary>
/// References to one layout of driving controls.
/// </summary>
public class Controlsy : MonoBehaviour
{
    public GameObject gasPedal1;      // pedal to press
    public GameObject brakePedal1;    // pedal to press
    public GameObject leftArrow1;
    public GameObject rightArrow1;
    public GameObject handBrakeGui1;  // handbrake button
 	public GameObject steeringWheel1;
}
