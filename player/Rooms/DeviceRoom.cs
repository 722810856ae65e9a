// Helpers of the rooms that hold devices, the shop and the scans: tappable devices that keep their
// place, and loose items that fall, are dragged and stand on the ground.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
    public abstract class DeviceRoom : Room
    {
        /// <summary>A device that keeps its place (no depth ordering): its components, a blank sprite, a box
        /// the finger hits and an audio source with a blank clip.</summary>
        protected static GameObject Device(string name, Transform parent, Vector3 position, Vector2 size, params Type[] components)
        {
            GameObject go = Make.Node(name, parent, position, components);
            Make.Sprite(go, size.x);
            Make.Box(go, size);
            foreach (OrderedObject o in go.GetComponents<OrderedObject>()) o.m_CanOrder = false;
            Sound(go);
            return go;
        }

        /// <summary>A loose item (a GravityObject unless another kind is given) standing on its bottom edge.</summary>
        protected static GameObject Item(string name, Transform parent, Vector3 position, float size, params Type[] components)
        {
            if (!components.Any(t => typeof(GravityObject).IsAssignableFrom(t)))
                components = new[] { typeof(GravityObject) }.Concat(components).ToArray();
            GameObject go = Make.Node(name, parent, position, components);
            Make.Sprite(go, size);
            Make.Box(go, new Vector2(size, size));
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -size / 2f, 0f);
            return go;
        }

        protected static AudioSource Sound(GameObject go, string clip = null)
        {
            AudioSource a = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
            a.playOnAwake = false;
            a.clip = Make.Clip(clip ?? go.name);
            return a;
        }

        /// <summary>A particle system; emitting: false for one a script switches by its emission.</summary>
        protected static ParticleSystem Particle(string name, Transform parent, Vector3 position, bool emitting = true)
        {
            ParticleSystem p = Make.Node(name, parent, position, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule e = p.emission;
            e.enabled = emitting;
            return p;
        }

        protected static GameObject Shape(string name, Transform parent, Vector3 position, float size = 0.5f)
        {
            GameObject go = Make.Node(name, parent, position);
            Make.Sprite(go, size);
            return go;
        }

        protected static AudioClip[] Clips(string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => Make.Clip(name + i)).ToArray();
        }
    }
}
