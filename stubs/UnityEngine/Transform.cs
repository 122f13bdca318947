// Stand-in for the Unity engine (UnityEngine): Transform, the position, rotation and scale of an object
// in the scene tree, relative to its parent; world values are worked out through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform up_;
		internal readonly List<Transform> children = new List<Transform>();

		internal void CopyLocal(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }

		// ---- hierarchy ----
		public Transform parent
		{
			get { return up_; }
			set
			{
				if (value == this || value == up_) return;
				for (Transform p = value; p != null; p = p.up_) if (p == this) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				GameObject.ChangeActive(gameObject, delegate { SetParentRaw(value); });
				position = pos;
				rotation = rot;
				Vector3 ps = up_ == null ? Vector3.one : up_.lossyScale;
				ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		internal void SetParentRaw(Transform p)
		{
			if (up_ != null) up_.children.RemoveAll(t => (object)t == this);
			up_ = p;
			if (p != null) p.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (t.up_ != null) t = t.up_; return t; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		// ---- local values ----
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		// ---- world values ----
		public Vector3 position
		{
			get { return up_ == null ? lp : up_.TransformPoint(lp); }
			set { lp = up_ == null ? value : up_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return up_ == null ? lr : up_.rotation * lr; }
			set { lr = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Parent and local scales multiply axis by axis with rotations ignored, so under a rotated
		/// parent with uneven scale this can differ from Unity's lossyScale, which takes the
		/// rotations into account.
		/// </summary>
		public Vector3 lossyScale { get { return up_ == null ? ls : Vector3.Scale(up_.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls);
				return up_ == null ? m : up_.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		// ---- conversions ----
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return up_ == null ? v : up_.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = up_ == null ? p : up_.InverseTransformPoint(p);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// ---- turning ----
		public void Rotate(Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }
		public void Rotate(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }
	}
}
