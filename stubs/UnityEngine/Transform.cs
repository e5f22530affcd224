// Stand-in for Unity's engine part Transform (Unity itself can't be had here): parent and ordered
// children, Find by name or path, local values kept; world position = parent position + parent
// scale (component-wise) * local position (rotation is kept but not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable<Transform>
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalEulerAngles;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            // In this stub only an identity rotation resets the stored Euler angles, and any other
            // rotation leaves localEulerAngles unchanged, unlike Unity, which keeps the two in
            // step.
            set
            {
                m_LocalRotation = value;
                if (value == Quaternion.identity)
                {
                    m_LocalEulerAngles = Vector3.zero;
                }
            }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            // Here only zero angles reset the rotation to identity, and other angles leave
            // localRotation unchanged, unlike Unity, which converts the angles to the rotation.
            set
            {
                m_LocalEulerAngles = value;
                if (value == Vector3.zero)
                {
                    m_LocalRotation = Quaternion.identity;
                }
            }
        }

        public Vector3 lossyScale => parentT is null ? m_LocalScale : Vector3.Mul(parentT.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get => parentT is null ? m_LocalPosition : parentT.position + Vector3.Mul(parentT.lossyScale, m_LocalPosition);
            set => m_LocalPosition = parentT is null ? value : Vector3.Div(value - parentT.position, parentT.lossyScale);
        }

        // Setting the parent keeps the world position and scale, as in Unity.
        public Transform parent { get => parentT; set => SetParent(value, true); }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
            {
                return;
            }
            Vector3 pos = position;
            Vector3 scale = lossyScale;
            if (parentT is null)
            {
                EngineLoop.roots.Remove(gameObject);
            }
            else
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if (p is null)
            {
                if (!gameObject.isAsset)
                {
                    EngineLoop.roots.Add(gameObject);
                }
            }
            else
            {
                p.children.Add(this);
            }
            // Only position and scale are restored here, and rotation is not adjusted, unlike
            // Unity, which also keeps the world rotation.
            if (worldPositionStays)
            {
                position = pos;
                m_LocalScale = p is null ? scale : Vector3.Div(scale, p.lossyScale);
            }
            Life.Refresh(gameObject);
        }

        // A child by name, or a path "a/b" below this one; inactive children included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.gameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator<Transform> GetEnumerator() => ((IEnumerable<Transform>)children.ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
