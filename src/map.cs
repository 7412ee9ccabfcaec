using UnityEngine;

public class map : MonoBehaviour {
	public GameObject MapPanel;
	// Use this for initialization
	void  Start (){
		MapPanel.SetActive(true);
		// The map shows for four seconds on load, or until Escape.
		Invoke("dsable",4);
	}
	// Update is called once per frame
	void  Update (){
		if (Input.GetKeyDown(KeyCode.Escape))
			dsable ();
	}
	public void dsable(){
		MapPanel.SetActive(false);
	}
	public void mapButtonMethod(){
		MapPanel.SetActive(true);
	}
}
