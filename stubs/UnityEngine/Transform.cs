// Stand-in for Unity's Transform: hierarchy, sibling order, world and local position and rotation
// (no scale).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos; }
            set { localPos = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public int GetChildCount() { return children.Count; }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Every root transform reports index 0 here; Unity gives its position among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public void SetAsFirstSibling()
        {
            // A root transform keeps its place here, whereas Unity moves it first among the
            // scene's root objects.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
        }

        /// <summary>A child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

        public void Translate(float x, float y, float z, Transform relativeTo)
        {
            Vector3 move = new Vector3(x, y, z);
            position += relativeTo != null ? relativeTo.rotation * move : move;
        }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

        /// <summary>This transform and its descendants, depth first; inactive branches only when asked.</summary>
        internal IEnumerable<Transform> Subtree(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in children.ToArray())
            {
                foreach (Transform t in child.Subtree(includeInactive)) yield return t;
            }
        }
    }
}
