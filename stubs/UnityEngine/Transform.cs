// Stand-in for Unity's Transform: a place in the hierarchy with a local position and scale; the world
// position follows from the parents' positions and scales (rotation is kept but not applied).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] Vector3 mLocalPosition;
        [SerializeField] Vector3 mLocalScale = Vector3.one;
        [SerializeField] Vector3 mLocalEulerAngles;
        Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Vector3 localEulerAngles { get { return mLocalEulerAngles; } set { mLocalEulerAngles = value; } }
        public Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.position + Vector3.Scale(mParent.lossyScale, mLocalPosition); }
            set
            {
                if (mParent == null)
                {
                    mLocalPosition = value;
                    return;
                }
                Vector3 s = mParent.lossyScale, d = value - mParent.position;
                mLocalPosition = new Vector3(s.x == 0 ? d.x : d.x / s.x, s.y == 0 ? d.y : d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
            }
        }

        // As in Unity, assigning the parent keeps the world position.
        public Transform parent { get { return mParent; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            mParent?.mChildren.Remove(this);
            mParent = newParent;
            newParent?.mChildren.Add(this);
            // Only the position is kept here; Unity with worldPositionStays also adjusts the local
            // rotation and scale so that the world rotation and scale stay.
            if (worldPositionStays)
                position = world;
            EngineLoop.Awaken(gameObject);
        }

        // A path of child names; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.mChildren.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
        public Transform GetChild(int index) { return mChildren[index]; }
        public int GetChildCount() { return mChildren.Count; }
    }
}
