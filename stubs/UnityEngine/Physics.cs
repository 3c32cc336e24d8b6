// Stand-in for the Unity engine: plain 2D physics of axis-aligned boxes, character moves, falling bodies and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual void Box(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal bool Counts
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy; }
        }

        internal Component Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Component body = (Component)t.GetComponent<CharacterController>() ?? t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores rotation and scale here, unlike Unity, which scales size by the object's
        /// scale and turns it with the object.
        /// </summary>
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            min = transform.position + center - size / 2;
            max = transform.position + center + size / 2;
        }
    }

    public partial class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        public bool isGrounded { get; private set; }

        /// <summary>
        /// The capsule is taken as an axis-aligned box here, with half height at least the radius,
        /// unlike Unity's rounded capsule.
        /// </summary>
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 half = new Vector3(radius, Mathf.Max(radius, height / 2), radius);
            min = transform.position + center - half;
            max = transform.position + center + half;
        }

        /// <summary>
        /// Returns nothing here, unlike Unity's CollisionFlags; z motion is never blocked, and
        /// slope and step limits are not applied.
        /// </summary>
        public void Move(Vector3 motion)
        {
            bool down;
            transform.position += Physics.Sweep(this, motion, out down);
            isGrounded = down;
        }
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();
        const float skin = 1e-4f;

        // Moves the box of mover by motion, x first and then y, stopping at the first solid box on the way.
        internal static Vector3 Sweep(Collider mover, Vector3 motion, out bool stoppedFalling)
        {
            Vector3 min, max;
            mover.Box(out min, out max);
            List<Collider> solids = Colliders().FindAll(c => !c.isTrigger && !c.transform.IsChildOf(mover.transform));
            bool stoppedX;
            float dx = SweepAxis(solids, min, max, 0, motion.x, out stoppedX);
            min.x += dx;
            max.x += dx;
            bool stoppedY;
            float dy = SweepAxis(solids, min, max, 1, motion.y, out stoppedY);
            stoppedFalling = stoppedY && motion.y < 0;
            return new Vector3(dx, dy, motion.z);
        }

        static float SweepAxis(List<Collider> solids, Vector3 min, Vector3 max, int axis, float d, out bool stopped)
        {
            stopped = false;
            int other = 1 - axis;
            foreach (Collider c in solids)
            {
                Vector3 cmin, cmax;
                c.Box(out cmin, out cmax);
                if (min[other] >= cmax[other] - skin || max[other] <= cmin[other] + skin)
                {
                    continue;
                }
                if (d > 0 && max[axis] <= cmin[axis] + skin && max[axis] + d > cmin[axis])
                {
                    d = cmin[axis] - max[axis];
                    stopped = true;
                }
                else if (d < 0 && min[axis] >= cmax[axis] - skin && min[axis] + d < cmax[axis])
                {
                    d = cmax[axis] - min[axis];
                    stopped = true;
                }
            }
            return d;
        }

        static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in World.objects)
            {
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.Counts)
                    {
                        all.Add(c);
                    }
                }
            }
            return all;
        }

        internal static void Simulate()
        {
            foreach (GameObject go in World.objects.ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic || !go.activeInHierarchy)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    // Steps with Time.deltaTime once per call, unlike Unity, which steps physics
                    // at a fixed timestep.
                    body.velocity += gravity * Time.deltaTime;
                }
                // Only the first solid collider on the body's own object is swept; child colliders
                // don't join it as they do in Unity's compound bodies.
                Collider box = System.Array.Find(go.GetComponents<Collider>(), c => c.Counts && !c.isTrigger);
                if (box == null)
                {
                    go.transform.position += body.velocity * Time.deltaTime;
                    continue;
                }
                bool landed;
                Vector3 moved = Sweep(box, body.velocity * Time.deltaTime, out landed);
                go.transform.position += moved;
                if (landed)
                {
                    body.velocity.y = 0;
                }
            }
            // Only trigger messages are sent; solid contacts give no OnCollision messages here,
            // unlike Unity.
            Triggers();
        }

        static void Triggers()
        {
            List<Collider> all = Colliders();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Component bodyA = a.Body, bodyB = b.Body;
                    if ((a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && bodyA != bodyB && Overlap(a, b))
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                    }
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                Tell(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (KeyValuePair<Collider, Collider> pair in contacts)
            {
                if (!now.Contains(pair) && !pair.Key.destroyed && !pair.Value.destroyed)
                {
                    Tell(pair, "OnTriggerExit");
                }
            }
            contacts = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Box(out amin, out amax);
            b.Box(out bmin, out bmax);
            return amin.x < bmax.x - skin && amax.x > bmin.x + skin && amin.y < bmax.y - skin && amax.y > bmin.y + skin;
        }

        static void Tell(KeyValuePair<Collider, Collider> pair, string message)
        {
            foreach (MonoBehaviour mb in pair.Key.gameObject.GetComponents<MonoBehaviour>())
            {
                World.Send(mb, message, pair.Value);
            }
            foreach (MonoBehaviour mb in pair.Value.gameObject.GetComponents<MonoBehaviour>())
            {
                World.Send(mb, message, pair.Key);
            }
        }
    }
}
