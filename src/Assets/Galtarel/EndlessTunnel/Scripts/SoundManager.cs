/*
 * Singleton that plays game sound effects, each gated by the "sound" PlayerPrefs flag (default on)
 * read at Start. Start also scales the coin, hit and death volumes once by volume. Death and hit
 * calls pick a random source.
 */
using UnityEngine;

public class SoundManager : SingletonBehaviour<SoundManager>
{
	public float volume = 1;
	public float musicVolume = 1;
	
	public AudioSource coin;
	public AudioSource[] deathSounds;
	public AudioSource[] hitSounds;
	public AudioSource turboSound;
	public bool sound;
	float lastCollectedCoin;

	float coinPitch=1;

	void Start()
	{
		sound = PlayerPrefs.GetInt("sound",1)==1;
		coin.volume *= volume;
		foreach(AudioSource a in hitSounds)
			a.volume*=volume;
		foreach(AudioSource d in deathSounds)
			d.volume*=volume;

	}

	public void CoinPickUp()
	{
		if(sound){
			// Pickups within 0.2 s raise pitch by 0.01, so three coins 0.1 s apart starting at
			// 0.97 play at 0.97, 0.98 and 0.99. A pause resets the pitch to a random value from
			// 0.95 to 0.99.
			if (lastCollectedCoin + 0.2f > Time.time) {
				coinPitch += 0.01f;
			}else
				coinPitch=Random.Range(.95f, .99f);

			lastCollectedCoin = Time.time;
			coin.pitch = coinPitch;
			coin.Play ();
		}
	}

	public void PlayDeathSound ()
	{
		if(sound)
		deathSounds [GnatMisc.random.Next (deathSounds.Length)].Play ();
	}

	public void TurboSound(float vol)
	{
		// With the 2.8 boost, 0.2 gives 0.56 and anything above about 0.36 gives full volume.
		vol = Mathf.Clamp01 (vol*2.8f);

		if (vol>0 && sound) {
			if (!turboSound.isPlaying) {
				turboSound.time=0;
				turboSound.Play ();
			}
			turboSound.volume = vol;
		} else if(turboSound.isPlaying)
			turboSound.Stop ();
	}
	
	public void PlayHitSound ()
	{
		if(sound)
		hitSounds [GnatMisc.random.Next (hitSounds.Length)].Play ();
	}
}
