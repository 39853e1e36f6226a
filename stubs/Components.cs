// Stand-in for the Unity engine: animator parameters and clips, audio sources, cameras, renderers
// and canvases. There is no sound device and no drawing; the host shows what plays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, int> integers = new Dictionary<string, int>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<string, (float length, string message)> clips = new Dictionary<string, (float, string)>();
        private Dictionary<string, float> playing = new Dictionary<string, float>();

        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;
        public void SetInteger(string name, int value) { integers[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) { bools[name] = value; }

        /// <summary>Sets the trigger and starts its clip, if it has one and it is not playing.</summary>
        public void SetTrigger(string name)
        {
            bools[name] = true;
            if (clips.ContainsKey(name) && !playing.ContainsKey(name)) {
                playing[name] = clips[name].length;
            }
        }

        /// <summary>Host: the trigger's clip lasts length seconds and its end sends message to the object.</summary>
        public void SetClip(string trigger, float length, string message)
        {
            clips[trigger] = (length, message);
        }

        internal void Advance()
        {
            foreach (string trigger in playing.Keys.ToList()) {
                playing[trigger] -= Time.deltaTime;
                if (playing[trigger] <= 0) {
                    playing.Remove(trigger);
                    Engine.SendToObject(gameObject, clips[trigger].message, null);
                }
            }
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.integers = new Dictionary<string, int>(integers);
            copy.bools = new Dictionary<string, bool>(bools);
            copy.clips = new Dictionary<string, (float, string)>(clips);
            copy.playing = new Dictionary<string, float>(playing);
            return copy;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A perspective camera with a 60 degree vertical field of view over the whole screen.</summary>
    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.rotation.inverse * (position - transform.position);
            float focal = Screen.height / 2f / (float)System.Math.Tan(System.Math.PI / 6);
            return new Vector3(Screen.width / 2f + local.x / local.z * focal, Screen.height / 2f + local.y / local.z * focal, local.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>A placeholder mesh centred on its object.</summary>
        public Bounds bounds => new Bounds { min = transform.position, max = transform.position };
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Canvas : Behaviour
    {
    }
}
