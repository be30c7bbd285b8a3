// Stand-in for Unity's engine (UnityEngine): Transform (hierarchy, position and scale; rotation kept as angles only). Plain working replacement, not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> children = new List<Transform>();
		Vector3 mPos, mScale = Vector3.one, mEuler;

		public Vector3 localPosition { get { return mPos; } set { mPos = value; } }
		public Vector3 localScale { get { return mScale; } set { mScale = value; } }
		/// Stored normalised to [0,360) as Unity returns them.
		public Vector3 localEulerAngles
		{
			get { return mEuler; }
			set { mEuler = new Vector3(Norm(value.x), Norm(value.y), Norm(value.z)); }
		}
		static float Norm(float a) { a %= 360f; if (a < 0f) a += 360f; return a >= 360f ? 0f : a; }

		/// World position = parent position + parent lossy scale * local position (rotation ignored).
		public Vector3 position
		{
			get { return mParent == null ? mPos : mParent.TransformPoint(mPos); }
			set { mPos = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Vector3 lossyScale { get { return mParent == null ? mScale : Vector3.Scale(mParent.lossyScale, mScale); } }
		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(p - position, lossyScale); }
		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		/// Re-parenting keeps the world position and scale, as in Unity.
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(value, mParent)) return;
				Vector3 p = position, s = lossyScale;
				bool was = gameObject.activeInHierarchy;
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				mScale = value == null ? s : Div(s, value.lossyScale);
				position = p;
				if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
			}
		}
		public Transform root { get { return mParent == null ? this : mParent.root; } }
		/// Children in order, inactive ones included (a copy, so the loop may re-parent them).
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string name)
		{
			foreach (Transform t in children) if (t.name == name) return t;
			return null;
		}
		public void Rotate(Vector3 axis, float angle) { localEulerAngles = mEuler + axis * angle; }
	}
}
