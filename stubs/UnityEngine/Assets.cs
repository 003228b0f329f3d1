// Stand-in for Unity's asset and device classes (Camera, ParticleEmitter, AudioSource, AudioClip,
// Texture, Material, Shader). There is no renderer and no sound device here: art is blank and a
// sound is only remembered.
namespace UnityEngine
{
	public class Camera : Behaviour { }

	public class ParticleEmitter : Component { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip lastPlayed;
		public float lastVolume;

		public void PlayOneShot(AudioClip clip, float volume)
		{
			lastPlayed = clip;
			lastVolume = volume;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture;

		public Material(Shader shader) { }
	}
}
