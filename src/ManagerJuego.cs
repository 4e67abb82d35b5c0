/*
 * Runs one play session as a string state machine polled in Update: empezar waits for a tap,
 * inGame scores, reads input, moves the ship, spawns and moves obstacles and times power-ups, and
 * finalPartida polls for a watched reward video. The ship slides between three lanes and two
 * heights in per-frame steps that snap to fixed coordinates. Pooled obstacles live in two parallel
 * lists that are always changed together. Inventory and results persist in PlayerPrefs, where the
 * segunda flag allows one revive per run before a crash sends score and stars to the Rewards
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerJuego : MonoBehaviour
{
    [Header("Objetos para la nave y animaciones")]
    public GameObject nave;
    public GameObject explosion;
    public GameObject objetoVelocidad;
    /// <summary>
    /// One model per selectable ship, indexed by idNave; animNaves must use the same indexes.
    /// </summary>
    public List<GameObject> objetosNave;
    public List<Animator> animNaves;
    private int idNave;
    /// <summary>
    /// Units moved along x per frame during a lane change, not scaled by frame time; it must be
    /// above zero or a lane change never reaches its snap point.
    /// </summary>
    public float velocidadNave;

    [Header("Objetos para el juego")]
    public GameObject panelTap;
    public GameObject panelPausa;
    /// <summary>
    /// Obstacle pool; Spawnear picks distinct entries from it, so it needs at least three for
    /// steady play.
    /// </summary>
    public List<GameObject> prefabs;
    /// <summary>
    /// Floor segments that MoverSuelo recycles.
    /// </summary>
    public List<GameObject> suelos;
    /// <summary>
    /// Holds empezar, inGame, pausa, finalPartida or the crash state set in OnTriggerEnter; a value
    /// with no case in Update makes the frame do nothing.
    /// </summary>
    private string estado;
    /// <summary>
    /// Target lane: 1 is left at x -3, 2 is centre at x 0, 3 is right at x 3.
    /// </summary>
    private int posicionNave;
    /// <summary>
    /// Target height: 1 is low at y -6, 2 is high at y 3.
    /// </summary>
    private int alturaNave;
    /// <summary>
    /// True while the ship slides toward posicionNave; new input is refused meanwhile.
    /// </summary>
    private bool enMovimiento;
    /// <summary>
    /// Tells AnimarNave from which side the centre lane is being approached.
    /// </summary>
    private bool vieneDerecha;
    /// <summary>
    /// True while climbing or diving toward alturaNave.
    /// </summary>
    private bool subeBaja;
    /// <summary>
    /// Allows one refill spawn for each front obstacle that passes z -5; MoverObstaculos sets it
    /// again when the front is removed.
    /// </summary>
    private bool puedeSpawnear;
    /// <summary>
    /// Prefab indexes parallel to objetosMover, used to avoid reusing a prefab that is already on
    /// the track.
    /// </summary>
    private List<int> prefabsActuales;
    /// <summary>
    /// Ship start position, restored on revive.
    /// </summary>
    private Vector3 posInicial;
    /// <summary>
    /// The touch start and end points; their normalized difference decides the swipe direction.
    /// </summary>
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    // Solo se mide un toque cuyo inicio se ha leido en juego
    private bool toqueEmpezado;
    [Header("Objetos para los powerups")]
    public Text textoScore;
    public Text textoEstrellas;
    public Button botonIman;
    public Button boton2;
    public Button botonInmune;
    public Text textoIman;
    public Text texto2;
    public Text textoInmune;
    public GameObject objetoIman;
    public GameObject objetoDos;
    public GameObject objetoShield;
    public Text textoTIman;
    public Text textoTDos;
    public Text textoTShield;
    private bool imanActivo;
    private bool dosActivo;
    private bool shieldActivo;
    /// <summary>
    /// Activation times in Time.time; with timeScale 0 during pause Time.time stops, so paused time
    /// does not count.
    /// </summary>
    private float inicioIman;
    private float inicioDos;
    private float inicioShield;

    [Header("Objetos para la UI final y revivir")]
    public GameObject panelRevivir;
    public Button botonRevivir;
    public Text textoRevivir;
    public GameObject botonVideo;

    [Header("Sonidos")]
    public AudioSource audio;
    public AudioClip sonidoMuerte;
    public AudioClip sonidoIman;
    public AudioClip sonidoEscudo;
    public AudioClip sonidoEstrella;

    private int score;
    private int estrellas;
    /// <summary>
    /// Time.time of the last score tick.
    /// </summary>
    private float ultimoSegundo;

    /// <summary>
    /// Active obstacles in spawn order, so index 0 is always the oldest and nearest.
    /// </summary>
    private List<Movible> objetosMover;

    void Start()
    {
        // idNave must be a valid index into both objetosNave and animNaves.
        idNave = PlayerPrefs.GetInt("naveActual", 0);
        objetosNave[idNave].SetActive(true);
        InicializarPowerUps();

        estado = "empezar";
        posicionNave = 2;
        alturaNave = 1;

        enMovimiento = false;
        vieneDerecha = false;
        subeBaja = false;

        objetosMover = new List<Movible>();
        prefabsActuales = new List<int>();

        puedeSpawnear = true;
        score = 0;
        estrellas = 0;
        // Set here and not when play starts, so after a wait of 0.3 s or more the first inGame
        // frame adds a point at once.
        ultimoSegundo = Time.time;
        posInicial = nave.transform.position;

        imanActivo = false;
        dosActivo = false;
        shieldActivo = false;
    }

    void Update()
    {
        // In inGame, input runs before AnimarSubida and AnimarNave, so a new target starts moving
        // the ship in the same frame.
        switch(estado)
        {
            case "empezar":
                TapToStart();
                MoverSuelo();
                break;
            case "inGame":
                SumarPuntuacion();
                InputJugador();
                AnimarSubida();
                AnimarNave();
                Spawnear();
                MoverObstaculos();
                MoverSuelo();
                ComprobarPowerUps();
                break;
            case "animacionMuerte":
                
                break;
            case "finalPartida":
                VideoVisto();
                break;
            // No game step runs while paused; Time.timeScale is also 0 then.
            case "pausa":
                break;
        }
    }

    /// <summary>
    /// Shows each stored power-up count and enables its button only when the count is above zero; a
    /// button with zero stock keeps the interactable state the scene gave it.
    /// </summary>
    private void InicializarPowerUps()
    {
        textoIman.text = "x" + PlayerPrefs.GetInt("imanes", 0);
        texto2.text = "x" + PlayerPrefs.GetInt("dosx", 0);
        textoInmune.text = "x" + PlayerPrefs.GetInt("shields", 0);

        if(PlayerPrefs.GetInt("imanes", 0) > 0)
        {
            botonIman.interactable = true;
        }
        if (PlayerPrefs.GetInt("dosx", 0) > 0)
        {
            boton2.interactable = true;
        }
        if (PlayerPrefs.GetInt("shields", 0) > 0)
        {
            botonInmune.interactable = true;
        }
    }

    private void TapToStart()
    {
        // Mouse button 0 also reports the first touch on mobile while Unity's touch-to-mouse
        // simulation is on.
        if(Input.GetMouseButtonDown(0))
        {
            panelTap.SetActive(false);
            estado = "inGame";
            toqueEmpezado = false;
        }
    }

    private void SumarPuntuacion()
    {
        // Adds one point per 0.3 s of scaled time, so 3 s of play gives about 10 points;
        // ultimoSegundo jumps to the current time, so when a slow frame arrives late the extra
        // time is not carried into the next tick.
        if (Time.time - ultimoSegundo >= 0.3)
        {
            score++;
            ultimoSegundo = Time.time;
            textoScore.text = "" + score;
        }
    }

    private void InputJugador()
    {
        // Only one move runs at a time. Left and right are read first, so a lateral and a vertical
        // key in the same frame start the lane change, and SubirNave then ignores the vertical key
        // because enMovimiento is set.
        if(!enMovimiento && !subeBaja)
        {
            //Movimiento de izq y der
            if(Input.GetKeyDown("left"))
            {
                // 1 means left, 2 means right.
                MoverNave(1);
            }
            if (Input.GetKeyDown("right"))
            {
                MoverNave(2);
            }

            //Subir y bajar nave
            if (Input.GetKeyDown("up"))
            {
                SubirNave(2);
            }
            if (Input.GetKeyDown("down"))
            {
                SubirNave(1);
            }
        }

        #region Touch

        if (!enMovimiento && !subeBaja)
        {
            // Only the first touch is read, measured from its Began position to its Ended
            // position.
            if (Input.touches.Length > 0)
            {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began)
                {
                    firstPressPos = new Vector2(t.position.x, t.position.y);
                    toqueEmpezado = true;
                }

                if (t.phase == TouchPhase.Ended && toqueEmpezado)
                {
                    toqueEmpezado = false;
                    secondPressPos = new Vector2(t.position.x, t.position.y);

                    currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                    // After normalizing, a vertical swipe has |x| below 0.5 and a horizontal one
                    // has |y| below 0.5, and a unit vector cannot meet both. A drag of (30, -100)
                    // becomes about (0.29, -0.96) and moves the ship down, while a 45-degree
                    // diagonal (0.71, 0.71) matches nothing. A tap with no movement normalizes to
                    // zero and also matches nothing.
                    currentSwipe.Normalize();

                    if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
                    {
                        SubirNave(1);
                    }

                    if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
                    {
                        SubirNave(2);
                    }

                    //izq
                    if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                    {
                        MoverNave(1);
                    }

                    //dcha
                    if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                    {
                        MoverNave(2);
                    }
                }
            }
        }
        else
        {
            toqueEmpezado = false;
        }
        #endregion
    }

    private void SubirNave(int dir)
    {
        // Refused during a lane change; only the caller's subeBaja check stops a second vertical
        // move from starting during the first.
        if (!enMovimiento)
        {
            //1 abajo, 2 arriba
            if (dir == 1)
            {
                // Asking for the height already held is ignored, so subeBaja stays false.
                if (alturaNave != 1)
                {
                    alturaNave = 1;
                    subeBaja = true;
                    animNaves[idNave].Play("NaveAbajo");
                }
            }
            else
            {
                if (alturaNave != 2)
                {
                    alturaNave = 2;
                    subeBaja = true;
                    animNaves[idNave].Play("NaveArriba");
                }
            }
        }
    }

    private void MoverNave(int lado)
    {
        // Refused while climbing or diving, and ignored at the outer lanes 1 and 3.
        if(!subeBaja)
        {
            if (lado == 1)
            {
                if (posicionNave != 1)
                {
                    posicionNave--;
                    // Moving left always ends in lane 1 or 2; the flag tells AnimarNave to
                    // approach lane 2 from the right.
                    vieneDerecha = true;
                    enMovimiento = true;
                    animNaves[idNave].Play("NaveIzquierda");
                }
            }
            else
            {
                if (posicionNave != 3)
                {
                    posicionNave++;
                    vieneDerecha = false;
                    enMovimiento = true;
                    animNaves[idNave].Play("NaveDerecha");
                }
            }
        }
    }

    #region Animaciones
    private void AnimarSubida()
    {
        if(subeBaja)
        {
            switch (alturaNave)
            {
                case 1:
                    // Steps 1.2 units per frame and snaps once past the bound. From y -5.4 the
                    // ship goes to -6.6, then the next frame snaps it to -6 and clears subeBaja.
                    if (nave.transform.position.y >= -6f)
                    {
                        nave.transform.position = new Vector3(nave.transform.position.x, nave.transform.position.y - 1.2f, nave.transform.position.z);
                    }
                    else
                    {
                        nave.transform.position = new Vector3(nave.transform.position.x, -6f, nave.transform.position.z);
                        subeBaja = false;
                    }
                    break;
                case 2:
                    if (nave.transform.position.y <= 3f)
                    {
                        nave.transform.position = new Vector3(nave.transform.position.x, nave.transform.position.y + 1.2f, nave.transform.position.z);
                    }
                    else
                    {
                        nave.transform.position = new Vector3(nave.transform.position.x, 3f, nave.transform.position.z);
                        subeBaja = false;
                    }
                    break;
            }
        }

    }

    private void AnimarNave()
    {
        if(enMovimiento)
        {
            // Each lane has a fixed x of -3, 0 or 3. The ship steps velocidadNave per frame,
            // overshoots by at most one step, then snaps and clears enMovimiento. Lane 2 can be
            // reached from either side, hence vieneDerecha.
            switch (posicionNave)
            {
                case 1:
                    if (nave.transform.position.x >= -3f)
                    {
                        nave.transform.position = new Vector3(nave.transform.position.x - velocidadNave, nave.transform.position.y, nave.transform.position.z);
                    }
                    else
                    {
                        nave.transform.position = new Vector3(-3f, nave.transform.position.y, nave.transform.position.z);
                        enMovimiento = false;
                    }
                    break;
                case 2:
                    if(vieneDerecha)
                    {
                        if (nave.transform.position.x >= 0f)
                        {
                            nave.transform.position = new Vector3(nave.transform.position.x - velocidadNave, nave.transform.position.y, nave.transform.position.z);
                        }
                        else
                        {
                            nave.transform.position = new Vector3(0f, nave.transform.position.y, nave.transform.position.z);
                            enMovimiento = false;
                        }
                    }
                    else
                    {
                        if (nave.transform.position.x <= 0f)
                        {
                            nave.transform.position = new Vector3(nave.transform.position.x + velocidadNave, nave.transform.position.y, nave.transform.position.z);
                        }
                        else
                        {
                            nave.transform.position = new Vector3(0f, nave.transform.position.y, nave.transform.position.z);
                            enMovimiento = false;
                        }
                    }
                    break;
                case 3:
                    if (nave.transform.position.x <= 3f)
                    {
                        nave.transform.position = new Vector3(nave.transform.position.x + velocidadNave, nave.transform.position.y, nave.transform.position.z);
                    }
                    else
                    {
                        nave.transform.position = new Vector3(3f, nave.transform.position.y, nave.transform.position.z);
                        enMovimiento = false;
                    }
                    break;
            }
        }
    }

    #endregion

    private void Spawnear()
    {
        // On an empty list, places two different prefabs at z 80 and z 200, so two obstacles are
        // queued from the start.
        if(objetosMover.Count == 0)
        {
            //Primer objeto
            int rand = Random.Range(0, prefabs.Count);
            prefabs[rand].transform.position = new Vector3(0, 0, 80);
            prefabs[rand].SetActive(true);
            objetosMover.Add(prefabs[rand].GetComponent<Movible>());
            prefabsActuales.Add(rand);

            //Segundo objeto
            List<int> ints = new List<int>();
            // Collects the prefab indexes not on the track. With a single prefab this list is
            // empty and the pick below fails; the refill branch runs while two are in use, so it
            // needs a third.
            for(int i=0; i<prefabs.Count; i++)
            {
                if(!prefabsActuales.Contains(i))
                {
                    ints.Add(i);
                }
            }
            Debug.Log(ints);
            Debug.Log(ints.Count);
            int rand2 = Random.Range(0, ints.Count);
            int numero = ints[rand2];
            prefabs[numero].transform.position = new Vector3(0, 0, 200);
            prefabs[numero].SetActive(true);
            objetosMover.Add(prefabs[numero].GetComponent<Movible>());
            prefabsActuales.Add(numero);
        }
        else
        {
            // Once the front obstacle has passed z -5, one more distinct prefab goes to z 200.
            // puedeSpawnear blocks a second spawn for the same front, so at most three obstacles
            // are active.
            if (objetosMover[0].transform.position.z <= -5f && puedeSpawnear)
            {
                puedeSpawnear = false;

                List<int> ints = new List<int>();
                for (int i = 0; i < prefabs.Count; i++)
                {
                    if (!prefabsActuales.Contains(i))
                    {
                        ints.Add(i);
                    }
                }
                int rand2 = Random.Range(0, ints.Count);
                int numero = ints[rand2];
                prefabs[numero].transform.position = new Vector3(0, 0, 200);
                prefabs[numero].SetActive(true);
                objetosMover.Add(prefabs[numero].GetComponent<Movible>());
                prefabsActuales.Add(numero);
            }
        }
    }

    private void MoverObstaculos()
    {
        bool tiene = false;

        if(objetosMover.Count > 0)
        {
            // Every obstacle moves. If any Mover call returns true, the front one is reset, hidden
            // and dropped, one per frame and always at index 0, so both lists must stay in spawn
            // order.
            foreach(Movible m in objetosMover)
            {
                if(m.Mover())
                {
                    tiene = true;
                }
            }

            if(tiene)
            {
                objetosMover[0].Restaurar();
                objetosMover[0].gameObject.SetActive(false);
                objetosMover.RemoveAt(0);
                // Removed at the same index to keep prefabsActuales parallel to objetosMover.
                prefabsActuales.RemoveAt(0);
                // Allows the refill in Spawnear again.
                puedeSpawnear = true;
            }

            
        }

    }

    #region Botones

    public void BotonPausa()
    {
        // Toggles pause and does nothing in any other state. timeScale 0 also freezes Time.time,
        // so score ticks and power-up timers resume where they stopped.
        if(estado == "inGame")
        {
            estado = "pausa";
            Time.timeScale = 0f;
            panelPausa.SetActive(true);
        }
        else if(estado == "pausa")
        {
            panelPausa.SetActive(false);
            Time.timeScale = 1f;
            estado = "inGame";
        }

    }

    //Boton volver a menu principal en el panel de pausa
    public void BotonVolver()
    {
        // Resets timeScale because a pause leaves it at 0 and the value lasts across a scene load;
        // also clears the revive flag for the next run.
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("segunda", 0);
        SceneManager.LoadScene("Main");
    }

    #endregion

    //Deteccion de colisiones con estrellas y obstaculos
    private void OnTriggerEnter(Collider other)
    {
        // An active shield lets obstacles pass with no effect. The video button is shown only if
        // the ads manager already has a video ready.
        if (estado == "inGame" && other.tag == "Obstaculo" && !shieldActivo)
        {
            audio.PlayOneShot(sonidoMuerte);
            if (UnityAdsManager.GetInstancia().VideoCargado())
            {
                botonVideo.SetActive(true);
            }
            else
            {
                botonVideo.SetActive(false);
            }
            // Leaves inGame at once, so later triggers and every game step in Update stop while
            // AnimarMuerte runs.
            estado = "animacionMuerte";
            StartCoroutine(AnimarMuerte());
        }

        // Checked after the obstacle branch, so a star touched in the same frame as a crash is not
        // counted.
        if (estado == "inGame" && other.tag == "Estrella")
        {
            audio.PlayOneShot(sonidoEstrella);
            other.gameObject.SetActive(false);
            if (dosActivo)
            {
                // Double stars power-up: each star counts twice.
                estrellas = estrellas + 2;
            }
            else
            {
                estrellas++;
            }
            textoEstrellas.text = "" + estrellas;
        }
    }

    //Estrella en trigger con iman
    public void EstrellaIman(GameObject other)
    {
        // Counts a star the same way as one touched by the ship, but with no state check.
        audio.PlayOneShot(sonidoEstrella);
        other.SetActive(false);
        if (dosActivo)
        {
            estrellas = estrellas + 2;
        }
        else
        {
            estrellas++;
        }
        textoEstrellas.text = "" + estrellas;
    }

    //Animar la muerte y después abrir el panel de la revive si es necesario, si no, ir a recompensas
    private IEnumerator AnimarMuerte()
    {
        // Shows the explosion, hides the ship model and the speed effect, then waits one second of
        // scaled time.
        explosion.SetActive(true);
        objetosNave[idNave].SetActive(false);
        objetoVelocidad.SetActive(false);
        yield return new WaitForSeconds(1f);

        // segunda 0 means no revive has been used in this run, so the revive panel is offered;
        // otherwise the run ends here.
        if(PlayerPrefs.GetInt("segunda", 0) == 0)
        {
            // The revive button is enabled when stock is above zero but never disabled here, so
            // its scene default applies at zero.
            textoRevivir.text = "x" + PlayerPrefs.GetInt("revives", 0);
            if(PlayerPrefs.GetInt("revives", 0) > 0)
            {
                botonRevivir.interactable = true;
            }
            panelRevivir.SetActive(true);
            estado = "finalPartida";
            yield return null;
        }
        else
        {
            // Keeps the higher best score, stores this run's score and stars, adds the stars to
            // the saved total and clears the revive flag before loading Rewards.
            if (score > PlayerPrefs.GetInt("best", 0))
            {
                PlayerPrefs.SetInt("best", score);
            }
            PlayerPrefs.SetInt("scorePartida", score);
            PlayerPrefs.SetInt("estrellasPartida", estrellas);
            PlayerPrefs.SetInt("estrellas", (PlayerPrefs.GetInt("estrellas", 0) + estrellas));
            PlayerPrefs.SetInt("segunda", 0);
            SceneManager.LoadScene("Rewards");
            yield return null;
        }
    }

    private void MoverSuelo()
    {
        foreach (GameObject suelo in suelos)
        {
            // Each segment moves 2 units per frame, not per second; at or behind z -31.5 it jumps
            // 220 ahead, so the same segments repeat without end. This also runs before the first
            // tap.
            suelo.transform.position = new Vector3(suelo.transform.position.x, suelo.transform.position.y, suelo.transform.position.z - 2f);
            if (suelo.transform.position.z <= -31.5f)
            {
                suelo.transform.position = new Vector3(suelo.transform.position.x, suelo.transform.position.y, suelo.transform.position.z + 220);
            }
        }
    }

    #region PowerUps
    private void ComprobarPowerUps()
    {
        // Each power-up lasts 12 seconds of Time.time and is checked only during inGame.
        ComprobarIman();
        ComprobarDos();
        ComprobarShield();
    }

    private void ComprobarIman()
    {
        if(imanActivo && estado == "inGame")
        {
            // The countdown shows whole seconds left: 4.7 s after activation it shows 12 - 4 = 8.
            textoTIman.text = "" + (12 - (int)(Time.time - inicioIman));
            if(Time.time - inicioIman >= 12)
            {
                imanActivo = false;
                textoTIman.text = "";
                objetoIman.SetActive(false);
                // Activation disabled the button, so on expiry it is enabled again only if stock
                // remains.
                if (PlayerPrefs.GetInt("imanes", 0) == 0)
                {
                    botonIman.interactable = false;
                }
                else
                {
                    botonIman.interactable = true;
                }
            }
        }
    }

    private void ComprobarDos()
    {
        if (dosActivo && estado == "inGame")
        {
            textoTDos.text = "" + (12 - (int)(Time.time - inicioDos));
            if(Time.time - inicioDos >= 12)
            {
                dosActivo = false;
                textoTDos.text = "";
                objetoDos.SetActive(false);
                // Same expiry rule as the magnet.
                if (PlayerPrefs.GetInt("dosx", 0) == 0)
                {
                    boton2.interactable = false;
                }
                else
                {
                    boton2.interactable = true;
                }
            }
        }
    }

    private void ComprobarShield()
    {
        if (shieldActivo && estado == "inGame")
        {
            textoTShield.text = "" + (12 - (int)(Time.time - inicioShield));
            if(Time.time - inicioShield >= 12)
            {
                shieldActivo = false;
                textoTShield.text = "";
                objetoShield.SetActive(false);
                // Same expiry rule as the magnet.
                if (PlayerPrefs.GetInt("shields", 0) == 0)
                {
                    botonInmune.interactable = false;
                }
                else
                {
                    botonInmune.interactable = true;
                }
            }
        }
    }

    public void BotonIman()
    {
        audio.PlayOneShot(sonidoIman);
        // One activation at a time, and only during play. The stored count drops at once, so
        // ending the run early gives no refund, and the disabled button at zero stock is what
        // keeps the count from going negative.
        if (!imanActivo && estado == "inGame")
        {
            imanActivo = true;
            inicioIman = Time.time;
            PlayerPrefs.SetInt("imanes", PlayerPrefs.GetInt("imanes", 0) - 1);
            textoIman.text = "x" + PlayerPrefs.GetInt("imanes", 0);
            botonIman.interactable = false;
            objetoIman.SetActive(true);
        }
    }

    public void Boton2()
    {
        // Same pattern as BotonIman, for double stars.
        if (!dosActivo && estado == "inGame")
        {
            dosActivo = true;
            inicioDos = Time.time;
            PlayerPrefs.SetInt("dosx", PlayerPrefs.GetInt("dosx", 0) - 1);
            texto2.text = "x" + PlayerPrefs.GetInt("dosx", 0);
            boton2.interactable = false;
            objetoDos.SetActive(true);
        }
    }

    public void BotonInmune()
    {
        audio.PlayOneShot(sonidoEscudo);
        // Same pattern again; OnTriggerEnter reads shieldActivo to ignore obstacles.
        if (!shieldActivo && estado == "inGame")
        {
            shieldActivo = true;
            inicioShield = Time.time;
            PlayerPrefs.SetInt("shields", PlayerPrefs.GetInt("shields", 0) - 1);
            textoInmune.text = "x" + PlayerPrefs.GetInt("shields", 0);
            botonInmune.interactable = false;
            objetoShield.SetActive(true);
        }
    }
    #endregion

    #region Botones revivir

    public void BotonRevivir()
    {
        // Spends one stored revive and sets segunda, so the next crash ends the run.
        PlayerPrefs.SetInt("revives", PlayerPrefs.GetInt("revives", 0) - 1);
        PlayerPrefs.SetInt("segunda", 1);

        explosion.SetActive(false);
        objetosNave[idNave].SetActive(true);
        objetoVelocidad.SetActive(true);
        // Score and stars are kept; only the ship and the track are reset.
        nave.transform.position = posInicial;

        // Walks backward so RemoveAt does not shift the indexes still to visit, removing the same
        // index from both lists.
        for(int i = objetosMover.Count-1; i >= 0; i--)
        {
            objetosMover[i].Restaurar();
            objetosMover[i].gameObject.SetActive(false);
            objetosMover.RemoveAt(i);
            prefabsActuales.RemoveAt(i);
        }

        // Running power-ups are cancelled without refund; each button follows its stored count.
        imanActivo = false;
        textoTIman.text = "";
        objetoIman.SetActive(false);
        if (PlayerPrefs.GetInt("imanes", 0) == 0)
        {
            botonIman.interactable = false;
        }
        else
        {
            botonIman.interactable = true;
        }

        dosActivo = false;
        textoTDos.text = "";
        objetoDos.SetActive(false);
        if (PlayerPrefs.GetInt("dosx", 0) == 0)
        {
            boton2.interactable = false;
        }
        else
        {
            boton2.interactable = true;
        }

        shieldActivo = false;
        textoTShield.text = "";
        objetoShield.SetActive(false);
        if (PlayerPrefs.GetInt("shields", 0) == 0)
        {
            botonInmune.interactable = false;
        }
        else
        {
            botonInmune.interactable = true;
        }

        // Idle animation, with the targets back at the centre lane and low height.
        animNaves[idNave].Play("NaveIdle");

        posicionNave = 2;
        alturaNave = 1;

        enMovimiento = false;
        vieneDerecha = false;
        subeBaja = false;

        // With the list now empty, Spawnear places two fresh obstacles when play resumes.
        puedeSpawnear = true;

        panelRevivir.SetActive(false);
        panelTap.SetActive(true);
        // Back to the tap-to-start state; the tap panel is shown again.
        estado = "empezar";
    }

    public void BotonVideo()
    {
        // Only asks the ads manager to play the video; the revive happens later in VideoVisto.
        UnityAdsManager.GetInstancia().MostrarRecompensa();
    }

    public void BotonSkip()
    {
        // Ends the run without a revive and saves the results the same way as a second crash.
        if (score > PlayerPrefs.GetInt("best", 0))
        {
            PlayerPrefs.SetInt("best", score);
        }
        PlayerPrefs.SetInt("scorePartida", score);
        PlayerPrefs.SetInt("estrellasPartida", estrellas);
        PlayerPrefs.SetInt("estrellas", (PlayerPrefs.GetInt("estrellas", 0) + estrellas));
        PlayerPrefs.SetInt("segunda", 0);
        SceneManager.LoadScene("Rewards");
    }

    #endregion

    private void VideoVisto()
    {
        // Polled every frame in finalPartida. When the ads manager reports a watched video, this
        // does the same reset as BotonRevivir but spends no stored revive.
        if(UnityAdsManager.GetInstancia().GetVideoVisto())
        {
            // Still marks the revive as used, so the next crash goes to Rewards.
            PlayerPrefs.SetInt("segunda", 1);

            explosion.SetActive(false);
            objetosNave[idNave].SetActive(true);
            objetoVelocidad.SetActive(true);
            nave.transform.position = posInicial;

            for (int i = objetosMover.Count - 1; i >= 0; i--)
            {
                objetosMover[i].Restaurar();
                objetosMover[i].gameObject.SetActive(false);
                objetosMover.RemoveAt(i);
                prefabsActuales.RemoveAt(i);
            }

            imanActivo = false;
            textoTIman.text = "";
            objetoIman.SetActive(false);
            if (PlayerPrefs.GetInt("imanes", 0) == 0)
            {
                botonIman.interactable = false;
            }
            else
            {
                botonIman.interactable = true;
            }

            dosActivo = false;
            textoTDos.text = "";
            objetoDos.SetActive(false);
            if (PlayerPrefs.GetInt("dosx", 0) == 0)
            {
                boton2.interactable = false;
            }
            else
            {
                boton2.interactable = true;
            }

            shieldActivo = false;
            textoTShield.text = "";
            objetoShield.SetActive(false);
            if (PlayerPrefs.GetInt("shields", 0) == 0)
            {
                botonInmune.interactable = false;
            }
            else
            {
                botonInmune.interactable = true;
            }

            animNaves[idNave].Play("NaveIdle");

            posicionNave = 2;
            alturaNave = 1;

            enMovimiento = false;
            vieneDerecha = false;
            subeBaja = false;

            puedeSpawnear = true;

            panelRevivir.SetActive(false);
            panelTap.SetActive(true);
            estado = "empezar";
        }

    }

}
