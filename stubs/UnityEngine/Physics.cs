// Stand-in for the Unity engine (not Unity itself): plain 2D physics. Bodies keep velocity, angular
// velocity and rotation; forces, torques and gravity change them each step; a collision that the host
// reports stops the body and is a contact from then on. Joints hold their settings and exert no force.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private static readonly Vector2 gravity = new Vector2(0f, -9.81f);
        private const float Rad2Deg = 57.29578f;

        public bool isKinematic;
        public Vector2 velocity;
        public float rotation;
        private float angularVelocity, torque;
        private Vector2 force;

        public void AddForce(Vector2 force) { this.force += force; }
        public void AddTorque(float torque) { this.torque += torque; }

        // Mass and inertia are 1; angular velocity is in degrees per second, as in Unity.
        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += (force + gravity) * dt;
                angularVelocity += torque * Rad2Deg * dt;
                transform.position += (Vector3)(velocity * dt);
                rotation += angularVelocity * dt;
            }
            force = Vector2.zero;
            torque = 0f;
        }

        internal void Stop()
        {
            velocity = Vector2.zero;
            angularVelocity = 0f;
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float breakForce = float.PositiveInfinity;
    }

    public class SpringJoint2D : Joint2D
    {
        public bool autoConfigureConnectedAnchor = true, autoConfigureDistance = true;
        public Vector2 anchor, connectedAnchor;
        public float distance = 1f, dampingRatio, frequency = 1f;
    }

    public class Collider2D : Behaviour
    {
        internal readonly List<GameObject> contacts = new List<GameObject>();

        public bool IsTouchingLayers(int layerMask = -1)
        {
            return contacts.Exists(o => o && (layerMask & (1 << o.layer)) != 0);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider of a layer in the mask whose object lies within radius of point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (GameObject go in Player.objects)
            {
                Collider2D c = go.GetComponent<Collider2D>();
                if (c && c.enabled && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0 && new Vector2(go.transform.position.x - point.x, go.transform.position.y - point.y).magnitude <= radius)
                    return c;
            }
            return null;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
