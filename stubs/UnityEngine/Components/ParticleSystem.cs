// Stand-in for UnityEngine.ParticleSystem: keeps its settings and play state (playing, paused, stopped); no particles
// are simulated. As in Unity, Play/Stop/Pause/Clear reach child systems unless withChildren is false.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float time;
		public float playbackSpeed = 1f;
		public float startSize = 1f;
		public float startSpeed = 5f;

		enum State { Stopped, Playing, Paused }
		State state = State.Playing;

		public bool isPlaying { get { return state == State.Playing; } }
		public bool isPaused { get { return state == State.Paused; } }
		public bool isStopped { get { return state == State.Stopped; } }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.state = State.Playing; }
		public void Pause(bool withChildren = true) { foreach (var p in Systems(withChildren)) if (p.state == State.Playing) p.state = State.Paused; }
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) { p.state = State.Stopped; p.time = 0f; } }
		public void Clear(bool withChildren = true) { }
	}
}
