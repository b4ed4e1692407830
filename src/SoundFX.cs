/*
 * Plays one-shot sound clips through a single AudioSource that the component adds to itself in
 * Awake. The clips are set in the inspector. Callers reach the component through the static Ins
 * and pass one of its clip fields to Play. While blockSounds is true, both Play and PlayGuiSnd
 * return without playing anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundFX : MonoBehaviour 
{
	public static SoundFX Ins;
	public bool blockSounds = false;

	AudioSource audioSrc;

	[Header ("GUI")]
	public AudioClip guiSnd;
	public AudioClip chestOpenSnd;
	public AudioClip giveCoinsAfterAd;
	public AudioClip unlockSnd;
	public AudioClip logoSound;

	[Header ("Spells")]
	public AudioClip spellSuccess;
	public AudioClip spellError;
	public AudioClip newSpell;
	public AudioClip defenceSpell;

	[Header("Hero Sounds")]
	public AudioClip witchAttk;
	public AudioClip witchDamage;
	public AudioClip graveSnd;
	public AudioClip backSlashSnd;
	public AudioClip heartDropSnd;
	public AudioClip gameCompleteFanfare;

	[Header ("Enemy")]
	public AudioClip orcAttk;
	public AudioClip orcDamage;
	public AudioClip enemyDeath;

	[Header ("FX")]
	public AudioClip flame;
	public AudioClip goldCoin;

	[Header ("UX")]
	public AudioClip ssSnd;
	public AudioClip bestScoreSnd;
	public AudioClip newBaseSnd;
	public AudioClip dangerSnd;
	public AudioClip defenseAnnounce;

	List<AudioClip> sfxList;

	void Awake()
	{
		Ins = this;
		// The source is added at runtime, and spatialBlend 0 makes it fully 2D, so loudness does
		// not depend on distance from the listener.
		audioSrc = gameObject.AddComponent<AudioSource>();
		audioSrc.spatialBlend = 0;
	}

	void OnDestroy()
	{
		// Clears the static reference when the component is destroyed, so Ins no longer points at
		// it.
		Ins = null;
	}

	public void Play(AudioClip _clip)
	{
		if(blockSounds)
		{
			return;
		}

		// PlayOneShot lets several clips overlap on the one source without cutting each other off.
		audioSrc.PlayOneShot(_clip);
	}

	/// <summary>
	/// Has the same effect as Play(guiSnd), including the blockSounds check.
	/// </summary>
	public void PlayGuiSnd()
	{
		if(blockSounds)
		{
			return;
		}
		audioSrc.PlayOneShot(guiSnd);
	}
}
