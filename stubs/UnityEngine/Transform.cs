// Stand-in for the Unity engine's Transform: parent/child hierarchy with local and world
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[System.NonSerialized] Transform mParent;
		[System.NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return mParent; }
			set {
				// Unity keeps the world position, rotation and scale.
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentLocal(value);
				position = pos;
				rotation = rot;
				Vector3 ps = mParent != null ? mParent.lossyScale : Vector3.one;
				localScale = new Vector3(Divide(scale.x, ps.x, localScale.x), Divide(scale.y, ps.y, localScale.y), Divide(scale.z, ps.z, localScale.z));
				Engine.AwakePending();
			}
		}

		static float Divide(float a, float b, float keep) { return b == 0 ? keep : a / b; }

		internal void SetParentLocal(Transform value)
		{
			if (mParent != null) mParent.children.Remove(this);
			mParent = value;
			if (value != null) value.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return mParent != null ? mParent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return mParent != null ? mParent.rotation * localRotation : localRotation; }
			set { localRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
		}

		/// <summary>
		/// The stub multiplies each parent's scale axis by axis and ignores rotation, unlike Unity,
		/// whose lossyScale takes the parents' rotations into account. So under a rotated parent
		/// with uneven scale, the two give different values.
		/// </summary>
		public Vector3 lossyScale { get { return mParent != null ? Vector3.Scale(mParent.lossyScale, localScale) : localScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return mParent != null ? mParent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotation) * ((mParent != null ? mParent.InverseTransformPoint(p) : p) - localPosition);
			return new Vector3(Divide(v.x, localScale.x, 0), Divide(v.y, localScale.y, 0), Divide(v.z, localScale.z, 0));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }

		// In the object's own space.
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		// Finds a child by name, or a path of names; inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.name == part) { next = c; break; }
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}
}
