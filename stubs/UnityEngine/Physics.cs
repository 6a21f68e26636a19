// Stand-in for the Unity engine's 2D and 3D physics queries. Shapes follow the object's world position
// and scale (rotation is left out); nothing moves by itself. 2D colliders are circles and boxes for
// point and ray queries; OnTriggerEnter2D is sent when two enabled 2D colliders, one of them with a
// Rigidbody2D, begin to overlap. 3D colliders are boxes and spheres for ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 Centro
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        // Half sizes of the shape's box in the world.
        internal virtual Vector2 Medio { get { return Vector2.zero; } }
        internal virtual bool Contiene(Vector2 p) { return false; }

        internal bool Solapa(Collider2D otro)
        {
            CircleCollider2D a = this as CircleCollider2D, b = otro as CircleCollider2D;
            Vector2 ca = Centro, cb = otro.Centro;
            if (a != null && b != null)
            {
                float r = a.Radio + b.Radio;
                return (ca.x - cb.x) * (ca.x - cb.x) + (ca.y - cb.y) * (ca.y - cb.y) <= r * r;
            }
            if (a != null || b != null)
            {
                CircleCollider2D c = a ?? b;
                Collider2D caja = a != null ? otro : this;
                Vector2 cc = c.Centro, cj = caja.Centro, m = caja.Medio;
                float x = Mathf.Clamp(cc.x, cj.x - m.x, cj.x + m.x), y = Mathf.Clamp(cc.y, cj.y - m.y, cj.y + m.y);
                return (cc.x - x) * (cc.x - x) + (cc.y - y) * (cc.y - y) <= c.Radio * c.Radio;
            }
            Vector2 ma = Medio, mb = otro.Medio;
            return Math.Abs(ca.x - cb.x) <= ma.x + mb.x && Math.Abs(ca.y - cb.y) <= ma.y + mb.y;
        }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D r = t.gameObject.GetComponent<Rigidbody2D>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radio
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal override Vector2 Medio { get { return new Vector2(Radio, Radio); } }

        internal override bool Contiene(Vector2 p)
        {
            Vector2 c = Centro;
            return (p.x - c.x) * (p.x - c.x) + (p.y - c.y) * (p.y - c.y) <= Radio * Radio;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Medio
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }

        internal override bool Contiene(Vector2 p)
        {
            Vector2 c = Centro, m = Medio;
            return Math.Abs(p.x - c.x) <= m.x && Math.Abs(p.y - c.y) <= m.y;
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Bodies start as Kinematic in this stub, while a Rigidbody2D added in Unity starts as
        /// Dynamic.
        /// </summary>
        public RigidbodyType2D bodyType = RigidbodyType2D.Kinematic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static IEnumerable<Collider2D> Activos(int layerMask)
        {
            return Engine.SceneComponents<Collider2D>().Where(c => c.enabledField && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            return Activos(layerMask).FirstOrDefault(c => c.Contiene(point));
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            return Activos(layerMask).Where(c => c.Contiene(point)).ToArray();
        }

        // A direction with no x or y (a ray straight into the screen) is a point test at the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            // The ray is sampled every 0.05 units and the sample itself is returned as the hit
            // point: a distance of 1 gives 21 samples, at 0 through 1. Unity finds the exact edge,
            // so shapes thinner than one step can be passed over here.
            int pasos = d.x == 0 && d.y == 0 ? 0 : (int)(distance / 0.05f);
            Collider2D[] candidatos = Activos(layerMask).ToArray();
            for (int i = 0; i <= pasos; i++)
            {
                Vector2 p = new Vector2(origin.x + d.x * i * 0.05f, origin.y + d.y * i * 0.05f);
                Collider2D c = candidatos.FirstOrDefault(x => x.Contiene(p));
                if (c != null) return new RaycastHit2D { collider = c, point = p };
            }
            return new RaycastHit2D();
        }

        public static bool IsTouching(Collider2D a, Collider2D b)
        {
            // Overlap is tested on the shapes as they are now, while Unity answers from the
            // contacts found at the last physics step.
            return a && b && a.isActiveAndEnabled && b.isActiveAndEnabled && a.Solapa(b);
        }

        internal static void SendTriggers(HashSet<Tuple<Collider2D, Collider2D>> tocando)
        {
            Collider2D[] todos = Activos(~0).ToArray();
            bool[] conCuerpo = todos.Select(c => c.attachedRigidbody != null).ToArray();
            HashSet<Tuple<Collider2D, Collider2D>> ahora = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < todos.Length; i++)
                for (int j = i + 1; j < todos.Length; j++)
                {
                    Collider2D a = todos[i], b = todos[j];
                    // There is no isTrigger check here, so any overlapping pair sends
                    // OnTriggerEnter2D, while Unity needs one collider of the pair to be a
                    // trigger.
                    if ((!conCuerpo[i] && !conCuerpo[j]) || ReferenceEquals(a.gameObject, b.gameObject) || !a.Solapa(b)) continue;
                    Tuple<Collider2D, Collider2D> par = Tuple.Create(a, b);
                    ahora.Add(par);
                    if (tocando.Contains(par)) continue;
                    Enviar(a, b);
                    Enviar(b, a);
                }
            tocando.Clear();
            tocando.UnionWith(ahora);
        }

        private static void Enviar(Collider2D a, Collider2D otro)
        {
            if (!a || !otro) return;
            foreach (Component c in a.gameObject.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) Engine.Send(c, "OnTriggerEnter2D", otro);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // Where a ray first meets the shape, or a negative number when it does not.
        internal virtual float Corte(Ray ray) { return -1; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override float Corte(Ray ray)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            Vector3 c = new Vector3(p.x + center.x * s.x, p.y + center.y * s.y, p.z + center.z * s.z);
            Vector3 m = new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2);
            return CorteCaja(ray, c, m);
        }

        internal static float CorteCaja(Ray ray, Vector3 c, Vector3 m)
        {
            float tMin = 0, tMax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - m.x, c.y - m.y, c.z - m.z }, hi = { c.x + m.x, c.y + m.y, c.z + m.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            // A ray that starts inside the box hits at distance zero, while Unity's Raycast skips
            // colliders that contain the ray's origin.
            return tMin;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Corte(Ray ray)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            Vector3 c = new Vector3(p.x + center.x * s.x, p.y + center.y * s.y, p.z + center.z * s.z);
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - c;
            float b = oc.x * ray.direction.x + oc.y * ray.direction.y + oc.z * ray.direction.z;
            float disc = b * b - (oc.x * oc.x + oc.y * oc.y + oc.z * oc.z - r * r);
            if (disc < 0) return -1;
            // A ray that starts inside the sphere reports where it leaves, while Unity's Raycast
            // does not hit a collider that holds the ray's origin.
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : -b + (float)Math.Sqrt(disc);
        }
    }

    // A flat unit quad facing the camera, as on CreatePrimitive(Quad).
    public class MeshCollider : Collider
    {
        internal override float Corte(Ray ray)
        {
            Vector3 s = transform.lossyScale;
            // Every MeshCollider is this thin box whatever mesh its object has, so spheres made by
            // CreatePrimitive are hit as flat quads. Unity tests the actual mesh.
            return BoxCollider.CorteCaja(ray, transform.position, new Vector3(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, 0.01f));
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Engine.SceneComponents<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Corte(ray);
                if (t >= 0 && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t });
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.MaxValue, DefaultRaycastLayers);
        }
    }
}
