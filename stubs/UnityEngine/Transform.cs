// A stand-in for the Unity engine: transforms and the vectors they hold. Positions are world
// positions; rotations are Euler angles in degrees, turned about Z, then X, then Y.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 _position, _euler;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; internal set; }

        /// <summary>
        /// Children move with their parent.
        /// </summary>
        public Vector3 position
        {
            get => _position;
            set => Move(value - _position);
        }

        void Move(Vector3 delta)
        {
            _position += delta;
            foreach (var child in children)
            {
                child.Move(delta);
            }
        }

        /// <summary>
        /// Read back in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get => _euler;
            set => _euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        /// <summary>
        /// Reads and writes the same world angles as eulerAngles and ignores the parent, unlike
        /// Unity, where local Euler angles are relative to the parent's rotation.
        /// </summary>
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public Quaternion rotation { get => new Quaternion { euler = _euler }; set => eulerAngles = value.euler; }

        public Vector3 forward => Turn(new Vector3(0, 0, 1));

        static float Wrap(float angle)
        {
            angle %= 360;
            if (angle <= 0)
            {
                angle += 360;
            }
            return angle >= 360 ? 0 : angle;
        }

        Vector3 Turn(Vector3 v)
        {
            double z = _euler.z * Math.PI / 180, x = _euler.x * Math.PI / 180, y = _euler.y * Math.PI / 180;
            v = new Vector3((float)(v.x * Math.Cos(z) - v.y * Math.Sin(z)), (float)(v.x * Math.Sin(z) + v.y * Math.Cos(z)), v.z);
            v = new Vector3(v.x, (float)(v.y * Math.Cos(x) - v.z * Math.Sin(x)), (float)(v.y * Math.Sin(x) + v.z * Math.Cos(x)));
            return new Vector3((float)(v.x * Math.Cos(y) + v.z * Math.Sin(y)), v.y, (float)(v.z * Math.Cos(y) - v.x * Math.Sin(y)));
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += Turn(translation);

        /// <summary>
        /// Adds the three angles to the stored Euler angles, unlike Unity, which applies the turn
        /// about the object's own axes on top of its current rotation.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);

        /// <summary>
        /// Turns yaw and pitch toward the point.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - _position;
            if (d.magnitude > 0)
            {
                double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
                eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
            }
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, offsetMin, offsetMax;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Vector2
    {
        public float x, y;

        public static Vector2 zero => new Vector2();

        public static Vector2 operator *(Vector2 a, float f) => new Vector2 { x = a.x * f, y = a.y * f };
    }

    public struct Quaternion
    {
        internal Vector3 euler;

        public static Quaternion identity => new Quaternion();
    }
}
