/*
 * Sets mCar's game-over flag when this object hits anything not named myPlane and not tagged
 * Player.
 */
using UnityEngine;

public class myTruck : MonoBehaviour {

    void Start()
    {
        
    }
    void Update()
    {
        
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name != "myPlane" && other.gameObject.tag != "Player")
            mCar.isGameOver = true;
    }
}
