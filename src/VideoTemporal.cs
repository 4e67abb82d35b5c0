/*
 * Waits two seconds, then offers a rewarded video if no reward was ever claimed or at least an
 * hour has passed since the last one, and only if the ad is loaded. A finished video grants 2000
 * stars, saves the current time and shows the reward panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VideoTemporal : MonoBehaviour
{
    public GameObject objetoVideo;
    public GameObject panelRecompensa;
    public Text estrellas;
    private System.DateTime ultimoTiempo;


    void Start()
    {
        StartCoroutine(MostrarPanelVideo());
    }

    void Update()
    {
        if (UnityAdsManager.GetInstancia().GetVideoVisto())
        {
            objetoVideo.SetActive(false);
            panelRecompensa.SetActive(true);
            PlayerPrefs.SetInt("estrellas", PlayerPrefs.GetInt("estrellas", 0) + 2000);

            // The time is saved as text with ToString and read back with DateTime.Parse, so both
            // steps use the current culture's format.
            PlayerPrefs.SetString("fecha", System.DateTime.Now.ToString());
            estrellas.text = "" + PlayerPrefs.GetInt("estrellas", 0);
        }
    }

    public void BotonVideo()
    {
        UnityAdsManager.GetInstancia().MostrarRecompensa();
    }

    IEnumerator MostrarPanelVideo()
    {
        yield return new WaitForSeconds(2f);

        if (PlayerPrefs.GetString("fecha", string.Empty) != string.Empty)
        {
            ultimoTiempo = System.DateTime.Parse(PlayerPrefs.GetString("fecha", string.Empty));

            //Solo se muestra cuando haya pasado una hora
            if (System.DateTime.Now.Subtract(ultimoTiempo).TotalMinutes >= 60)
            {
                //Solo se muestra cuando el video este cargado
                if (UnityAdsManager.GetInstancia().VideoCargado())
                {
                    objetoVideo.SetActive(true);
                }
            }
        }
        else if (UnityAdsManager.GetInstancia().VideoCargado())
        {
            //Si es la primera vez que lo carga directamente lo muestra
            objetoVideo.SetActive(true);
        }
    }
}
