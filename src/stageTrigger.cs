using UnityEngine;

/// <summary>
/// Sits on bay n (parking1-parking4): the cab entering the bay of the current stage moves
/// gameController.nextParking on to n + 1.
/// </summary>
public class stageTrigger : MonoBehaviour {
    public int bay;
    void OnTriggerEnter (Collider other){
        if (other.gameObject.name == "truck_body" && gameController.nextParking == bay)
            gameController.nextParking = bay + 1;
    }
}
