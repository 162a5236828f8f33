// Stand-in for Unity's orthographic Camera, Ray, Physics.Raycast and BoxCollider.
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		// The viewport, normalized to the screen.
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Host.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public static Camera mainCamera { get { return main; } }

		float UnitsPerPixel { get { return 2 * orthographicSize / (rect.height * Screen.height); } }
		Vector2 ViewportCentre { get { return new Vector2((rect.x + rect.width / 2) * Screen.width, (rect.y + rect.height / 2) * Screen.height); } }

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (point.x - ViewportCentre.x) * UnitsPerPixel, eye.y + (point.y - ViewportCentre.y) * UnitsPerPixel, eye.z + point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 eye = transform.position;
			return new Vector3(ViewportCentre.x + (point.x - eye.x) / UnitsPerPixel, ViewportCentre.y + (point.y - eye.y) / UnitsPerPixel, point.z - eye.z);
		}

		// Starts at the camera's plane and runs along +z.
		public Ray ScreenPointToRay(Vector3 point)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(point.x, point.y, 0)));
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		/// <summary>
		/// The ray has only an origin here; Unity's Ray also carries a direction.
		/// </summary>
		public Ray(Vector3 origin) { this.origin = origin; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public sealed class BoxCollider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		// The nearest enabled box in front of the ray within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject gameObject in Host.objects)
			{
				BoxCollider box = gameObject.GetComponent<BoxCollider>();
				if (box == null || !box.enabled) continue;
				Vector3 centre = gameObject.transform.position + box.center;
				// Unlike Unity, which hits the collider's surface, this stub measures distance to
				// the box centre along z and tests only the box's x-y extent; box depth and
				// rotation are ignored.
				float distance = centre.z - ray.origin.z;
				var area = new Rect(centre.x - box.size.x / 2, centre.y - box.size.y / 2, box.size.x, box.size.y);
				if (distance >= 0 && distance <= maxDistance && distance < nearest && area.Contains((Vector2)ray.origin))
				{
					nearest = distance;
					hit.transform = gameObject.transform;
				}
			}
			return hit.transform != null;
		}
	}
}
