/*
 * Keeps counts of lives, nukes and nitros, loading them from PlayerPrefs in Start and saving each
 * change back under the same key. Each Use method spends one item only when its count is positive
 * and its game condition holds, then calls into GameManager or MobBehaviour. Update turns a full
 * bonusPowerCharge into one item of the currently offered kind and then rolls the next kind to
 * offer.
 */
using UnityEngine;

public class BonusManager : SingletonBehaviour<BonusManager> {

    public int nukesNumber = 0;
    public int livesNumber = 0;
    public int nitrosNumber = 0;

    /// <summary>
    /// Update awards one item and resets this to 0 once it reaches 1 or more.
    /// </summary>
    public float bonusPowerCharge;

    /// <summary>
    /// Kind of item awarded next: 0 is a life, 1 a nuke, and any other value a nitro, matching the
    /// branches in Update.
    /// </summary>
    public int currentBonus = 0;

    public void UseNuke()
    {
        if (nukesNumber > 0)
        {
            nukesNumber -= 1;
            MobBehaviour.NukeMobs();
            PlayerPrefs.SetInt("nu", nukesNumber);
        }
    }

    public void UseLife()
    {
        // A life is spent only while GameManager reports respawnReady, so pressing this at other
        // times costs nothing.
        if (livesNumber > 0 && GameManager.instance.respawnReady == true)
        {
            livesNumber -= 1;
            GameManager.instance.Respawn();

            PlayerPrefs.SetInt("li", livesNumber);
        }
    }

    public void UseNitro()
    {
        // A nitro is spent only while the car's speedMultipler is at most 1.
        if (nitrosNumber > 0 && GameManager.instance.playerCarBehaviour.speedMultipler <= 1)
        {
            nitrosNumber -= 1;
            GameManager.instance.playerCarBehaviour.StartTurbo();

            PlayerPrefs.SetInt("ni", nitrosNumber);
        }

    }

    void Update()
    {
        if (bonusPowerCharge >= 1)
        {
            bonusPowerCharge = 0;

            if (currentBonus == 0)
            {
                livesNumber += 1;
                PlayerPrefs.SetInt("li", livesNumber);
            }
            else if (currentBonus == 1)
            {
                nukesNumber += 1;
                PlayerPrefs.SetInt("nu", nukesNumber);
            }
            else
            {
                nitrosNumber += 1;
                PlayerPrefs.SetInt("ni", nitrosNumber);
            }

            // Next(6) weights the roll: 0 gives a life (1 in 6), 1 or 2 a nuke (2 in 6), and 3 to
            // 5 a nitro (3 in 6).
            int random = GnatMisc.random.Next(6);

            if (random == 0)
            {
                currentBonus = 0;
            }
            else
            {
                if (random < 3)
                {
                    currentBonus = 1;
                }
                else
                {
                    currentBonus = 2;
                }
            }

            SingletonBehaviour<HUD>.instance.UpdatePowerupIcon();
        }
    }

    void Start()
    {
        // The first offer is drawn evenly from the three kinds, unlike the weighted roll in
        // Update.
        currentBonus = GnatMisc.random.Next(3);

        livesNumber = PlayerPrefs.GetInt("li", 0);
        nitrosNumber = PlayerPrefs.GetInt("ni", 0);
        nukesNumber = PlayerPrefs.GetInt("nu", 0);
    }
}
