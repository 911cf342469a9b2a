// Stand-in for FMOD Studio's Unity integration: an event instance keeps its path, volume and
// whether it plays. It does not render, play sound or simulate physics response.
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>
    /// A handle; the default one is invalid, and so is one after release.
    /// </summary>
    public struct EventInstance
    {
        private class State
        {
            public string path;
            public float volume = 1f;
            public bool playing, released;
        }

        private readonly State state;

        internal EventInstance(string path) => state = new State { path = path };

        public string path => state?.path;
        public float volume => state?.volume ?? 0f;
        public bool playing => state != null && state.playing;

        public bool isValid() => state != null && !state.released;

        public void start()
        {
            if (isValid()) state.playing = true;
        }

        public void stop(STOP_MODE mode)
        {
            if (isValid()) state.playing = false;
        }

        public void setVolume(float volume)
        {
            if (isValid()) state.volume = volume;
        }

        public void release()
        {
            if (state != null) state.released = true;
        }
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        /// <summary>
        /// Every instance created, in order.
        /// </summary>
        public static readonly List<EventInstance> Instances = new List<EventInstance>();

        public static EventInstance CreateInstance(string path)
        {
            EventInstance instance = new EventInstance(path);
            Instances.Add(instance);
            return instance;
        }

        public static void AttachInstanceToGameObject(EventInstance instance, GameObject gameObject, Rigidbody2D rigidBody)
        {
        }
    }
}
