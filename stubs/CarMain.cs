// Stand-in for the truck's vehicle-physics script, which is not rebuilt here: the truck's speed in
// whole km/h, set by the player's `speed` command as the driver's pedal would.
using UnityEngine;

public class CarMain : MonoBehaviour
{
    public static int my_speedKph;
}
