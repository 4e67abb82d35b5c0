using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// El estado del motor es global: las pruebas van de una en una.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Cada prueba empieza en Main, como el jugador, con las ordenes del ejemplo.
public abstract class Prueba
{
    protected List<string> informes = new List<string>();

    protected Prueba()
    {
        Anfitrion.Iniciar();
        Engine.OnReport = informes.Add;
    }

    protected static void Jugar(params string[] ordenes)
    {
        foreach (string orden in ordenes)
        {
            Anfitrion.Ejecutar(orden);
        }
    }

    // Entra en Game y empieza la partida con un tap.
    protected static void Empezar()
    {
        Jugar("click BotonJugar", "frames 1", "tap", "frames 1");
    }

    protected static string Texto(string nombre)
    {
        return GameObject.Find(nombre).GetComponent<Text>().text;
    }

    protected static bool Visible(string nombre)
    {
        return GameObject.Find(nombre) != null;
    }

    protected static bool Activo(string boton)
    {
        return GameObject.Find(boton).GetComponent<Button>().interactable;
    }
}
