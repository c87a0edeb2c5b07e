/*
 * Shows the car and power-up choices in the shop and holds which car and power-up are chosen, as
 * read and written by MenuButtons. Start marks car 0 and power-ups 0 to 2 as owned in PlayerPrefs
 * and then hides the panel; each time the panel is enabled it shows the saved car again.
 */
using UnityEngine;

public class ShopPanel : SingletonBehaviour<ShopPanel> {

    public GameObject[] carSelection;
    public GameObject   buyButton;
    public UILabel      priceTag;
    public GameObject[] powerups;

    public int selectedCar = 0;
    /// <summary>
    /// -1 means no power-up is chosen.
    /// </summary>
    public int selectedPowerup = -1;

	// Use this for initialization
	void Start () {

        PlayerPrefs.SetInt("c_u0", 1);
        PlayerPrefs.SetInt("p_u0", 1);
        PlayerPrefs.SetInt("p_u1", 1);
        PlayerPrefs.SetInt("p_u2", 1);

        gameObject.SetActive(false);
	}

    void OnEnable()
    {
        // GetInt returns 0 when "car" was never saved, so car 0 is shown by default.
        SelectCar(PlayerPrefs.GetInt("car"));
    }

	public void SelectCar(int n)
    {

        selectedCar = n;

        // Expects carSelection to have at least four entries; only the one at index n stays
        // active.
        for (int i = 0; i < 4; i++)
        {
            if (i == n)
            {
                carSelection[i].SetActive(true);
            }
            else
            {
                carSelection[i].SetActive(false);
            }
        }

        // The buy button and price tag appear only for a car whose "c_u" flag is not yet 1.
        if (PlayerPrefs.GetInt("c_u" + n.ToString(), 0) == 0)
        {
            buyButton.SetActive(true);
            priceTag.gameObject.SetActive(true);
        }
        else
        {
            buyButton.SetActive(false);
            priceTag.gameObject.SetActive(false);
        }
    }


    public void SelectPowerup(int n)
    {
        
        // Clicking the chosen power-up again clears it: for example, with 1 selected,
        // SelectPowerup(1) turns every ON child off and every OFF child on, then sets -1. Each
        // powerups entry needs children named ON and OFF.
        if (selectedPowerup != n)
        {
            for (int i = 0; i < 3; i++)
            {
                powerups[i].transform.FindChild("ON").gameObject.SetActive(n == i);
                powerups[i].transform.FindChild("OFF").gameObject.SetActive(n != i);
            }

            selectedPowerup = n;
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                powerups[i].transform.FindChild("ON").gameObject.SetActive(false);
                powerups[i].transform.FindChild("OFF").gameObject.SetActive(true);
            }

            selectedPowerup = -1;
        }
    }

    public void UpdatePowerupSelection()
    {
        // With nothing chosen the key read is "p_u-1", which defaults to 0, so the else branch
        // resets the display.
        if (PlayerPrefs.GetInt("p_u" + selectedPowerup.ToString(), 0) == 1)
        {
            PlayerPrefs.SetInt("p", selectedPowerup);
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                powerups[i].transform.FindChild("ON").gameObject.SetActive(false);
                powerups[i].transform.FindChild("OFF").gameObject.SetActive(true);
            }

            selectedPowerup = -1;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
