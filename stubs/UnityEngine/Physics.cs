// A plain stand-in for the Unity engine's physics, written from what the game's scripts call: bodies
// of mass 1 without gravity, spheres the one shape, and contacts reported but not resolved.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
        internal Vector3 force;

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddForce(Vector3 force) => this.force += force;

        /// <summary>Turns nothing: the bodies here have no spin.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct JointLimits
    {
        public float max, bounciness;
    }

    /// <summary>
    /// Its fields are only stored: nothing joins the bodies or limits their angle, as Unity's joint
    /// would.
    /// </summary>
    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
        public bool useLimits;
        public JointLimits limits;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new();

        /// <summary>The nearest collider hit, not one that the ray starts inside.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = maxDistance };
            foreach (SphereCollider sphere in Engine.All<SphereCollider>())
            {
                Vector3 offset = ray.origin - sphere.transform.position;
                float along = Vector3.Dot(offset, ray.direction), outside = offset.sqrMagnitude - sphere.radius * sphere.radius;
                float distance = -along - System.MathF.Sqrt(along * along - outside);
                if (outside > 0 && distance >= 0 && distance <= hit.distance)
                    hit = new RaycastHit { collider = sphere, distance = distance };
            }
            return hit.collider != null;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Engine.All<Rigidbody>())
            {
                body.velocity += body.force * Time.fixedDeltaTime;
                body.force = Vector3.zero;
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            List<SphereCollider> spheres = Engine.All<SphereCollider>();
            for (int i = 0; i < spheres.Count; i++)
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)
                        continue;
                    if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                        contacts.Remove((a, b));
                    else if (contacts.Add((a, b)))
                    {
                        Touched(a, b);
                        Touched(b, a);
                    }
                }
        }

        /// <summary>
        /// Only entry is reported; Unity also sends OnCollisionStay and OnCollisionExit.
        /// </summary>
        static void Touched(Collider collider, Collider other)
        {
            foreach (MonoBehaviour behaviour in collider.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(behaviour, "OnCollisionEnter", new Collision { collider = other });
        }
    }
}
