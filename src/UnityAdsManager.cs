/*
 * Creates a singleton that survives scene loads and starts Unity Monetization. MostrarRecompensa
 * shows the "rewardedVideo" placement and resets all three result flags, while AdResultado sets
 * them from the outcome. Other scripts poll GetVideoVisto after requesting a video. Audio is muted
 * while the ad plays and restored on every result.
 */
using UnityEngine;
using UnityEngine.Monetization;

[System.Serializable]
public class UnityAdsManager : MonoBehaviour
{
    private static UnityAdsManager instancia;


    private bool videoVisto = false;
    private bool videoCerrado = false;
    private bool videoTerminado = false;


    private void Awake()
    {
        if (instancia == null)
        {
            instancia = this;
        }
        else if (instancia != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);

        string gameId = "YOUR_UNITY_ADS_GAME_ID";

        // The second argument is test mode, which is set off here.
        Monetization.Initialize(gameId, false);

        videoVisto = false;
    }

    public static UnityAdsManager GetInstancia()
    {
        return instancia;
    }

    public bool VideoCargado()
    {
        if (Monetization.IsReady("rewardedVideo"))
            return true;
        else
            return false;
    }

    public void MostrarRecompensa()
    {
        videoCerrado = false;
        videoVisto = false;
        videoTerminado = false;
        ShowAdPlacementContent ad = Monetization.GetPlacementContent("rewardedVideo") as ShowAdPlacementContent;
        // When the placement is not a show-ad content, nothing plays, the volume stays unchanged
        // and all flags stay false.
        if (ad != null)
        {
            AudioListener.volume = 0f;
            ad.Show(AdResultado);
        }
    }

    private void AdResultado(ShowResult showResult) {
        videoTerminado = true;
        switch (showResult)
        {
            case ShowResult.Failed:
                AudioListener.volume = 1f;
                break;
            case ShowResult.Skipped:
                videoCerrado = true;
                AudioListener.volume = 1f;
                break;
            case ShowResult.Finished:
                videoVisto = true;
                AudioListener.volume = 1f;
                break;
        }
    }

    /// <summary>
    /// Read and clear: it returns true just once for each finished video.
    /// </summary>
    public bool GetVideoVisto()
    {
        if (videoVisto)
        {
            videoVisto = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetVideoCerrado()
    {
        return videoCerrado;
    }

    public bool GetVideoTerminado()
    {
        return videoTerminado;
    }
}
