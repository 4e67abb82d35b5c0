/*
 * Runs the main menu. Start loads the star total, the best score, the equipped ship and the owned
 * ships from PlayerPrefs. The garage browses ship models with arrow buttons and buys or equips
 * them, the shop sells consumables for stars, and BotonAtras unwinds whichever panel is open.
 * naveActual is the ship on display and can drift from the equipped index saved under "naveActual"
 * while browsing, until leaving the garage resets it. BotonGarage must run before the arrow
 * handlers, because it sets which arrows show.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Animator camara;
    public GameObject panelNormal;
    public GameObject panelGarage;
    public GameObject panelTienda;
    public GameObject flechaIzquierda;
    public GameObject flechaDerecha;
    public Text textoComprar;
    public Button botonPick;

    public Text iman;
    public Text dosx;
    public Text shield;
    public Text revive;
    public Button botonIman;
    public Button botonDosx;
    public Button botonShield;
    public Button botonRevive;
    public int precioIman;
    public int precioDosx;
    public int precioShield;
    public int precioRevive;

    public GameObject panelOpciones;

    public Text estrellas;
    public Text best;
    public List<GameObject> modelosNaves;
    public List<int> preciosNaves;
    /// <summary>
    /// Indices of owned ships, parsed from the "naves" string. The default string "0" makes ship 0
    /// owned from the start.
    /// </summary>
    private List<int> navesCompradas;
    /// <summary>
    /// Index into modelosNaves of the model being shown, which is not always the equipped one.
    /// </summary>
    private int naveActual;

    public AudioSource audio;
    public AudioClip sonidoGarage;
    public AudioClip sonidoEquipar;
    public AudioClip sonidoCompra;

    // Start is called before the first frame update
    private void Start()
    {
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;

		PlayerPrefs.SetInt("segunda", 0);

        // Star total and best score come from PlayerPrefs, defaulting to 0 when no key is saved.
        estrellas.text = "" + PlayerPrefs.GetInt("estrellas", 0);
        best.text = "" + PlayerPrefs.GetInt("best", 0);

        navesCompradas = new List<int>();

        //Nave actual

        modelosNaves[PlayerPrefs.GetInt("naveActual", 0)].SetActive(true);
        // Starts equal to the equipped ship, and the model at that index is the only one activated
        // here.
        naveActual = PlayerPrefs.GetInt("naveActual", 0);

        //Naves ya compradas

        string[] aux = Regex.Split(PlayerPrefs.GetString("naves", "0"), @"\D+");
        // Regex.Split on \D+ cuts at every run of non-digits, so "0,2,5" gives "0", "2", "5". A
        // leading or trailing separator yields empty pieces, which the check below skips.
        foreach (string value in aux)
        {
            if (!string.IsNullOrEmpty(value))
            {
                navesCompradas.Add(int.Parse(value));
            }
        }
    }

    //Boton escape

    private void Update()
    {
        // Escape is what Unity reports for the Android back button, so back presses go through the
        // same panel logic as the on-screen back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BotonAtras();
        }
    }

    //Panel garage

    public void BotonGarage()
    {
        camara.Play("IdaCamara");
        panelNormal.SetActive(false);

        audio.PlayOneShot(sonidoGarage);

        // Picks the arrows from the equipped index: index 0 shows only the right arrow, the last
        // index shows only the left one, and any other index shows both. naveActual equals that
        // index here because leaving the garage resets it.
        if (PlayerPrefs.GetInt("naveActual", 0) == 0)
        {
            flechaIzquierda.SetActive(false);
            flechaDerecha.SetActive(true);
            if (navesCompradas.Contains(naveActual))
            {
                botonPick.interactable = true;
                textoComprar.text = "PICK";
            }
            else
            {
                textoComprar.text = "" + preciosNaves[naveActual];
            }
        }
        else if (PlayerPrefs.GetInt("naveActual", 0) == modelosNaves.Count - 1)
        {
            flechaDerecha.SetActive(false);
            flechaIzquierda.SetActive(true);
            if (navesCompradas.Contains(naveActual))
            {
                botonPick.interactable = true;
                textoComprar.text = "PICK";
            }
            else
            {
                textoComprar.text = "" + preciosNaves[naveActual];
            }
        }
        else
        {
            flechaDerecha.SetActive(true);
            flechaIzquierda.SetActive(true);

            if (navesCompradas.Contains(naveActual))
            {
                botonPick.interactable = true;
                textoComprar.text = "PICK";
            }
            else
            {
                textoComprar.text = "" + preciosNaves[naveActual];
            }
        }

        // Rotates the displayed ship while in the garage. BotonAtras switches it back to
        // "MenuIdle".
        modelosNaves[naveActual].GetComponent<Animator>().Play("MenuRotando");
        panelGarage.SetActive(true);
    }

    //Boton jugar

    public void BotonJugar()
    {
        SceneManager.LoadScene("Game");
    }

    public void BotonOpciones()
    {
        panelOpciones.SetActive(true);
    }

    public void BotonTienda()
    {
        panelGarage.SetActive(false);

        //iman

        iman.text = "x" + PlayerPrefs.GetInt("imanes", 0);

        // Each shop button is enabled only if its price fits the star total. With 300 stars and
        // precioIman at 500, the magnet button is disabled.
        if (precioIman <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonIman.interactable = true;
        }
        else
        {
            botonIman.interactable = false;
        }

        //dosx

        dosx.text = "x" + PlayerPrefs.GetInt("dosx", 0);

        if (precioDosx <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonDosx.interactable = true;
        }
        else
        {
            botonDosx.interactable = false;
        }

        //shield

        shield.text = "x" + PlayerPrefs.GetInt("shields", 0);

        if (precioShield <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonShield.interactable = true;
        }
        else
        {
            botonShield.interactable = false;
        }

        //revive

        revive.text = "x" + PlayerPrefs.GetInt("revives", 0);

        if (precioRevive <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonRevive.interactable = true;
        }
        else
        {
            botonRevive.interactable = false;
        }

        panelTienda.SetActive(true);
    }

    /// <summary>
    /// Closes one layer per call, in priority order: options, then garage, then shop. With nothing
    /// open, the app is sent to the background.
    /// </summary>
    public void BotonAtras()
    {
        if (panelOpciones.activeSelf)
        {
            panelOpciones.SetActive(false);
        }
        else if (panelGarage.activeSelf)
        {
            camara.Play("VueltaCamara");
            // The garage panel must be turned off here so that the next back press reaches the
            // main-menu branch.
            panelGarage.SetActive(false);
            panelNormal.SetActive(true);

            //Asignamos modelo a la nave que haya seleccionado

            modelosNaves[naveActual].SetActive(false);

            // Discards any browsed but unpicked ship by swapping the displayed model back to the
            // equipped one.
            naveActual = PlayerPrefs.GetInt("naveActual", 0);
            modelosNaves[naveActual].SetActive(true);
            modelosNaves[naveActual].GetComponent<Animator>().Play("MenuIdle");
        }
        else if (panelTienda.activeSelf)
        {
            panelTienda.SetActive(false);
            // Returning from the shop reopens the garage without rerunning BotonGarage, so the
            // arrows and pick button keep their last state.
            panelGarage.SetActive(true);
        }
        else
        {
            // Calls Android's moveTaskToBack on the current activity through the UnityPlayer
            // class, backgrounding the app instead of quitting it.
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                    .GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        }
    }

    public void BotonPick()
    {
        // An owned ship is equipped by saving its index. An unowned ship is bought instead and
        // needs a second press to equip.
        if (navesCompradas.Contains(naveActual))
        {
            PlayerPrefs.SetInt("naveActual", naveActual);

            audio.PlayOneShot(sonidoEquipar);
        }
        else
        {
            // The stars spent here are not checked against the price in this method. It depends on
            // the arrow handlers having disabled the button when the ship cannot be afforded.
            PlayerPrefs.SetInt("estrellas", PlayerPrefs.GetInt("estrellas", 0) - preciosNaves[naveActual]);
            // Appends ",index" to the stored list, so "0" becomes "0,3" after buying ship 3. Start
            // splits that string back into indices.
            PlayerPrefs.SetString("naves", PlayerPrefs.GetString("naves", "0") + "," + naveActual);
            navesCompradas.Add(naveActual);

            textoComprar.text = "PICK";

            estrellas.text = "" + PlayerPrefs.GetInt("estrellas", 0);

            audio.PlayOneShot(sonidoCompra);
        }
    }

    public void BotonDerecha()
    {
        // The arrows are updated before the index moves. Leaving 0 reveals the left arrow, and
        // moving from Count-2 onto the last ship hides the right arrow, so the index never passes
        // the end.
        if (naveActual == 0)
        {
            flechaIzquierda.SetActive(true);
        }
        if (naveActual == modelosNaves.Count - 2)
        {
            flechaDerecha.SetActive(false);
        }

        modelosNaves[naveActual].SetActive(false);
        naveActual++;
        modelosNaves[naveActual].SetActive(true);
        modelosNaves[naveActual].GetComponent<Animator>().Play("MenuRotando");

        if (navesCompradas.Contains(naveActual))
        {
            botonPick.interactable = true;
            textoComprar.text = "PICK";
        }
        else
        {
            textoComprar.text = "" + preciosNaves[naveActual];
            // GetInt with no default returns 0 for a missing key. With a price of 1000 and 800
            // stars, the pick button is disabled.
            if (preciosNaves[naveActual] > PlayerPrefs.GetInt("estrellas"))
            {
                botonPick.interactable = false;
            }
            else
            {
                botonPick.interactable = true;
            }
        }

    }

    public void BotonIzquierda()
    {
        // Mirrors BotonDerecha: leaving the last ship restores the right arrow, and stepping from
        // 1 to 0 hides the left arrow.
        if (naveActual == modelosNaves.Count - 1)
        {
            flechaDerecha.SetActive(true);
        }
        if (naveActual == 1)
        {
            flechaIzquierda.SetActive(false);
        }

        modelosNaves[naveActual].SetActive(false);
        naveActual--;
        modelosNaves[naveActual].SetActive(true);
        modelosNaves[naveActual].GetComponent<Animator>().Play("MenuRotando");

        if (navesCompradas.Contains(naveActual))
        {
            botonPick.interactable = true;
            textoComprar.text = "PICK";
        }
        else
        {
            textoComprar.text = "" + preciosNaves[naveActual];
            if (preciosNaves[naveActual] > PlayerPrefs.GetInt("estrellas"))
            {
                botonPick.interactable = false;
            }
            else
            {
                botonPick.interactable = true;
            }
        }

    }

    /// <summary>
    /// Deducts the price, adds one magnet and refreshes both labels. It then checks whether another
    /// magnet can be afforded: 1200 stars with a price of 500 leaves 700 and the button stays
    /// enabled, while the next buy leaves 200 and disables it.
    /// </summary>
    public void ComprarIman()
    {
        audio.PlayOneShot(sonidoCompra);
        PlayerPrefs.SetInt("estrellas", PlayerPrefs.GetInt("estrellas", 0) - precioIman);
        estrellas.text = "" + PlayerPrefs.GetInt("estrellas", 0);

        PlayerPrefs.SetInt("imanes", PlayerPrefs.GetInt("imanes", 0) + 1);
        iman.text = "x" + PlayerPrefs.GetInt("imanes", 0);

        if (precioIman <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonIman.interactable = true;
        }
        else
        {
            botonIman.interactable = false;
        }
    }

    /// <summary>
    /// Same flow as ComprarIman, using the "dosx" key and precioDosx.
    /// </summary>
    public void ComprarDosx()
    {
        audio.PlayOneShot(sonidoCompra);
        PlayerPrefs.SetInt("estrellas", PlayerPrefs.GetInt("estrellas", 0) - precioDosx);
        estrellas.text = "" + PlayerPrefs.GetInt("estrellas", 0);

        PlayerPrefs.SetInt("dosx", PlayerPrefs.GetInt("dosx", 0) + 1);
        dosx.text = "x" + PlayerPrefs.GetInt("dosx", 0);

        if (precioDosx <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonDosx.interactable = true;
        }
        else
        {
            botonDosx.interactable = false;
        }
    }

    /// <summary>
    /// Same flow as ComprarIman, using the "shields" key and precioShield.
    /// </summary>
    public void ComprarShield()
    {
        audio.PlayOneShot(sonidoCompra);
        PlayerPrefs.SetInt("estrellas", PlayerPrefs.GetInt("estrellas", 0) - precioShield);
        estrellas.text = "" + PlayerPrefs.GetInt("estrellas", 0);

        PlayerPrefs.SetInt("shields", PlayerPrefs.GetInt("shields", 0) + 1);
        shield.text = "x" + PlayerPrefs.GetInt("shields", 0);

        if (precioShield <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonShield.interactable = true;
        }
        else
        {
            botonShield.interactable = false;
        }
    }

    /// <summary>
    /// Same flow as ComprarIman, using the "revives" key and precioRevive.
    /// </summary>
    public void ComprarRevive()
    {
        audio.PlayOneShot(sonidoCompra);
        PlayerPrefs.SetInt("estrellas", PlayerPrefs.GetInt("estrellas", 0) - precioRevive);
        estrellas.text = "" + PlayerPrefs.GetInt("estrellas", 0);

        PlayerPrefs.SetInt("revives", PlayerPrefs.GetInt("revives", 0) + 1);
        revive.text = "x" + PlayerPrefs.GetInt("revives", 0);

        if (precioRevive <= PlayerPrefs.GetInt("estrellas", 0))
        {
            botonRevive.interactable = true;
        }
        else
        {
            botonRevive.interactable = false;
        }
    }

    /// <summary>
    /// Opens an external web page in the system browser.
    /// </summary>
    public void WebPage()
    {
        Application.OpenURL("https://evbevan.example");
    }

    /// <summary>
    /// Opens a Google Play store listing.
    /// </summary>
    public void UrbanFighters()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.EvbeVan.UrbanFighters");
    }
}
