// Stand-in for the Unity engine (not Unity itself): camera, animator, audio and art. Nothing is drawn or heard;
// each keeps what it was told, for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        // Every clip played, in order.
        public List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    /// <summary>
    /// A state of an animator as the host sets it up: its name, tag, length in seconds and speed.
    /// </summary>
    [Serializable]
    public class AnimatorState
    {
        public string name = "";
        public string tag = "";
        public float length = 1f;
        public float speed = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string tag;
        public float length;
        public float speed;

        public bool IsTag(string tag)
        {
            return this.tag == tag;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        // The first state is the default one; a trigger or Play of a state's name moves to it.
        public List<AnimatorState> states = new List<AnimatorState>();
        // Every trigger set and state played, in order.
        public List<string> played = new List<string>();
        AnimatorState current;

        public void SetTrigger(string name)
        {
            Play(name);
        }

        public void Play(string stateName)
        {
            played.Add(stateName);
            AnimatorState next = states.Find(s => s.name == stateName);
            if (next != null) current = next;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState state = current ?? (states.Count > 0 ? states[0] : new AnimatorState());
            return new AnimatorStateInfo { tag = state.tag, length = state.length, speed = state.speed };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1000;
        public int pixelHeight = 1000;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float UnitsPerPixel()
        {
            return 2f * orthographicSize / pixelHeight;
        }

        // Orthographic: screen pixels to world units around the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - pixelWidth / 2f) * UnitsPerPixel(), at.y + (position.y - pixelHeight / 2f) * UnitsPerPixel(), at.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3((position.x - at.x) / UnitsPerPixel() + pixelWidth / 2f, (position.y - at.y) / UnitsPerPixel() + pixelHeight / 2f, position.z - at.z);
        }
    }
}
