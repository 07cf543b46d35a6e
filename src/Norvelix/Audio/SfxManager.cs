/*
 * Plays named clips and keeps one volume for all of them. Each PlaySound adds a new AudioSource to
 * the object at the current volume, and setting Volume rewrites every source already added;
 * IsSoundPlaying searches those sources for a playing clip of that name. AudioSystem returns
 * components of its own GameObject by type.
 */
using System;
using System.Collections.Generic;
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Audio
{
    public class AudioSystem : GameSystem
    {
        public T GetManager<T>()
        {
            return GetComponent<T>();
        }
    }

    public class SfxManager : MonoBehaviour
    {
        public List<AudioClip> m_clips = new List<AudioClip>();

        float m_volume = 1f;

        public float Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                foreach (AudioSource source in GetComponents<AudioSource>())
                {
                    source.volume = value;
                }
            }
        }

        public bool IsSoundPlaying(string name)
        {
            return Array.Exists(GetComponents<AudioSource>(), x => x.isPlaying && x.clip.name == name);
        }

        public void PlaySound(string name, int loops)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = m_clips.Find(x => x.name == name);
            // A negative loops value loops the clip; any other value plays it once.
            source.loop = loops < 0;
            source.volume = m_volume;
            source.Play();
        }
    }
}
