/*
 * Stand-in for Unity's assets and built-in components. Nothing is drawn or heard: materials,
 * renderers, particles and text meshes only hold their values, and AudioSource.PlayOneShot logs
 * "play NAME". BoxCollider is a trigger box with a center and a size in its transform's rotated
 * frame, ignoring scale; there are no other collider shapes and no collision response.
 */
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;

        public Material(string name, Color color)
        {
            this.name = name;
            this.color = color;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor;
        public Color endColor;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("play " + clip.name);
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        // Whether a world point lies in the box; the upper faces are open, so that boxes that
        // touch share no point.
        public bool Contains(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position) - center;
            return Within(local.x, size.x) && Within(local.y, size.y) && Within(local.z, size.z);
        }

        private static bool Within(float value, float extent)
        {
            return value >= -extent / 2f && value < extent / 2f;
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
