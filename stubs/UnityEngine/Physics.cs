// Stand-in for Unity's physics and math, side view in the x-y plane with no gravity; Unity itself can't run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float f)
		{
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	// Only turns about z: the angle in degrees.
	public struct Quaternion
	{
		public float z;

		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { z = z };
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return Euler(0, 0, -q.z);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return Euler(0, 0, a.z + b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double r = q.z * Math.PI / 180;
			return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
				while (Vector3.Distance(v, Vector3.zero) > 1);
				return v;
			}
		}
	}

	// Mass one: a force or torque changes the velocity by itself times the step.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool freezeRotation;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
				velocity += force * PlayerLoop.frameTime;
		}

		public void AddTorque(Vector3 torque)
		{
			if (!isKinematic)
				angularVelocity += torque * PlayerLoop.frameTime;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	// An axis-aligned box at its object's world position.
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		// Moves the bodies, then sends OnTriggerEnter and OnTriggerExit to both objects of each trigger pair that starts or stops overlapping.
		internal static void Step(float dt)
		{
			List<BoxCollider> colliders = new List<BoxCollider>();
			foreach (GameObject g in GameObject.all)
			{
				if (!g.activeInHierarchy)
					continue;
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body && !body.isKinematic)
				{
					g.transform.position += body.velocity * dt;
					if (!body.freezeRotation)
						g.transform.localRotation *= Quaternion.Euler(0, 0, body.angularVelocity.z * Mathf.Rad2Deg * dt);
				}
				BoxCollider box = g.GetComponent<BoxCollider>();
				if (box && box.enabled)
					colliders.Add(box);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					if ((a.isTrigger || b.isTrigger) && (a.GetComponentInParent<Rigidbody>() || b.GetComponentInParent<Rigidbody>()) && !ignored.Contains((a, b))
						&& Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y)
						now.Add((a, b));
				}
			}
			foreach ((Collider, Collider) pair in now)
			{
				if (!touching.Contains(pair))
				{
					Notify("OnTriggerEnter", pair.Item1, pair.Item2);
					Notify("OnTriggerEnter", pair.Item2, pair.Item1);
				}
			}
			foreach ((Collider, Collider) pair in touching)
			{
				if (!now.Contains(pair) && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
				{
					Notify("OnTriggerExit", pair.Item1, pair.Item2);
					Notify("OnTriggerExit", pair.Item2, pair.Item1);
				}
			}
			touching = now;
		}

		static void Notify(string method, Collider to, Collider other)
		{
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour)
					((MonoBehaviour)c).Send(method, other);
		}
	}
}
