/*
 * Checks the Rewards scene: the run's score and stars, the buttons to Main and Game, and doubling
 * the stars with a video, where a missing or failed video must still bring the volume back.
 */
using UnityEngine;
using Xunit;

public class RewardsTests : Prueba
{
    // Una partida que choca en el frame 79 con 3 estrellas y 4 puntos.
    public RewardsTests()
    {
        Empezar();
        // 140 frames pass the crash and the revive panel; Skip then leads to Rewards, which is
        // loaded within the two frames.
        Jugar("frames 140", "click BotonSkip", "frames 2");
    }

    [Theory]
    [InlineData("VolverMenu", "Main")]
    [InlineData("BotonJugar", "Game")]
    public void R1_MuestraLaPartidaYSale(string boton, string escena)
    {
        Assert.Equal("4", Texto("Puntuacion"));
        Assert.Equal("3", Texto("Estrellas"));
        Jugar("click " + boton, "frames 1");
        Assert.Equal(escena, Engine.scene);
    }

    [Fact]
    public void R2_UnVideoVistoDoblaLasEstrellas()
    {
        Jugar("click BotonDoblar", "frames 1");
        Assert.Equal("6", Texto("Estrellas"));
        Assert.Equal(6, PlayerPrefs.GetInt("estrellas"));
        Assert.False(Activo("BotonDoblar"));
    }

    [Theory]
    [InlineData("none")]
    [InlineData("failed")]
    public void R2_UnVideoQueNoSeVeDevuelveElSonido(string anuncio)
    {
        Jugar("ad " + anuncio, "click BotonDoblar", "frames 1");
        Assert.Equal(1f, AudioListener.volume);
    }
}
