/*
 * Runs a race. Each physics step turns the car's forward travel into score, counted double while
 * the car is at negative x. When HP reaches exactly 0, the car dies once: the game pauses and a
 * revive offer shows with a countdown. Respawn cancels that countdown and restores full HP; if the
 * countdown runs out, EndRun saves the run to PlayerPrefs and loads the main menu. gameEnded is
 * static, so it stays set across that load.
 */
using UnityEngine;
using System.Collections;

public class GameManager : SingletonBehaviour<GameManager>
{
	public static bool gameEnded;

	public CarBehaviour playerCarBehaviour;
	public float speed = 20f;
	public float speedMultiplier = 1f;
	public int reviveSeconds = 5;

	public int carIndex;
	public float playerHP;
	public int score;
	public int coins;
	public bool oppositeLane;
	public bool pause;
	public bool respawnReady;

	float distance;
	float lastZ;

	public int livesCount {
		get { return BonusManager.instance.livesNumber; }
	}

	void Awake ()
	{
		gameEnded = false;
		carIndex = PlayerPrefs.GetInt ("car", 0);
		playerHP = FullHP ();
	}

	void Start ()
	{
		lastZ = playerCarBehaviour.transform.position.z;
	}

	float FullHP ()
	{
		// Full HP depends on the car: car 0 gets 0.4 and car 3 gets 1.0.
		return (carIndex + 2) / 5f;
	}

	void FixedUpdate ()
	{
		// Only exactly 0 leads to Die. respawnReady blocks a second Die during the countdown, and
		// EndRun's -1 keeps the check from matching again.
		if (playerHP == 0 && !respawnReady)
			Die ();

		float z = playerCarBehaviour.transform.position.z;
		if (!pause) {
			oppositeLane = playerCarBehaviour.transform.position.x < 0;
			// lastZ is updated even while paused, so travel during a pause is never counted later;
			// for example, 3 m forward at x < 0 adds 6.
			distance += (z - lastZ) * (oppositeLane ? 2 : 1);
			score = Mathf.FloorToInt (distance);
		}
		lastZ = z;
	}

	public void DamagePlayer (float amount, bool includeResistance)
	{
		if (playerHP <= 0)
			return;

		playerCarBehaviour.Damage (amount, includeResistance);
		SingletonBehaviour<SoundManager>.instance.PlayHitSound ();
		SingletonBehaviour<StraightEndlessCamera>.instance.Shake ();
	}

	void Die ()
	{
		SingletonBehaviour<SoundManager>.instance.PlayDeathSound ();
		pause = true;
		respawnReady = true;
		HUD.instance.reviveButton.SetActive (true);
		// Started by name so that Respawn can stop it by the same name.
		StartCoroutine ("ReviveCountdown");
	}

	IEnumerator ReviveCountdown ()
	{
		for (int i = reviveSeconds; i > 0; i--) {
			HUD.instance.reviveText.text = i.ToString ();
			yield return new WaitForSeconds (1);
		}
		EndRun ();
	}

	public void Respawn ()
	{
		StopCoroutine ("ReviveCountdown");
		respawnReady = false;
		playerHP = FullHP ();
		HUD.instance.reviveButton.SetActive (false);
		MobBehaviour.NukeMobs ();
		// Along with all mobs, pillars within 2 m of the car are destroyed before play resumes.
		foreach (Collider pillar in FindObjectsOfType (typeof(Collider)))
			if (pillar.tag == "Pillar" && (pillar.transform.position - playerCarBehaviour.transform.position).magnitude < 2f)
				Destroy (pillar.gameObject);
		pause = false;
	}

	void EndRun ()
	{
		respawnReady = false;
		playerHP = -1;
		// Stores the last score and coins, raises the high score only when it is beaten, and adds
		// this run's coins to the stored total.
		PlayerPrefs.SetInt ("lsc", score);
		PlayerPrefs.SetInt ("hsc", Mathf.Max (score, PlayerPrefs.GetInt ("hsc", 0)));
		PlayerPrefs.SetInt ("lg", coins);
		PlayerPrefs.SetInt ("tg", PlayerPrefs.GetInt ("tg", 0) + coins);
		gameEnded = true;
		Application.LoadLevel ("main menu");
	}
}
