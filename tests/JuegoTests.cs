/*
 * Plays the Game scene through Prueba's orders and checks what the player sees and what gets
 * saved: score, lanes and heights, obstacles, stars, magnet, shield, pause, crash, revives, videos
 * and the way to Rewards. Preferences are set before Empezar so the scene reads them when it
 * loads. The frame counts rest on the class comment's timings, 60 frames a second and one point
 * every 18 frames, 0.3 seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Cada obstaculo tapa el carril central abajo, con tres estrellas delante: sin moverse, la nave
// las coge en los frames 49, 59 y 69 de la partida y choca en el 79.
public class JuegoTests : Prueba
{
    private static Vector3 Nave()
    {
        return GameObject.Find("Nave").transform.position;
    }

    private static GameObject[] Obstaculos()
    {
        // The activeSelf filter leaves out obstacles that are switched off between passes.
        return Engine.Objects.Where(o => o.name.StartsWith("Obstaculo") && o.activeSelf).ToArray();
    }

    [Fact]
    public void G1_LaPartidaEmpiezaConUnTap()
    {
        // Ship 2 equipped shows Modelo2, two doubles give "x2" and an enabled Boton2, and having
        // no magnets leaves BotonIman disabled.
        PlayerPrefs.SetInt("naveActual", 2);
        PlayerPrefs.SetInt("dosx", 2);
        Jugar("click BotonJugar", "frames 2");
        Assert.True(Visible("Modelo2"));
        Assert.Equal("x2", Texto("Texto2"));
        Assert.True(Activo("Boton2"));
        Assert.False(Activo("BotonIman"));
        Assert.Equal(-2f, GameObject.Find("Suelo0").transform.position.z);
        Assert.True(Visible("PanelTap"));
        Jugar("tap", "frames 1");
        Assert.False(Visible("PanelTap"));
    }

    [Fact]
    public void G2_UnPuntoCada03Segundos()
    {
        Empezar();
        // Empezar's last frame plus 59 makes 60 frames after the tap: points at 18, 36 and 54 give
        // 3, and the fourth would come at 72.
        Jugar("frames 59");
        Assert.Equal("3", Texto("TextoScore"));
    }

    [Fact]
    public void G3_LaNaveCambiaDeCarrilConTeclasYDeslizando()
    {
        Empezar();
        Jugar("key right", "frames 10");
        Assert.Equal(3f, Nave().x);
        Assert.Equal("NaveDerecha", GameObject.Find("Modelo0").GetComponent<Animator>().state);
        // The second left arrives while the first change is under way and is dropped, so the ship
        // stops in the centre lane, not at -3.
        Jugar("key left", "frames 1", "key left", "frames 10");
        Assert.Equal(0f, Nave().x);
        Jugar("swipe 500 500 200 520", "frames 12");
        Assert.Equal(-3f, Nave().x);
    }

    [Fact]
    public void G3_EnElBordeNoSeCambiaDeCarril()
    {
        Empezar();
        // Lanes are -3, 0 and 3; the second left at the edge does nothing, so one right brings the
        // ship back to 0.
        Jugar("key left", "frames 10", "key left", "frames 10");
        Assert.Equal(-3f, Nave().x);
        Jugar("key right", "frames 10");
        Assert.Equal(0f, Nave().x);
    }

    [Fact]
    public void G4_LaNaveSubeYBaja()
    {
        Empezar();
        Jugar("key up", "frames 12");
        Assert.Equal(3f, Nave().y);
        // Screen y falls by 400, so this swipe sends the ship down from 3 to -6, the height it
        // starts at.
        Jugar("swipe 500 500 520 100", "frames 12");
        Assert.Equal(-6f, Nave().y);
        Assert.Equal("NaveAbajo", GameObject.Find("Modelo0").GetComponent<Animator>().state);
    }

    [Fact]
    public void G4_UnDeslizamientoEnDiagonalOUnTapNoMuevenLaNave()
    {
        Empezar();
        Jugar("swipe 100 100 400 400", "frames 12", "swipe 300 300 300 300", "frames 12", "tap", "frames 12");
        Assert.Equal(new Vector3(0, -6, 0).ToString(), Nave().ToString());
    }

    [Fact]
    public void G4_UnToqueQueEmpiezaSinLeerseNoMueveLaNave()
    {
        // Empieza en el tap para jugar, antes y despues de revivir con un toque sin acabar
        PlayerPrefs.SetInt("revives", 1);
        Jugar("click BotonJugar", "frames 1", "swipe 500 500 500 100", "frames 12");
        Assert.Equal(0f, Nave().x);
        // 140 frames pass the crash at frame 79 and the revive panel a second later, so
        // BotonRevivir can be clicked.
        Jugar("tap", "frames 140", "click BotonRevivir", "swipe 500 500 500 100", "frames 12");
        Assert.Equal(0f, Nave().x);
        // Empieza durante un cambio de carril con un toque sin acabar
        Jugar("tap", "frames 1", "key left", "frames 7", "swipe 500 500 520 100", "frames 12");
        Assert.Equal(-3f, Nave().x);
    }

    [Fact]
    public void G5_LosObstaculosVienenSeRetiranYVuelven()
    {
        PlayerPrefs.SetInt("shields", 1);
        Empezar();
        Jugar("click BotonInmune", "frames 1");
        GameObject[] primeros = Obstaculos();
        Assert.Equal(new[] { 79f, 199f }, primeros.Select(o => o.transform.position.z).OrderBy(z => z));
        GameObject frente = primeros.First(o => o.transform.position.z == 79f);
        Jugar("frames 85");
        Assert.Single(Obstaculos().Except(primeros));
        Jugar("frames 35");
        // Obstacles are reused: once past the ship, the front one is switched off with its stars
        // on again, and 85 frames later the same object is back in play.
        Assert.False(frente.activeSelf);
        Assert.All(frente.GetComponent<Movible>().estrellas.Cast<Transform>(), e => Assert.True(e.gameObject.activeSelf));
        Jugar("frames 85");
        Assert.True(frente.activeSelf);
    }

    [Fact]
    public void G6_CadaEstrellaSumaUna()
    {
        Empezar();
        // 60 frames cover the stars at frames 49 and 59 but not the one at 69.
        Jugar("frames 60");
        Assert.Equal("2", Texto("TextoEstrellas"));
        Assert.Equal(2, informes.Count(i => i == "PlayOneShot Estrella"));
    }

    [Fact]
    public void G6_ConDobleCadaEstrellaSumaDos()
    {
        PlayerPrefs.SetInt("dosx", 1);
        Empezar();
        // All three stars count double: 3 times 2 gives 6.
        Jugar("click Boton2", "frames 70");
        Assert.Equal("6", Texto("TextoEstrellas"));
    }

    [Fact]
    public void G7_ElImanCogeEstrellasDeOtroCarrilDurante12Segundos()
    {
        PlayerPrefs.SetInt("imanes", 2);
        Empezar();
        Jugar("click BotonIman");
        Assert.Equal("x1", Texto("TextoIman"));
        Assert.False(Activo("BotonIman"));
        // In the left lane and up high the ship misses the obstacle, yet the magnet still takes
        // its three stars.
        Jugar("key left", "frames 10", "key up", "frames 90");
        Assert.Equal(new Vector3(-3, 3, 0).ToString(), Nave().ToString());
        Assert.Equal("3", Texto("TextoEstrellas"));
        // 100 frames, about 1.7 seconds, have passed since the click, leaving about 10.3 of 12;
        // the text shows 11, the remaining seconds rounded up.
        Assert.Equal("11", Texto("TextoTIman"));
        // 100 + 619 = 719 frames still leave the magnet on; the next frame makes 720, twelve
        // seconds, and ends it.
        Jugar("frames 619");
        Assert.True(Visible("Iman"));
        Jugar("frames 1");
        Assert.False(Visible("Iman"));
        Assert.Equal("", Texto("TextoTIman"));
        Assert.True(Activo("BotonIman"));
    }

    [Fact]
    public void G7_ConEscudoLosObstaculosPasan()
    {
        PlayerPrefs.SetInt("shields", 1);
        Empezar();
        Jugar("click BotonInmune", "frames 150");
        Assert.True(Visible("Escudo"));
        Assert.True(Visible("Modelo0"));
        Assert.False(Visible("PanelRevivir"));
    }

    [Fact]
    public void G8_LaPausaParaElJuegoYVolverLlevaAMain()
    {
        Empezar();
        // 31 frames after the tap hold one point; while paused timeScale is 0 and 60 frames add
        // none; 10 more after resuming reach 41, past frame 36 for the second point.
        Jugar("frames 30", "click BotonPausa", "frames 60");
        Assert.True(Visible("PanelPausa"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("1", Texto("TextoScore"));
        Jugar("click BotonPausa", "frames 10");
        Assert.False(Visible("PanelPausa"));
        Assert.Equal("2", Texto("TextoScore"));
        Jugar("click BotonPausa", "click BotonVolver", "frames 1");
        Assert.Equal("Main", Engine.scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void G9_AlChocarExplotaYLuegoOfreceRevivir()
    {
        PlayerPrefs.SetInt("revives", 2);
        Empezar();
        Jugar("frames 79");
        Assert.Equal("PlayOneShot Muerte", informes.Last());
        Assert.True(Visible("Explosion"));
        Assert.False(Visible("Modelo0"));
        // The revive panel waits one second after the crash at 79: absent at 138 frames, shown at
        // 139.
        Jugar("frames 59");
        Assert.False(Visible("PanelRevivir"));
        Jugar("frames 1");
        Assert.Equal("x2", Texto("TextoRevivir"));
        Assert.True(Activo("BotonRevivir"));
    }

    [Fact]
    public void G9_ElSegundoChoqueLlevaARewards()
    {
        PlayerPrefs.SetInt("revives", 1);
        Empezar();
        // Both runs take the same three stars, so the match and the total each get 6; with no
        // earlier best, best equals the match score.
        Jugar("frames 140", "click BotonRevivir", "tap", "frames 140");
        Assert.Equal("Rewards", Engine.scene);
        Assert.Equal(6, PlayerPrefs.GetInt("estrellasPartida"));
        Assert.Equal(6, PlayerPrefs.GetInt("estrellas"));
        Assert.Equal(PlayerPrefs.GetInt("scorePartida"), PlayerPrefs.GetInt("best"));
        Assert.Equal(0, PlayerPrefs.GetInt("segunda"));
    }

    [Fact]
    public void G10_RevivirGastaUnoYVuelveAEmpezar()
    {
        PlayerPrefs.SetInt("revives", 1);
        Empezar();
        Jugar("frames 140");
        string puntos = Texto("TextoScore");
        Jugar("click BotonRevivir");
        Assert.Equal(0, PlayerPrefs.GetInt("revives"));
        Assert.False(Visible("PanelRevivir"));
        Assert.True(Visible("PanelTap"));
        Assert.True(Visible("Modelo0"));
        Assert.False(Visible("Explosion"));
        Assert.Empty(Obstaculos());
        // Reviving keeps the run's score and stars but takes every obstacle out of play.
        Assert.Equal(puntos, Texto("TextoScore"));
        Assert.Equal("3", Texto("TextoEstrellas"));
    }

    [Fact]
    public void G11_UnVideoVistoReviveSinGastar()
    {
        PlayerPrefs.SetInt("revives", 1);
        Empezar();
        Jugar("frames 140", "click BotonVideo", "frames 1");
        Assert.Equal(1, PlayerPrefs.GetInt("revives"));
        Assert.False(Visible("PanelRevivir"));
        Assert.True(Visible("PanelTap"));
        Assert.Equal(1, PlayerPrefs.GetInt("segunda"));
    }

    [Fact]
    public void G11_UnVideoSaltadoNoRevive()
    {
        Empezar();
        Jugar("ad skipped", "frames 140", "click BotonVideo", "frames 1");
        Assert.True(Visible("PanelRevivir"));
        Assert.False(Visible("PanelTap"));
    }

    [Fact]
    public void G11_SinVideoCargadoNoHayBotonVideo()
    {
        Empezar();
        Jugar("ad none", "frames 140");
        Assert.True(Visible("PanelRevivir"));
        Assert.False(Visible("BotonVideo"));
    }

    [Fact]
    public void G12_SaltarGuardaYVaARewards()
    {
        Empezar();
        Jugar("frames 140", "click BotonSkip", "frames 1");
        Assert.Equal("Rewards", Engine.scene);
        Assert.Equal(3, PlayerPrefs.GetInt("estrellasPartida"));
        // The crash at frame 79 gives 4 points at 18 frames each: 72 is the last multiple reached.
        Assert.Equal(4, PlayerPrefs.GetInt("scorePartida"));
        Assert.Equal(4, PlayerPrefs.GetInt("best"));
    }
}
