/*
 * Starts each test in Main, as Prueba does, and checks the menu: counters read from preferences,
 * the garage with its camera, arrows and ship buying, the shop, options and back, links, the
 * hourly video offer, and the objects that outlive a trip to Game. Clicks are checked at once,
 * while a key or a scene load gets a frame first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Prueba
{
    [Fact]
    public void M1_ElMenuMuestraEstrellasRecordYNaveEquipada()
    {
        // naves lists the owned ships; ship 2 is owned and equipped, so the garage shows it with
        // PICK, and Main clears segunda.
        PlayerPrefs.SetInt("estrellas", 100);
        PlayerPrefs.SetInt("best", 50);
        PlayerPrefs.SetInt("naveActual", 2);
        PlayerPrefs.SetString("naves", "0,2");
        PlayerPrefs.SetInt("segunda", 1);
        Jugar("frames 1", "click BotonGarage");
        Assert.Equal("100", Texto("Estrellas"));
        Assert.Equal("50", Texto("Best"));
        Assert.True(Visible("Nave2"));
        Assert.False(Visible("Nave0"));
        Assert.Equal("PICK", Texto("TextoComprar"));
        Assert.Equal(0, PlayerPrefs.GetInt("segunda"));
    }

    [Fact]
    public void M2_ElGarageMueveLaCamaraYMuestraLasFlechas()
    {
        Jugar("frames 1", "click BotonGarage");
        Assert.Equal("IdaCamara", GameObject.Find("Camara").GetComponent<Animator>().state);
        Assert.False(Visible("PanelNormal"));
        // Ship 0 is the first, so only the right arrow shows; with naves unset it still counts as
        // owned.
        Assert.False(Visible("BotonIzquierda"));
        Assert.True(Visible("BotonDerecha"));
        Assert.Equal("PICK", Texto("TextoComprar"));
        Assert.Contains("PlayOneShot Garage", informes);
    }

    [Fact]
    public void M3_LasFlechasCambianDeNaveYSeOcultanEnLosExtremos()
    {
        PlayerPrefs.SetInt("estrellas", 2000);
        Jugar("frames 1", "click BotonGarage", "click BotonDerecha");
        Assert.True(Visible("Nave1"));
        // Ship 1 costs 1500, within 2000 stars; ship 2 at 3000 is not, and being last it hides the
        // right arrow.
        Assert.Equal("1500", Texto("TextoComprar"));
        Assert.True(Activo("BotonPick"));
        Jugar("click BotonDerecha");
        Assert.Equal("3000", Texto("TextoComprar"));
        Assert.False(Activo("BotonPick"));
        Assert.False(Visible("BotonDerecha"));
        Jugar("click BotonIzquierda", "click BotonIzquierda");
        Assert.True(Visible("Nave0"));
        Assert.Equal("PICK", Texto("TextoComprar"));
        Assert.False(Visible("BotonIzquierda"));
    }

    [Fact]
    public void M3_UnaFlechaOcultaNoCambiaDeNave()
    {
        Jugar("frames 1", "click BotonGarage", "click BotonIzquierda");
        Assert.True(Visible("Nave0"));
    }

    [Fact]
    public void M4_PickCompraLaNaveYDespuesLaEquipa()
    {
        PlayerPrefs.SetInt("estrellas", 2000);
        Jugar("frames 1", "click BotonGarage", "click BotonDerecha", "click BotonPick");
        // 2000 - 1500 leaves 500; buying appends 1 to naves but keeps ship 0 equipped until the
        // second Pick.
        Assert.Equal(500, PlayerPrefs.GetInt("estrellas"));
        Assert.Equal("0,1", PlayerPrefs.GetString("naves"));
        Assert.Equal("PICK", Texto("TextoComprar"));
        Assert.Equal(0, PlayerPrefs.GetInt("naveActual"));
        Jugar("click BotonPick");
        Assert.Equal(1, PlayerPrefs.GetInt("naveActual"));
        // Skip(1) drops the garage sound reported on entering it, leaving the buy and equip sounds
        // in order.
        Assert.Equal(new[] { "PlayOneShot Compra", "PlayOneShot Equipar" }, informes.Skip(1));
    }

    [Fact]
    public void M5_LaTiendaMuestraElStockYVende()
    {
        PlayerPrefs.SetInt("estrellas", 350);
        PlayerPrefs.SetInt("revives", 2);
        Jugar("frames 1", "click BotonGarage", "click BotonTienda");
        Assert.Equal("x2", Texto("Revives"));
        Assert.True(Activo("ComprarIman"));
        Assert.False(Activo("ComprarShield"));
        // Stars go from 350 to 50, so a magnet costs 300 and a second one is out of reach, as the
        // shield already was.
        Jugar("click ComprarIman");
        Assert.Equal(1, PlayerPrefs.GetInt("imanes"));
        Assert.Equal("x1", Texto("Imanes"));
        Assert.Equal("50", Texto("Estrellas"));
        Assert.False(Activo("ComprarIman"));
    }

    [Fact]
    public void M5_UnBotonDeCompraFueraDeLasEstrellasNoVende()
    {
        PlayerPrefs.SetInt("estrellas", 350);
        Jugar("frames 1", "click BotonGarage", "click BotonTienda", "click ComprarShield");
        // A click on the disabled shield button changes neither stock nor stars.
        Assert.Equal(0, PlayerPrefs.GetInt("shields"));
        Assert.Equal(350, PlayerPrefs.GetInt("estrellas"));
    }

    [Fact]
    public void M6_OpcionesAbreSuPanel()
    {
        Jugar("frames 1", "click BotonOpciones");
        Assert.True(Visible("PanelOpciones"));
    }

    [Fact]
    public void M7_AtrasCierraCadaPanelYEnElPrincipalVaAlFondo()
    {
        Jugar("frames 1", "click BotonOpciones", "click BotonAtras");
        Assert.False(Visible("PanelOpciones"));
        // Escape in the shop takes the player back to the garage once a frame has read the key.
        Jugar("click BotonGarage", "click BotonTienda", "key escape", "frames 1");
        Assert.True(Visible("PanelGarage"));
        Jugar("click BotonDerecha", "click BotonAtras");
        Assert.True(Visible("PanelNormal"));
        // Backing out of the garage shows the equipped ship again, not the one browsed to.
        Assert.True(Visible("Nave0"));
        Assert.False(Visible("Nave1"));
        Assert.Equal("VueltaCamara", GameObject.Find("Camara").GetComponent<Animator>().state);
        Jugar("click BotonAtras");
        // string.Join formats the bool argument, hence True.
        Assert.Contains("Android com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)", informes);
    }

    [Fact]
    public void M8_LosEnlacesAbrenSusURL()
    {
        Jugar("frames 1", "click WebPage", "click UrbanFighters");
        // Exact equality also shows that the link clicks report nothing else, such as a sound.
        Assert.Equal(new[] { "OpenURL https://evbevan.example", "OpenURL https://play.google.com/store/apps/details?id=com.EvbeVan.UrbanFighters" }, informes);
    }

    [Fact]
    public void M9_JugarCargaGame()
    {
        Jugar("frames 1", "click BotonJugar", "frames 1");
        Assert.Equal("Game", Engine.scene);
    }

    [Fact]
    public void M10_ElVideoDeCadaHoraDa2000Estrellas()
    {
        Jugar("frames 119");
        // With no date saved the offer appears around two seconds in: hidden at 119 frames, shown
        // at 121.
        Assert.False(Visible("OfertaVideo"));
        Jugar("frames 2", "click BotonVideo", "frames 1");
        Assert.False(Visible("OfertaVideo"));
        Assert.True(Visible("PanelRecompensa"));
        Assert.Equal("2000", Texto("Estrellas"));
        // fecha holds when the reward was taken; the theory below shows the offer comes back once
        // that is over an hour old.
        Assert.True(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("fecha")) < TimeSpan.FromMinutes(1));
    }

    [Theory]
    [InlineData(-59, "watched", false)]
    [InlineData(-61, "watched", true)]
    [InlineData(-61, "none", false)]
    public void M10_LaOfertaEsperaUnaHoraYUnVideoCargado(int minutos, string anuncio, bool mostrada)
    {
        // One minute either side of the hour decides the offer, and with no video loaded it stays
        // hidden.
        PlayerPrefs.SetString("fecha", DateTime.Now.AddMinutes(minutos).ToString());
        Jugar("ad " + anuncio, "frames 121");
        Assert.Equal(mostrada, Visible("OfertaVideo"));
    }

    // Main se carga de nuevo al volver de Game.
    private static void VolverAMain()
    {
        Jugar("frames 1");
        Empezar();
        Jugar("click BotonPausa", "click BotonVolver", "frames 1");
        Assert.Equal("Main", Engine.scene);
    }

    [Fact]
    public void M11_LaMusicaSigueYLaSegundaSeDestruye()
    {
        Musica musica = GameObject.Find("Musica").GetComponent<Musica>();
        VolverAMain();
        Jugar("frames 1");
        // After Main loads again, only the Musica taken from the first Main remains; the new
        // scene's copy is gone.
        Assert.Equal(new[] { musica }, Engine.Objects.Select(o => o.GetComponent<Musica>()).Where(m => m != null));
    }

    [Fact]
    public void M12_ElGestorDeAnunciosEsUnoYAvisaDeUnVideoVistoUnaVez()
    {
        UnityAdsManager anuncios = UnityAdsManager.GetInstancia();
        VolverAMain();
        Assert.Equal(new[] { anuncios }, Engine.Objects.Select(o => o.GetComponent<UnityAdsManager>()).Where(m => m != null));
        Assert.Same(anuncios, UnityAdsManager.GetInstancia());
        Jugar("click BotonJugar", "frames 1");
        Assert.True(anuncios.VideoCargado());
        anuncios.MostrarRecompensa();
        Jugar("frames 1");
        // The video-watched flag reads true once and is cleared by that read.
        Assert.True(anuncios.GetVideoVisto());
        Assert.False(anuncios.GetVideoVisto());
        // The sound is back at full volume after the video.
        Assert.Equal(1f, AudioListener.volume);
    }
}
