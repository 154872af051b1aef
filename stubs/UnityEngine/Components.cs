// Stand-in for the Unity engine, written for this project (not Unity's code): cameras, drawing, sound,
// animation and 2D physics components. Those that draw, sound or animate keep their state and show nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
            => (Camera)Engine.components.Find(c => c is Camera cam && cam.on && cam.go.activeInHierarchy && cam.go.tag == "MainCamera");

        // An orthographic camera of size 5 on a 1920 x 1080 screen, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / 1920f * 2 - 1) * 5f * 1920f / 1080f, c.y + (position.y / 1080f * 2 - 1) * 5f, c.z + position.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    // Parameters by name (unset ones false or 0) and layer weights; no state machine.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        float[] layerWeights = { 1, 0, 0, 0, 0, 0 };

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void SetInteger(string name, int value) => ints[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetLayerWeight(int layerIndex) => layerWeights[layerIndex];
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public void StopPlayback() { }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
        /// <summary>
        /// The mode is ignored, so an Impulse adds force × 0.02 / mass just like Force; in Unity an
        /// impulse changes velocity by force / mass at once.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => AddForce(force);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class EdgeCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;

        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}
