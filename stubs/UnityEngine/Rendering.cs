// Stand-in for the Unity engine's renderers, art, camera, GUI, animation and audio. Nothing is drawn
// or heard: each object keeps its state (what shows, what plays, colours, sorting) so the host can
// print it. Placeholder art is blank: a texture has a name and a size, an audio clip a name and a
// length. The Animator keeps its parameters and state and stands in for the clips by the events
// that the scene builder gives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public class Font : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        private Material _material;

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = sprite != null ? sprite.bounds.size : Vector3.zero;
                Vector3 e = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * e.x), Math.Abs(s.y * e.y), 0));
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            isPlaying = true;
            Engine.Print("[particulas] " + name);
        }

        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        /// <summary>The enabled camera tagged "MainCamera" in the scene.</summary>
        public static Camera main
        {
            get { return Engine.SceneComponents<Camera>().FirstOrDefault(c => c.enabledField && c.tag == "MainCamera"); }
        }

        // Half the height of the view at the given distance in front of the camera.
        private float MedioAlto(float distancia)
        {
            return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * distancia;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float alto = MedioAlto(p.z);
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * alto * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * alto, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float distancia = w.z - c.z;
            float alto = MedioAlto(distancia);
            return new Vector3(((w.x - c.x) / (2 * alto * aspect) + 0.5f) * Screen.width,
                               ((w.y - c.y) / (2 * alto) + 0.5f) * Screen.height, distancia);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
            {
                Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
                return new Ray(o, Vector3.forward);
            }
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        /// <summary>What OnGUI drew last: the rectangle, the texture and the colour it had.</summary>
        public static Rect lastRect;
        public static Texture lastTexture;
        public static Color lastColor;

        public static void DrawTexture(Rect position, Texture image)
        {
            lastRect = position;
            lastTexture = image;
            lastColor = color;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float time;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0;
            Engine.Print("[musica] " + name + (clip != null ? ": " + clip.name : ""));
        }

        public void Stop()
        {
            if (isPlaying) Engine.Print("[musica] " + name + " parada");
            isPlaying = false;
        }

        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Engine.Print("[sonido] " + (clip != null ? clip.name : "(nada)")); }
    }

    public class Animator : Behaviour
    {
        private sealed class Evento
        {
            public string cue, function;
            public float time;
            public object parameter;
        }

        private readonly List<Evento> _events = new List<Evento>();
        private List<KeyValuePair<float, Evento>> _pending = new List<KeyValuePair<float, Evento>>();
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <summary>The last state played or trigger set.</summary>
        public string state = "";

        /// <summary>
        /// Stands in for an animation event: when the clip named by cue starts (a trigger set, a state
        /// played, or "" for the clip the object starts with), after time seconds it calls function
        /// (with parameter, if any) on the object's components.
        /// </summary>
        public void AddEvent(string cue, float time, string function, object parameter = null)
        {
            _events.Add(new Evento { cue = cue, time = time, function = function, parameter = parameter });
        }

        public IDictionary<string, object> parameters { get { return _parameters; } }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            Cue(name);
        }

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public void Play(string stateName) { Play(stateName, -1, 0f); }

        // Playing a state always replaces the clip playing; normalizedTime starts it part of the way
        // through (the clip's length being its last event's time), so earlier events are passed by.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            List<Evento> clip = _events.Where(e => e.cue == stateName).ToList();
            float desde = clip.Count > 0 ? normalizedTime * clip.Max(e => e.time) : 0;
            Schedule(clip.Where(e => e.time >= desde), desde);
        }

        internal void StartClip() { Cue(""); }

        // A trigger (or the start) whose clip has events replaces the one playing.
        private void Cue(string cue)
        {
            if (cue != "") state = cue;
            List<Evento> nuevos = _events.Where(e => e.cue == cue).ToList();
            if (nuevos.Count > 0) Schedule(nuevos, 0);
        }

        // The clip's events then run on scaled time.
        private void Schedule(IEnumerable<Evento> eventos, float desde)
        {
            _pending = eventos.Select(e => new KeyValuePair<float, Evento>(Time.time + e.time - desde, e)).ToList();
            if (isActiveAndEnabled) RunEvents();
        }

        internal void RunEvents()
        {
            while (true)
            {
                KeyValuePair<float, Evento> siguiente = _pending.Where(p => p.Key <= Time.time).OrderBy(p => p.Key).FirstOrDefault();
                if (siguiente.Value == null) return;
                _pending.Remove(siguiente);
                Engine.SendAnimationEvent(gameObject, siguiente.Value.function, siguiente.Value.parameter);
            }
        }

        internal override void AfterClone()
        {
            base.AfterClone();
            _pending = new List<KeyValuePair<float, Evento>>();
            _parameters = new Dictionary<string, object>(_parameters);
        }
    }
}
