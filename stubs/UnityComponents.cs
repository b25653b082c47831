// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI): plain physics with
// velocity, constant force, constraints and box overlaps that call the trigger messages, and the UI
// components the scripts read. A plain replacement written for this project, not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public RigidbodyConstraints2D constraints;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	public class ConstantForce2D : Component
	{
		public Vector2 force;
	}

	public class ConstantForce : Component
	{
		public Vector3 force;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		/// <summary>
		/// Any collider without a size of its own, EdgeCollider2D included, counts as a 100 by 100
		/// box on its object; in Unity an edge collider is a chain of line segments.
		/// </summary>
		internal virtual Vector2 Size { get { return new Vector2(100, 100); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		internal override Vector2 Size { get { return size.x > 0 ? size : base.Size; } }
	}

	public class EdgeCollider2D : Collider2D { }

	public class Collider : Behaviour
	{
		internal virtual Vector2 Size { get { return new Vector2(100, 100); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size;
		internal override Vector2 Size { get { return size.x > 0 ? size : base.Size; } }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	/// <summary>
	/// Each frame: grid layouts place their children, bodies move by their velocity (a constant force
	/// adds to it; a frozen axis stops), then every pair of enabled colliders that begins to overlap
	/// gets its enter messages.
	/// </summary>
	public static class Physics2D
	{
		static HashSet<(object, object)> touching = new HashSet<(object, object)>();

		internal static void Step(List<GameObject> objects)
		{
			float dt = Time.deltaTime;
			var colliders = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				g.GetComponent<UI.GridLayoutGroup>()?.Layout();
				Rigidbody2D body2D = g.GetComponent<Rigidbody2D>();
				if (body2D != null)
				{
					ConstantForce2D f = g.GetComponent<ConstantForce2D>();
					// Force adds to velocity as it is, with no mass or gravity, while Unity
					// divides force by mass and applies gravity.
					if (f != null) body2D.velocity = new Vector2(body2D.velocity.x + f.force.x * dt, body2D.velocity.y + f.force.y * dt);
					// Only the exact value FreezePosition stops the body, while in Unity each
					// frozen axis stops on its own, with rotation flags too.
					if (body2D.constraints == RigidbodyConstraints2D.FreezePosition) body2D.velocity = Vector2.zero;
					g.transform.position += (Vector3)body2D.velocity * dt;
				}
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body != null)
				{
					ConstantForce f = g.GetComponent<ConstantForce>();
					if (f != null) body.velocity += f.force * dt;
					if (body.constraints == RigidbodyConstraints.FreezePositionY) body.velocity.y = 0;
					g.transform.position += body.velocity * dt;
				}
				foreach (Component c in g.components)
				{
					if ((c is Collider2D || c is Collider) && ((Behaviour)c).enabled) colliders.Add((Behaviour)c);
				}
			}

			var now = new HashSet<(object, object)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Behaviour a = colliders[i], b = colliders[j];
					if ((a is Collider2D) != (b is Collider2D) || !Overlap(a, b)) continue;
					now.Add((a, b));
					now.Add((b, a));
					if (!touching.Contains((a, b))) Enter(a, b);
				}
			}
			// No exit or stay messages follow, unlike Unity.
			touching = now;
		}

		static bool Overlap(Behaviour a, Behaviour b)
		{
			if (Related(a.transform, b.transform) || Related(b.transform, a.transform)) return false;
			Vector3 pa = a.transform.position, pb = b.transform.position;
			Vector2 sa = SizeOf(a), sb = SizeOf(b);
			return Math.Abs(pa.x - pb.x) < (sa.x + sb.x) / 2 && Math.Abs(pa.y - pb.y) < (sa.y + sb.y) / 2;
		}

		static Vector2 SizeOf(Behaviour c) { return c is Collider2D c2 ? c2.Size : ((Collider)c).Size; }

		static bool Related(Transform ancestor, Transform t)
		{
			for (Transform p = t.parent; p != null; p = p.parent) if (p == ancestor) return true;
			return false;
		}

		static void Enter(Behaviour a, Behaviour b)
		{
			if (a is Collider2D a2 && b is Collider2D b2)
			{
				if (a2.isTrigger || b2.isTrigger)
				{
					Send(a, "OnTriggerEnter2D", b);
					Send(b, "OnTriggerEnter2D", a);
				}
				else
				{
					Send(a, "OnCollisionEnter2D", new Collision2D { collider = b2 });
					Send(b, "OnCollisionEnter2D", new Collision2D { collider = a2 });
				}
			}
			else
			{
				Send(a, "OnTriggerEnter", b);
				Send(b, "OnTriggerEnter", a);
			}
		}

		static void Send(Behaviour to, string message, object other)
		{
			Behaviour from = other as Behaviour ?? ((Collision2D)other).collider;
			if (to.enabled && from.enabled && to.gameObject.activeInHierarchy && from.gameObject.activeInHierarchy)
				Engine.SendToObject(to.gameObject, message, other);
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		/// <summary>
		/// Plays no sound, unlike Unity.
		/// </summary>
		public void Play() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	/// <summary>A slider keeps its value between 0 and maxValue.</summary>
	public class Slider : Behaviour
	{
		float current;
		public float maxValue = 1f;
		public float value { get { return current; } set { current = Math.Clamp(value, 0, maxValue); } }
	}

	/// <summary>Lays its active children side by side, centred, cellSize.x apart.</summary>
	public class GridLayoutGroup : Behaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);

		internal void Layout()
		{
			var shown = new List<Transform>();
			foreach (Transform child in transform.children) if (child.gameObject.activeSelf) shown.Add(child);
			for (int i = 0; i < shown.Count; i++)
				shown[i].localPosition = new Vector3((i - (shown.Count - 1) / 2f) * cellSize.x, 0, 0);
		}
	}
}
