/*
 * Sets the static game-over flag that gameController polls whenever this object hits anything not
 * named myPlane or truck.
 */
using UnityEngine;

public class mCar : MonoBehaviour {
    public static bool isGameOver;
    void Start()
    {
        isGameOver = false;
    }
    void Update()
    {
        
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name != "myPlane" && other.gameObject.name != "truck")
            isGameOver = true;
    }
}
