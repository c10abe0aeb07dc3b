// Part of the stand-in for the Unity engine: a particle effect (Unity's ParticleSystem); it keeps whether it plays, nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play(bool withChildren) { foreach (ParticleSystem p in Affected(withChildren)) p.isPlaying = true; }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Affected(withChildren)) p.isPlaying = false; }
		/// <summary>Removes the particles: none exist, since nothing is simulated.</summary>
		public void Clear(bool withChildren) { }

		ParticleSystem[] Affected(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
	}
}
