// A stand-in for the Unity engine: the built-in components that the game's scripts use. No
// renderer and no physics engine: a collider is a sphere that the host checks for contacts.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The Camera on the active object tagged "MainCamera".
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public class CanvasRenderer : Component
    {
        [SerializeField]
        float alpha = 1;

        public float GetAlpha() => alpha;

        public void SetAlpha(float value) => alpha = value;
    }

    /// <summary>
    /// A sphere of radius times the largest of localScale's x and z, around the object's position.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public enum ForceMode
    {
        Impulse
    }

    /// <summary>
    /// Nothing moves a body by its velocity or by gravity.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }
}
