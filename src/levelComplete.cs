/*
 * Turns the truck resting in the parking trigger into a completion flag. stayTimer drains while
 * the truck body is inside at 1 kph or less, and gameController polls both statics.
 */
using UnityEngine;

public class levelComplete : MonoBehaviour {
    public static bool isLevelComplete;
    public static float stayTimer;
	// Use this for initialization
	void Start () {
        isLevelComplete = false;
        stayTimer = 10;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerStay (Collider other){
        if (other.gameObject.name == "truck_body" && CarMain.my_speedKph <= 1)
			stayTimer -= Time.deltaTime;
		if (!(stayTimer > 0))
			isLevelComplete = true;
	}
    void OnTriggerExit (Collider other){
		// Any collider leaving resets the full 10-unit wait.
		stayTimer = 10;
	}
}
