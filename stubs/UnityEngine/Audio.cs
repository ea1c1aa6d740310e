// Engine stand-in: audio state. Nothing is heard; what plays is listed by the screen print. A
// placeholder clip lasts one second.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length
		{
			// Always one second in this stub; Unity gives the clip's real length.
			get { return 1f; }
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
		public static bool pause { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		static readonly List<AudioSource> sources = new List<AudioSource>();

		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		public bool ignoreListenerPause;
		public float spatialBlend;
		public float dopplerLevel = 1;
		public float minDistance = 1;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] float position;
		[System.NonSerialized] internal readonly List<(AudioClip clip, float scale, float left)> oneShots = new List<(AudioClip, float, float)>();

		public bool isPlaying
		{
			get { return (playing && clip != null) || oneShots.Count > 0; }
		}

		public float time
		{
			get { return position; }
			set { position = value; }
		}

		public void Play()
		{
			playing = true;
			position = 0;
			Track();
		}

		public void Stop()
		{
			playing = false;
			oneShots.Clear();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip == null)
				return;
			oneShots.Add((clip, volumeScale, clip.length));
			Track();
		}

		void Track()
		{
			if (!sources.Contains(this))
				sources.Add(this);
		}

		internal IEnumerable<string> Describe()
		{
			if (playing && clip != null)
				yield return string.Format("{0}{1} volume {2:0.00}", clip.resourcePath ?? clip.name, loop ? " (loop)" : string.Empty, volume);
			foreach (var shot in oneShots)
				yield return string.Format("{0} (one-shot) volume {1:0.00}", shot.clip.resourcePath ?? shot.clip.name, volume * shot.scale);
		}

		internal static IEnumerable<AudioSource> Playing()
		{
			return sources.Where(s => !s.destroyed && s.isActiveAndEnabled && s.isPlaying);
		}

		internal static void TickAll()
		{
			sources.RemoveAll(s => s.destroyed);
			foreach (AudioSource s in sources.ToArray())
			{
				if (!s.isActiveAndEnabled || (AudioListener.pause && !s.ignoreListenerPause))
					continue;
				float step = Time.unscaledDeltaTime * s.pitch;
				if (s.playing && s.clip != null)
				{
					s.position += step;
					if (s.position >= s.clip.length)
					{
						if (s.loop)
							s.position %= s.clip.length;
						else
							s.playing = false;
					}
				}
				for (int i = s.oneShots.Count - 1; i >= 0; i--)
				{
					var shot = s.oneShots[i];
					shot.left -= step;
					if (shot.left <= 0)
						s.oneShots.RemoveAt(i);
					else
						s.oneShots[i] = shot;
				}
			}
		}
	}
}
