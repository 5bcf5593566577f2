// Stand-in for the rival's AI driver (SmartAICar2_3): an empty behaviour that is switched on and
// off; the host moves the rival and reports its trigger contacts.
using UnityEngine;

public class SmartAICar2_3 : MonoBehaviour
{
}
