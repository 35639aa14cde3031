// Stand-in for the Unity engine's 2D physics, not Unity's code: bodies moved by their velocity
// and slowed by drag, with no gravity; bodies joined by enabled hinges move as one group; layer
// pairs set apart. There is no collision detection: the host delivers collisions (Engine.Collide).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;
        Vector2? engineTarget;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            var group = EngineGroup();
            // The change in velocity is divided by the summed mass of the whole hinge group and
            // added to every body in that group, so joined bodies speed up as one; Unity applies
            // the force to this body alone and leaves its joints to pass the motion on.
            Vector2 change = force / group.Sum(b => b.mass) * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
            foreach (var b in group) b.velocity += change;
        }

        /// <summary>Moves the body, and the bodies joined to it, there at the next physics step.</summary>
        public void MovePosition(Vector2 position) => engineTarget = position;

        List<Rigidbody2D> EngineGroup()
        {
            var joints = Engine.Active().SelectMany(o => o.components.OfType<HingeJoint2D>())
                .Where(j => j.enabled && j.connectedBody != null).ToList();
            var group = new List<Rigidbody2D> { this };
            for (int i = 0; i < group.Count; i++)
                foreach (var j in joints)
                {
                    var own = j.GetComponent<Rigidbody2D>();
                    if (own == group[i] && !group.Contains(j.connectedBody)) group.Add(j.connectedBody);
                    if (j.connectedBody == group[i] && !group.Contains(own)) group.Add(own);
                }
            return group;
        }

        internal static void EngineStep()
        {
            var bodies = Engine.Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (var b in bodies.Where(b => b.engineTarget.HasValue))
            {
                Vector3 shift = b.engineTarget.Value - (Vector2)b.transform.position;
                b.engineTarget = null;
                foreach (var member in b.EngineGroup()) member.transform.position += shift;
            }
            foreach (var b in bodies)
            {
                b.velocity = b.velocity / (1 + b.drag * Time.fixedDeltaTime);
                b.transform.position += (Vector3)(b.velocity * Time.fixedDeltaTime);
            }
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        internal static HashSet<(int, int)> engineIgnored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) engineIgnored.Add(EnginePair(layer1, layer2));
            else engineIgnored.Remove(EnginePair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => engineIgnored.Contains(EnginePair(layer1, layer2));

        static (int, int) EnginePair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));
    }
}
