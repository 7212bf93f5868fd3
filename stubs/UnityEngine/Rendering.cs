// Stand-in for Unity's rendering, audio and asset types. Nothing is drawn or heard: each holds its
// state so that the host can print it; an AudioSource plays for its clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Vector4 GetVector(string name) { object v; return properties.TryGetValue(name, out v) ? (Vector4)v : new Vector4(); }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) ? (float)v : 0; }
        public void SetFloat(string name, float value) { properties[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;

        public void SetPositions(Vector3[] points) { positions = (Vector3[])points.Clone(); }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class Light : Behaviour
    {
        public float range = 10;
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;

        /// <summary>
        /// Playing here depends on scene time alone, true whenever loop is set and otherwise while
        /// Time.time is below duration, with no Play call; Unity's isPlaying follows Play and Stop.
        /// </summary>
        public bool isPlaying { get { return loop || Time.time < duration; } }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                }
                return null;
            }
        }

        /// <summary>Orthographic: the viewport's centre is the camera's position.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // The camera's rotation is ignored and z is added straight to its position, unlike
            // Unity, which maps the point through the camera's orientation.
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public string lastOneShot = "";
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            lastOneShot = oneShot == null ? "" : oneShot.name;
        }
    }
}
