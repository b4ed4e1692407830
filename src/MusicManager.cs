/*
 * Wraps the in-game AudioSource as a singleton: play, stop, mute, a volume setter gated by the
 * stored music setting, and DOTween fades. Update checks the playback time on every frame and
 * calls switchtracks once it reaches loopTime, 13.7 s. resetTracks fades out each track in
 * trackList that is still audible.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MusicManager : MonoBehaviour 
{
	public static MusicManager Ins;
	public AudioSource ingameAS;

	[Header ("Tracks List A")]
	public List<AudioSource> trackListA;

	[Header ("Tracks List B")]
	public List<AudioSource> trackListB;

	List<AudioSource> trackList = new List<AudioSource>();
	float fadeTime = 0.6f;
	float loopTime = 13.7f;

	void Update()
	{
		if(ingameAS.time >= loopTime)
		{
			switchtracks();
		}
	}

	void Awake()
	{
		Ins = this;
	}

	public void playIngameMusic()
	{
		ingameAS.Play();
	}

	public void switchtracks()
	{
	}

	public void stopIngameMusic()
	{
		ingameAS.Stop();
	}

	public void setMute(bool _mute)
	{
		ingameAS.mute = _mute;
	}

	public void setVolume(float _vol)
	{
		// The volume is applied only when the stored KEY_MUSIC value is 0, while resetTracks below
		// acts only when that value is non-zero.
		if(DataManager.Ins.getIntValue(DataManager.KEY_MUSIC) == 0)
		{
			ingameAS.volume = _vol;
		}
	}

	public void fadeVolumeOff()
	{
		// Fades out over 0.6 s; fadeVolumeOn fades back to full volume faster, over 0.3 s.
		ingameAS.DOFade(0, fadeTime);
	}

	public void fadeVolumeOn()
	{
		ingameAS.DOFade(1, 0.3f);
	}

	public void addTrack(int _base)
	{
	}

	public void resetTracks()
	{
		if(DataManager.Ins.getIntValue(DataManager.KEY_MUSIC) == 0)
		{
			return;
		}

		for (int i = 0; i < trackList.Count; i++) 
		{
			// Silent tracks are skipped, so no fade tween is started for them.
			if (trackList[i].volume > 0) 
			{
				trackFadeOut (trackList [i]);
			}
		}
	}

	public void trackFadeOut(AudioSource _as)
	{
		_as.DOFade(0, fadeTime);
	}

	public void trackFadeIn(AudioSource _as)
	{
		_as.DOFade(1, fadeTime);
	}
}
