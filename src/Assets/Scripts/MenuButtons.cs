/*
 * Handles clicks on menu and shop buttons, each instance acting according to its buttonType. Car
 * and power-up state lives in the ShopPanel singleton; the selectedCar and selectedPowerup
 * properties read and write it there, and SelectCar also refreshes the panel's car models and buy
 * button. Car buttons preview a car on the first click and confirm it on a second click of the
 * same car, while the buy button records ownership flags in PlayerPrefs.
 */
using UnityEngine;

public class MenuButtons : MonoBehaviour {

    public enum ButtonType
    {
        play,
        shop,
        doublescore,
        shield,
        boost,
        buy,
        car0,
        car1,
        car2,
        car3
    };

    /// <summary>
    /// Chosen per button instance and read by OnClick to pick its action.
    /// </summary>
    public ButtonType buttonType;

    ShopPanel shopPanel
    {
        get
        {
            return ShopPanel.instance;
        }
    }

    public GameObject shop;
    public GameObject main;

    public GameObject[] carSelection;

    int selectedPowerup
    {
        get
        {
            return ShopPanel.instance.selectedPowerup;
        }
        set
        {
            ShopPanel.instance.selectedPowerup = value;
        }
    }

    int selectedCar
    {
        get
        {
            return ShopPanel.instance.selectedCar;
        }
        set
        {
            ShopPanel.instance.selectedCar = value;
        }
    }

    void OnEnable()
    {
    }

    void GotoMainMenu()
    {
        shop.gameObject.SetActive(false);
        main.gameObject.SetActive(true);
    }

    void GotoShop()
    {
        shop.gameObject.SetActive(true);
        main.gameObject.SetActive(false);
    }

    void SelectCar(int n)
    {
        shopPanel.SelectCar(n);
    }

    void OnClick()
    {
        switch (buttonType)
        {
            case ButtonType.play:
                Application.LoadLevel(1);

                break;

            case ButtonType.shop:

                GotoShop();

                break;

            case ButtonType.shield:

                shopPanel.SelectPowerup(1);

                break;

            case ButtonType.boost:

                shopPanel.SelectPowerup(2);

                break;

            case ButtonType.doublescore:

                shopPanel.SelectPowerup(0);

                break;

            case ButtonType.car0:

                // A first click on a different car only previews it; clicking the car already
                // selected tries to confirm it through AcceptCarSelection. The car1 to car3 cases
                // follow the same pattern.
                if (selectedCar != 0)
                {
                    SelectCar(0);
                    selectedCar = 0;
                }
                else
                {
                    AcceptCarSelection();
                }

                break;

            case ButtonType.car1:

                if (selectedCar != 1)
                {
                    SelectCar(1);
                    selectedCar = 1;
                }
                else
                {
                    AcceptCarSelection();
                }

                break;

            case ButtonType.car2:

                if (selectedCar != 2)
                {
                    SelectCar(2);
                    selectedCar = 2;
                }
                else
                {
                    AcceptCarSelection();
                }

                break;

            case ButtonType.car3:

                if (selectedCar != 3)
                {
                    SelectCar(3);
                    selectedCar = 3;
                }
                else
                {
                    AcceptCarSelection();
                }

                break;

            case ButtonType.buy:

                // If the shown car is not the saved one, it is marked owned under "c_u" plus its
                // index, and SelectCar then hides the buy button and price tag because the flag is
                // now 1. Otherwise the purchase applies to the selected power-up; with
                // selectedPowerup at -1 no key is written, but the buy controls are still hidden.
                if (selectedCar != PlayerPrefs.GetInt("car", 0))
                {
                    PlayerPrefs.SetInt("c_u" + selectedCar.ToString(), 1);

                    SelectCar(selectedCar);
                }
                else
                {
                    switch (selectedPowerup)
                    {
                        case 0:

                            PlayerPrefs.SetInt("d_u", 1);

                            break;

                        case 1:

                            PlayerPrefs.SetInt("s_u", 1);

                            break;

                        case 2:

                            PlayerPrefs.SetInt("b_u", 1);

                            break;
                    }

                    shopPanel.buyButton.SetActive(false);
                    shopPanel.priceTag.gameObject.SetActive(false);
                }

                break;
        }
    }

    void AcceptCarSelection()
    {
        // Confirms only cars whose "c_u" flag is 1, saving the index as "car" and returning to the
        // main menu; an unowned car leaves the shop open.
        if (PlayerPrefs.GetInt("c_u" + selectedCar.ToString(), 0) == 1)
        {
            PlayerPrefs.SetInt("car", selectedCar);
            GotoMainMenu();
        }
    }

    void Update()
    {
        // Pressing P deletes every PlayerPrefs key, including owned cars, saved counts and the
        // selected car.
        if (Input.GetKeyDown("p"))
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
