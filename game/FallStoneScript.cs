/*
 * Slides the object down its own up axis each frame until Stop zeroes the modifier.
 */
using UnityEngine;

public class FallStoneScript : MonoBehaviour {

	private float speedModifer;

	private float TotalSpeed{
		get {return 10f * Time.deltaTime * speedModifer;}
	}
	
	void OnEnable(){
		speedModifer = 0.5f;
	}
	void Update () {
		// The modifier is applied twice, so 0.5 gives 10 × 0.25 = 2.5 units per second.
		transform.localPosition -= transform.up * TotalSpeed * speedModifer;
	}

	void Stop(){
		speedModifer = 0f;
	}


	void DisableObject(){
		gameObject.SetActive (false);
	}
}
