// Hace de anfitrion en lugar de Unity: registra las escenas, carga Main y lee las ordenes del
// jugador, una por linea: frames, tap, key, swipe, click, ad y show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public static class Anfitrion
{
    /// <summary>
    /// Reads commands until standard input ends, where ReadLine gives null. A number that fails to
    /// parse in frames or swipe throws FormatException and prints as an unknown command, while any
    /// other exception ends the program.
    /// </summary>
    public static void Main()
    {
        Engine.OnReport = Console.WriteLine;
        Iniciar();
        string linea;
        while ((linea = Console.ReadLine()) != null)
        {
            try
            {
                Ejecutar(linea);
            }
            catch (FormatException)
            {
                Console.WriteLine("Unknown command: " + linea);
            }
        }
    }

    public static void Iniciar()
    {
        // Reset comes first so that calling Iniciar again starts from an empty engine. The three
        // scenes must be registered before LoadScene, which looks the builder up by name.
        Engine.Reset();
        Engine.RegisterScene("Main", Escenas.ConstruirMain);
        Engine.RegisterScene("Game", Escenas.ConstruirGame);
        Engine.RegisterScene("Rewards", Escenas.ConstruirRewards);
        Engine.LoadScene("Main");
    }

    public static void Ejecutar(string linea)
    {
        string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The key joins the word and its count of arguments, so "frames 10" gives "frames/1". A
        // known word with too many or too few arguments, or an empty line, falls to default.
        string orden = p.Length > 0 ? p[0] + "/" + (p.Length - 1) : "";
        switch (orden)
        {
            case "frames/1":
                // A count of zero or less runs no frame.
                for (int i = int.Parse(p[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
                break;
            case "tap/0":
                Engine.Touch(0, TouchPhase.Began, new Vector2(0, 0));
                break;
            case "key/1":
                Engine.Key(p[1]);
                break;
            case "swipe/4":
                // All four numbers are parsed before either touch is queued, so a bad number
                // leaves the input queue as it was.
                Vector2 hasta = new Vector2(float.Parse(p[3]), float.Parse(p[4]));
                Engine.Touch(0, TouchPhase.Began, new Vector2(float.Parse(p[1]), float.Parse(p[2])));
                // The Began touch lands on the next frame and the Ended touch on the frame after.
                Engine.Touch(1, TouchPhase.Ended, hasta);
                break;
            case "click/1":
                Click(p[1]);
                break;
            // Any other word after ad fails the when test and falls to default.
            case "ad/1" when "watched skipped failed none".Split(' ').Contains(p[1]):
                Monetization.adLoaded = p[1] != "none";
                // Both watched and none give Finished; none differs only in leaving no ad loaded.
                Monetization.result = p[1] == "skipped" ? ShowResult.Skipped : p[1] == "failed" ? ShowResult.Failed : ShowResult.Finished;
                break;
            case "show/0":
                Console.WriteLine("Scene " + Engine.scene);
                // Only root objects start a tree, and Mostrar prints their children indented below
                // them.
                foreach (GameObject objeto in Engine.Objects)
                {
                    if (objeto.transform.parent == null)
                    {
                        Mostrar(objeto.transform, "");
                    }
                }
                break;
            default:
                Console.WriteLine("Unknown command: " + linea);
                break;
        }
    }

    // Como en Unity, solo un boton activo e interactuable recibe el click.
    private static void Click(string nombre)
    {
        // Find only returns objects active in the hierarchy. A button under a hidden panel, or an
        // active object without a Button, is therefore reported as not shown.
        Button boton = GameObject.Find(nombre)?.GetComponent<Button>();
        if (boton == null || !boton.interactable)
        {
            Console.WriteLine("Click refused: " + nombre + (boton == null ? " is not shown" : " is not interactable"));
            return;
        }
        boton.onClick.Invoke();
    }

    private static void Mostrar(Transform t, string sangria)
    {
        // An inactive object hides its whole subtree, children included.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        string linea = sangria + t.gameObject.name + " " + t.position;
        Text texto = t.GetComponent<Text>();
        Button boton = t.GetComponent<Button>();
        Animator animator = t.GetComponent<Animator>();
        MeshRenderer render = t.GetComponent<MeshRenderer>();
        linea += texto != null ? " text \"" + texto.text + "\"" : "";
        linea += boton != null ? (boton.interactable ? " button on" : " button off") : "";
        linea += animator != null && animator.state != null ? " animation " + animator.state : "";
        // A material without a main texture leaves the word texture followed by an empty name.
        linea += render != null ? " texture " + render.sharedMaterial.GetTexture("_MainTex")?.name : "";
        // Rotation is printed only when its text differs from (0, 0, 0).
        linea += t.eulerAngles.ToString() != "(0, 0, 0)" ? " rotation " + t.eulerAngles : "";
        Console.WriteLine(linea);
        foreach (Transform hijo in t)
        {
            Mostrar(hijo, sangria + "  ");
        }
    }
}
