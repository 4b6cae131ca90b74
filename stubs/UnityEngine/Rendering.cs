// Stand-in for UnityEngine's display and sound components: Sprite and AudioClip placeholders (made
// by name), renderers, Canvas, Animator, AudioSource, and the orthographic Camera. Nothing is drawn
// or heard; each keeps the values set on it for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>Every SetTrigger name, in order (host-side record).</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>Names of the clips played by Play and PlayOneShot, in order (host-side record).</summary>
        public readonly List<string> played = new List<string>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (clip != null) played.Add(clip.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) played.Add(clip.name);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera on an active scene object.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.objects)
                    if (go.tag == "MainCamera" && !go.destroyed && EngineHost.InScene(go) && go.activeInHierarchy)
                        foreach (var c in go.components)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>Orthographic: the camera position plus the offset from the screen centre; z is the camera's.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var c = transform.position;
            return new Vector3(c.x + (screen.x - Screen.width / 2f) * UnitsPerPixel, c.y + (screen.y - Screen.height / 2f) * UnitsPerPixel, c.z);
        }

        /// <summary>The inverse of ScreenToWorldPoint in x and y; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var c = transform.position;
            return new Vector3((world.x - c.x) / UnitsPerPixel + Screen.width / 2f, (world.y - c.y) / UnitsPerPixel + Screen.height / 2f, world.z - c.z);
        }
    }
}
