/*
 * Shows the last run's score and stars. Once a rewarded video finishes, it adds the run's stars to
 * the total a single time and disables the video button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Rewards : MonoBehaviour
{
    public Text puntuacion;
    public Text estrellas;
    public Button botonVideo;

    private bool doblado;
    void Start()
    {
        puntuacion.text = "" + PlayerPrefs.GetInt("scorePartida", 0);
        estrellas.text = "" + PlayerPrefs.GetInt("estrellasPartida", 0);

        doblado = false;
    }

    void Update()
    {
        // GetVideoVisto clears its flag when read, so each finished video is seen by only one
        // poller, and doblado stops any repeat.
        if (!doblado && UnityAdsManager.GetInstancia().GetVideoVisto())
        {
            doblado = true;
            botonVideo.interactable = false;
            // With a run of 50 stars and a total of 1000, the total becomes 1050 and the run value
            // shown becomes 100.
            PlayerPrefs.SetInt("estrellas", PlayerPrefs.GetInt("estrellas", 0) + PlayerPrefs.GetInt("estrellasPartida", 0));
            PlayerPrefs.SetInt("estrellasPartida", PlayerPrefs.GetInt("estrellasPartida", 0) * 2);
            estrellas.text = "" + PlayerPrefs.GetInt("estrellasPartida", 0);

        }
    }

    public void VolverMenu()
    {
        SceneManager.LoadScene("Main");
    }

    public void BotonJugar()
    {
        SceneManager.LoadScene("Game");
    }

    public void BotonDoblar()
    {
        UnityAdsManager.GetInstancia().MostrarRecompensa();
    }
}
