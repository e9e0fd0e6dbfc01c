// Stand-in for the Unity engine's components and assets (UnityEngine, UnityEngine.UI,
// UnityEngine.Assertions). Not the real engine: no rendering, no physics engine; colliders are
// spheres that Host checks for overlaps, and the rest hold the values the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sphere of the given radius around its object's position.</summary>
    public class Collider : Component
    {
        /// <summary>
        /// Each collider here is a sphere of this radius around its object's position, whereas in
        /// Unity the base Collider has no radius and shapes come from subclasses such as
        /// SphereCollider or BoxCollider.
        /// </summary>
        public float radius = 0.5f;
        public bool isTrigger;
        public bool enabled = true;
    }

    public class Collision
    {
        internal Collision(Collider collider) => this.collider = collider;

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>
    /// Unity's ForceMode also has Acceleration and VelocityChange; this enum has only Force and
    /// Impulse.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    /// <summary>A body of mass 1; when not kinematic it falls under Physics.gravity.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = Math.Abs(p.z) < 1e-4f ? 1e-4f : p.z;
            return new Vector3(Screen.width * 0.5f + p.x * focal / depth, Screen.height * 0.5f + p.y * focal / depth, p.z);
        }
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Once Play has been called, isPlaying stays true here, since nothing stops it, whereas
        /// Unity's particle system stops playing when a non-looping system finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Any name can be set or read here, while Unity needs the parameter to exist in the
        /// animator controller and only logs a warning otherwise.
        /// </summary>
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Straight lines between the keys; no keys gives 0.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// Nothing reads this attribute here, so adding a component adds none of its required
    /// components, unlike Unity, which adds them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.black;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Named by RankingController's using directive; it calls no member.</summary>
    public static class Assert { }
}
