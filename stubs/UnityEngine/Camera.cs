// A stand-in for the Unity engine: perspective cameras and ray casts against sphere colliders, not the real ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			// The first enabled camera on an active object, unlike Unity, which returns the first
			// enabled camera tagged MainCamera.
			get { return allCameras.FirstOrDefault(); }
		}

		public static Camera[] allCameras
		{
			get { return Engine.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray(); }
		}

		float Tan
		{
			get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
		}

		float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * Tan * Aspect, (2 * position.y / Screen.height - 1) * Tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * Tan * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * Tan) + 1) * Screen.height / 2, l.z);
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;

		public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 c = transform.position + transform.rotation * center;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			// The radius is used as given. Unity scales it by the transform's largest scale axis;
			// this stub ignores scale.
			float disc = b * b - Vector3.Dot(oc, oc) + radius * radius;
			if (disc < 0)
			{
				return false;
			}
			float d = -b - (float)Math.Sqrt(disc);
			if (d < 0)
			{
				d = -b + (float)Math.Sqrt(disc);
			}
			if (d < 0 || d > maxDistance)
			{
				return false;
			}
			hitInfo.point = ray.origin + ray.direction * d;
			hitInfo.normal = (hitInfo.point - c).normalized;
			hitInfo.distance = d;
			hitInfo.collider = this;
			return true;
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy))
			{
				foreach (Collider c in g.components.OfType<Collider>().Where(c => c.enabled))
				{
					RaycastHit hit;
					if (c.Raycast(ray, out hit, maxDistance))
					{
						hits.Add(hit);
					}
				}
			}
			return hits.ToArray();
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			return pixelInset.Contains(screenPosition);
		}
	}
}
