/*
 * Checks the visual effect scripts one at a time, each on objects made by a throwaway scene and
 * driven by Engine's frame loop. xUnit makes a new instance per test, so the constructor's
 * Engine.Reset clears the global state first; Escena registers a builder under "Prueba" and loads
 * it, and Frames steps the loop. The expected counts take 60 frames as one second: 90 degrees a
 * second gives 90 after 60 frames.
 */
using System;
using UnityEngine;
using Xunit;

// Los efectos, en objetos como los tiene una escena, movidos por el bucle de frames.
public class EfectosTests
{
    public EfectosTests()
    {
        Engine.Reset();
    }

    private static void Escena(Action construir)
    {
        Engine.RegisterScene("Prueba", construir);
        Engine.LoadScene("Prueba");
    }

    private static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void E1_LaExplosionSeApagaAlAcabarSusParticulas(bool soloDesactivar)
    {
        GameObject explosion = null;
        // The lambda runs when the scene is built, so explosion is only set from then on.
        Escena(() =>
        {
            explosion = new GameObject("Explosion");
            explosion.AddComponent<ParticleSystem>().duration = 1f;
            explosion.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = soloDesactivar;
        });
        // With a duration of 1 second, 55 frames are still inside it and 65 are past it.
        Frames(55);
        Assert.True(explosion.activeSelf);
        Frames(10);
        // Comparing with null separates the two modes: the object must be destroyed when only
        // deactivating is off, and kept but switched off when it is on.
        Assert.Equal(soloDesactivar, explosion != null);
        Assert.False(explosion != null && explosion.activeSelf);
    }

    [Fact]
    public void E2_LaEstrellaGiraASuRitmoPorSegundo()
    {
        CFX_AutoRotate giro = null;
        Escena(() =>
        {
            giro = new GameObject("Estrella").AddComponent<CFX_AutoRotate>();
            giro.rotation = new Vector3(0, 90, 0);
        });
        Frames(60);
        Assert.Equal(90f, giro.transform.eulerAngles.y, 0.1f);
    }

    [Fact]
    public void E3_LosFotogramasPasanPorElMaterialCompartido()
    {
        Material material = new Material();
        Texture2D[] fotogramas = { new Texture2D(), new Texture2D(), new Texture2D() };
        Escena(() =>
        {
            GameObject velocidad = new GameObject("Velocidad");
            velocidad.AddComponent<MeshRenderer>().sharedMaterial = material;
            AnimatedTexture animada = velocidad.AddComponent<AnimatedTexture>();
            animada.fps = 10;
            animada.frames = fotogramas;
        });
        // A 10 fps cambia cada 6 frames: en los frames 1, 7, 13 y 19 vuelve al primero.
        Frames(5);
        Assert.Same(fotogramas[0], material.GetTexture("_MainTex"));
        Frames(5);
        Assert.Same(fotogramas[1], material.GetTexture("_MainTex"));
        Frames(12);
        Assert.Same(fotogramas[0], material.GetTexture("_MainTex"));
    }

    [Fact]
    public void E4_LaCurvaDelMundoLlegaALosShaders()
    {
        Escena(() => new GameObject("WorldCurver").AddComponent<WorldCurver>().curveStrength = 0.05f);
        Frames(1);
        Assert.Equal(0.05f, Shader.GetGlobalFloat("_CurveStrength"));
    }
}
