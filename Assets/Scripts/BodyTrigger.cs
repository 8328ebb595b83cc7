/*
 * Handles what the rider's body trigger touches. A Finish-tagged collider ends the run through the
 * menu, Untagged or Ground colliders crash the bike, and tagged objects toggle their parent's
 * Animator. A static finish flag, reset in Start, stops all later handling.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {
	public static bool finish = false;


	void Start () {
		finish = false;
		// Keeps the body from colliding with its own parent's collider.
		if (transform.parent.GetComponent<Collider>()) {
			Physics.IgnoreCollision(GetComponent<Collider>(), transform.parent.GetComponent<Collider>());
		}
	}


	void OnTriggerEnter(Collider collider) {
		// After finishing, even the animator tags below are ignored.
		if (finish) return;
		if (collider.gameObject.tag == "Finish" && Motorcycle_Controller.Instance != null &&
			!Motorcycle_Controller.Instance.crash) {
			finish = true;
			MenuManager.trialbool = true;
			Motorcycle_Controller.Instance.isControllable = false;
			// Freezing rear-wheel rotation stops the bike rolling on.
			transform.root.GetComponentInChildren <Motorcycle_Controller>().rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
			MenuManager.Instance.Finished();
		}
		else if (collider.gameObject.tag == "Untagged" || collider.gameObject.tag == "Ground") {
			if (Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash) {
				Debug.Log ("Crashed with " + collider.gameObject.name);
				Motorcycle_Controller.Instance.Crashed();
			}
		}
		if (collider.gameObject.tag == "animobject") {
			print ("lift triger");
			collider.transform.parent.gameObject.GetComponent<Animator>().enabled = true;
		}
		if (collider.gameObject.tag == "moveforward") {
			collider.transform.parent.gameObject.GetComponent<Animator>().enabled = true;
		}
	}

	void OnTriggerExit (Collider collider){
		// Moveforward animations run only while the body stays inside.
		if (collider.gameObject.tag == "moveforward") {
			collider.transform.parent.gameObject.GetComponent<Animator>().enabled = false;
		}
	}


}
