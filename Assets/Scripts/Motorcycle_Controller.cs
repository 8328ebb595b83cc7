using UnityEngine;

/// <summary>
/// The vehicle: MenuManager and BodyTrigger set its flags, and each physics step turns them into
/// forces on the vehicle's Rigidbody.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour
{
	public static Motorcycle_Controller Instance = null;

	public GameObject body = null;
	public GameObject rearWheel = null;

	public bool accelerate = false;
	public bool brake = false;
	public bool left = false;
	public bool right = false;
	public bool leftORright = false;
	public bool crash = false;
	public bool isControllable = true;

	// Tuning, set on each vehicle's prefab.
	public float power = 20.0f;
	public float maxSpeed = 10.0f;
	public float lean = 5.0f;
	public float braking = 0.9f;

	private void Awake()
	{
		Instance = this;
		// The vehicle stands still through the countdown, until UnFreezeWheels.
		body.GetComponent<Rigidbody>().isKinematic = true;
		rearWheel.GetComponent<Rigidbody>().isKinematic = true;
	}

	public void UnFreezeWheels()
	{
		body.GetComponent<Rigidbody>().isKinematic = false;
		rearWheel.GetComponent<Rigidbody>().isKinematic = false;
	}

	public void Crashed()
	{
		crash = true;
		isControllable = false;
		MenuManager.Instance.Crashed();
	}

	private void FixedUpdate()
	{
		Rigidbody rigidbody = body.GetComponent<Rigidbody>();
		if(!isControllable || crash)
		{
			// Out of the rider's control the vehicle rolls to a stop.
			rigidbody.velocity = rigidbody.velocity * braking;
			rigidbody.angularVelocity = Vector3.zero;
			return;
		}
		if(accelerate && rigidbody.velocity.x < maxSpeed)
		{
			rigidbody.AddForce(new Vector3(power, 0, 0));
		}
		if(brake)
		{
			rigidbody.velocity = rigidbody.velocity * braking;
		}
		// Left leans back and right leans forward, a turn about z; the lean stops when neither is held.
		if(left)
		{
			rigidbody.AddTorque(new Vector3(0, 0, lean));
		}
		if(right)
		{
			rigidbody.AddTorque(new Vector3(0, 0, -lean));
		}
		if(!leftORright)
		{
			rigidbody.angularVelocity = Vector3.zero;
		}
		rearWheel.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, -rigidbody.velocity.x);
	}
}
