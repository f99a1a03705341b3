// Stand-in for Unity's player loop and Transform: the host calls Frames.Step to run one frame
// (Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, then the frame's Destroy calls), and
// Frames.Pause/Focus/Quit/UnloadScene for the application's messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 position
        {
            // World position here is the sum of local positions up the parents, unlike Unity,
            // which also applies each parent's rotation and scale, so under a scaled parent the
            // two differ.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            SetParentSilently(newParent);
            if (worldPositionStays) position = world;
            if (!was && gameObject.activeInHierarchy) gameObject.Activate();
            else if (was && !gameObject.activeInHierarchy) gameObject.Deactivate();
        }

        internal void SetParentSilently(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public void Translate(Vector3 translation) { localPosition += translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    }

    public static class Frames
    {
        private static readonly List<Object> toDestroy = new List<Object>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Messages.Call(mb, "Start"); }
            // FixedUpdate runs exactly once per Step whatever deltaTime is, unlike Unity, which
            // runs it zero or more times per frame to keep a fixed timestep.
            Run(live, "FixedUpdate");
            Run(live, "Update");
            foreach (MonoBehaviour mb in live)
                foreach (Coroutine co in mb.coroutines.ToArray())
                    Resume(mb, co);
            Run(live, "LateUpdate");
            Run(live, "OnGUI");
            Input.EndFrame();
            DestroyQueued();
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void Focus(bool focused) { Broadcast("OnApplicationFocus", focused); }
        public static void Quit() { Broadcast("OnApplicationQuit"); }

        // Destroys every object, so that a scene built anew starts clean.
        public static void UnloadScene()
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null) Object.Destroy(go);
            DestroyQueued();
            // Game time restarts at zero here on unload, unlike Unity, whose Time.time keeps
            // counting across scene loads.
            Time.time = 0;
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.isActiveAndEnabled) Messages.Call(mb, message, args);
        }

        private static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        private static void Run(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour mb in live)
                if (mb.started && mb.isActiveAndEnabled) Messages.Call(mb, message);
        }

        private static void Resume(MonoBehaviour mb, Coroutine co)
        {
            if (co.done || !mb.gameObject.activeInHierarchy) return;
            if (co.waiting is WaitForSeconds && Time.time + 1e-4f < co.resumeAt) return;
            if (co.waiting is Coroutine inner && !inner.done) return;
            Advance(mb, co);
        }

        internal static void Advance(MonoBehaviour mb, Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext()) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = current;
                if (current is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
                return;
            }
            co.done = true;
            mb.coroutines.Remove(co);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void DestroyQueued()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.activeInHierarchy) go.Deactivate();
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.transform.SetParentSilently(null);
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.gameObject.activeInHierarchy) b.Sleep();
                if (b.awoken) Messages.Call(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }
    }
}
