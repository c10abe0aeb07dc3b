// Part of the stand-in for the Unity engine: the base of renderers (Unity's Renderer); it keeps its materials, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		bool instanced;

		/// <summary>The shared materials (assets), as assigned.</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; instanced = false; }
		}
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; instanced = false; }
		}

		/// <summary>This renderer's own copies of its materials (made on first use, as Unity does).</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < m_Materials.Length; i++)
						if (m_Materials[i] != null) { m_Materials[i] = new Material(m_Materials[i]); m_Materials[i].name += " (Instance)"; }
					instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; instanced = true; }
		}
		/// <summary>The world box around the mesh of the object's MeshFilter; an empty box at the object's position without one.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
				if (filter == null || filter.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = filter.sharedMesh.bounds;
				Vector3 lo = local.min, hi = local.max;
				Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
				return world;
			}
		}
	}
}
