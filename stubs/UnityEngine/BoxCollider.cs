// Part of the stand-in for the Unity engine: a box collider (Unity's BoxCollider); center and size are local.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The axis-aligned world box around the (possibly rotated and scaled) local box.</summary>
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 half = size * 0.5f;
				Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					b.Encapsulate(t.TransformPoint(corner));
				}
				return b;
			}
		}
	}
}
