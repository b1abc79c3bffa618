// Stand-in for Unity's Transform and RectTransform: a hierarchy with local position, rotation and
// scale, and the world values derived from it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> _children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

		/// <summary>
		/// With worldPositionStays the object keeps where it is in the world; otherwise it keeps its
		/// local values under the new parent.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays) {
			if (newParent == _parent)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null)
				_parent._children.Remove(this);
			_parent = newParent;
			if (_parent != null)
				_parent._children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			gameObject.RefreshActive();
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? inParent : _parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		internal virtual void CopyLocal(Transform source) {
			localPosition = source.localPosition;
			localRotation = source.localRotation;
			localScale = source.localScale;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }

		internal override void CopyLocal(Transform source) {
			base.CopyLocal(source);
			if (source is RectTransform rect)
				anchoredPosition = rect.anchoredPosition;
		}
	}
}
