// Part of the stand-in for the Unity engine: a ray with a normalized direction (Unity's Ray).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;
		/// <summary>For a ray through the mouse (Camera.ScreenPointToRay): the Physics.hitName when it was made.</summary>
		internal string pointedAt;
		internal bool throughScreen;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; pointedAt = null; throughScreen = false; }

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}
}
