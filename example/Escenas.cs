// Las escenas Main, Game y Rewards, con los valores que pondria el editor. El arte y los
// sonidos son marcadores vacios con nombre.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Escenas
{
    /// <summary>
    /// Runs while Engine is building the scene, so no Awake or OnEnable fires until the whole
    /// method has returned. Fields can therefore be set after AddComponent and are in place when
    /// the scripts first run.
    /// </summary>
    public static void ConstruirMain()
    {
        Menu menu = Crear("Menu").AddComponent<Menu>();
        menu.camara = Crear("Camara").AddComponent<Animator>();
        menu.audio = menu.gameObject.AddComponent<AudioSource>();
        menu.sonidoGarage = Clip("Garage");
        menu.sonidoEquipar = Clip("Equipar");
        menu.sonidoCompra = Clip("Compra");

        //Naves y sus precios, la primera ya comprada
        menu.modelosNaves = new List<GameObject>();
        // Prices line up by index with modelosNaves, so the loop below must build as many ships as
        // there are prices, here three.
        menu.preciosNaves = new List<int> { 0, 1500, 3000 };
        for (int i = 0; i < 3; i++)
        {
            // Ship models are inactive roots, so they are not enabled when the scene loads.
            GameObject modelo = Crear("Nave" + i, null, 0, 0, 0, false);
            modelo.AddComponent<Animator>();
            menu.modelosNaves.Add(modelo);
        }

        Transform canvas = Crear("Canvas").transform;
        menu.estrellas = Texto("Estrellas", canvas);
        menu.best = Texto("Best", canvas);
        // BotonAtras sits directly on the canvas, so it stays clickable whichever panel is
        // showing.
        Boton("BotonAtras", canvas, menu.BotonAtras);

        Transform normal = Crear("PanelNormal", canvas).transform;
        menu.panelNormal = normal.gameObject;
        Boton("BotonJugar", normal, menu.BotonJugar);
        Boton("BotonGarage", normal, menu.BotonGarage);
        Boton("BotonOpciones", normal, menu.BotonOpciones);
        Boton("WebPage", normal, menu.WebPage);
        Boton("UrbanFighters", normal, menu.UrbanFighters);

        //Garage
        Transform garage = Crear("PanelGarage", canvas, 0, 0, 0, false).transform;
        menu.panelGarage = garage.gameObject;
        menu.flechaIzquierda = Boton("BotonIzquierda", garage, menu.BotonIzquierda).gameObject;
        menu.flechaDerecha = Boton("BotonDerecha", garage, menu.BotonDerecha).gameObject;
        menu.botonPick = Boton("BotonPick", garage, menu.BotonPick);
        // TextoComprar is a child of BotonPick, so hiding the button hides its text too.
        menu.textoComprar = Texto("TextoComprar", menu.botonPick.transform);
        Boton("BotonTienda", garage, menu.BotonTienda);

        //Tienda
        Transform tienda = Crear("PanelTienda", canvas, 0, 0, 0, false).transform;
        menu.panelTienda = tienda.gameObject;
        menu.botonIman = Boton("ComprarIman", tienda, menu.ComprarIman);
        // As with TextoComprar, each counter text is a child of its buy button.
        menu.iman = Texto("Imanes", menu.botonIman.transform);
        menu.precioIman = 300;
        menu.botonDosx = Boton("ComprarDosx", tienda, menu.ComprarDosx);
        menu.dosx = Texto("Dosx", menu.botonDosx.transform);
        menu.precioDosx = 300;
        menu.botonShield = Boton("ComprarShield", tienda, menu.ComprarShield);
        menu.shield = Texto("Shields", menu.botonShield.transform);
        menu.precioShield = 400;
        menu.botonRevive = Boton("ComprarRevive", tienda, menu.ComprarRevive);
        menu.revive = Texto("Revives", menu.botonRevive.transform);
        menu.precioRevive = 500;

        menu.panelOpciones = Crear("PanelOpciones", canvas, 0, 0, 0, false);

        //Video cada hora
        VideoTemporal video = Crear("VideoTemporal").AddComponent<VideoTemporal>();
        // The video offer and its BotonVideo start hidden, as does the reward panel.
        video.objetoVideo = Crear("OfertaVideo", canvas, 0, 0, 0, false);
        Boton("BotonVideo", video.objetoVideo.transform, video.BotonVideo);
        video.panelRecompensa = Crear("PanelRecompensa", canvas, 0, 0, 0, false);
        // VideoTemporal gets the same Text as the menu's Estrellas, so both scripts write to one
        // label.
        video.estrellas = menu.estrellas;

        Crear("Musica").AddComponent<Musica>();
        Crear("UnityAdsManager").AddComponent<UnityAdsManager>();
    }

    public static void ConstruirGame()
    {
        // The ship starts at y -6, the height of the lower obstacle blocks and of every star, so
        // those line up with it on the y axis.
        GameObject nave = Crear("Nave", null, 0, -6, 0);
        ManagerJuego juego = nave.AddComponent<ManagerJuego>();
        // The engine counts an overlap when twice the distance is below the sum of sizes on every
        // axis. Against a 2.5 block this needs |dx| and |dy| below 2.25, so a ship 3 away from a
        // block in x passes it.
        nave.AddComponent<Collider>().size = new Vector3(2, 2, 2);
        juego.nave = nave;
        juego.velocidadNave = 0.5f;
        juego.audio = nave.AddComponent<AudioSource>();
        juego.sonidoMuerte = Clip("Muerte");
        juego.sonidoIman = Clip("Iman");
        juego.sonidoEscudo = Clip("Escudo");
        juego.sonidoEstrella = Clip("Estrella");

        juego.objetosNave = new List<GameObject>();
        juego.animNaves = new List<Animator>();
        // Index i of objetosNave and animNaves is the same model, three in all as in Main.
        for (int i = 0; i < 3; i++)
        {
            GameObject modelo = Crear("Modelo" + i, nave.transform, 0, 0, 0, false);
            juego.objetosNave.Add(modelo);
            juego.animNaves.Add(modelo.AddComponent<Animator>());
        }

        juego.explosion = Crear("Explosion", nave.transform, 0, 0, 0, false);
        juego.explosion.AddComponent<ParticleSystem>().duration = 1.5f;
        juego.explosion.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;

        // Velocidad is the only effect under the ship that starts active. Modelo, Explosion, Iman,
        // DosX and Escudo all start hidden.
        juego.objetoVelocidad = Crear("Velocidad", nave.transform);
        juego.objetoVelocidad.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Velocidad" };
        AnimatedTexture velocidad = juego.objetoVelocidad.AddComponent<AnimatedTexture>();
        velocidad.fps = 12;
        velocidad.frames = new[] { new Texture2D { name = "Velocidad0" }, new Texture2D { name = "Velocidad1" }, new Texture2D { name = "Velocidad2" } };

        //Iman con un area mas ancha que la nave
        juego.objetoIman = Crear("Iman", nave.transform, 0, 0, 0, false);
        juego.objetoIman.AddComponent<Iman>().manager = juego;
        // With a star of size s in x, the magnet touches it within (14 + s) / 2 in x, against (2 +
        // s) / 2 for the ship's own box.
        juego.objetoIman.AddComponent<Collider>().size = new Vector3(14, 20, 20);
        juego.objetoDos = Crear("DosX", nave.transform, 0, 0, 0, false);
        juego.objetoShield = Crear("Escudo", nave.transform, 0, 0, 0, false);

        //Obstaculos: cada uno deja libre al menos un carril o una altura
        float[][] bloques = { new float[] { 0, -6, -3, -6 }, new float[] { 0, -6, 3, -6 }, new float[] { 0, -6, 0, 3 } };
        juego.prefabs = new List<GameObject>();
        for (int i = 0; i < bloques.Length; i++)
        {
            // Obstacles are inactive roots, so their blocks and stars take part in no contact and
            // Movible does not run while they stay switched off.
            GameObject obstaculo = Crear("Obstaculo" + i, null, 0, 0, 0, false);
            Movible movible = obstaculo.AddComponent<Movible>();
            movible.velocidad = 1;
            movible.final = -40;
            for (int j = 0; j < bloques[i].Length; j += 2)
            {
                // Each pair in bloques is one block's local x and y. Obstacle 0 puts blocks at x 0
                // and x -3, both at y -6.
                GameObject bloque = Crear("Bloque", obstaculo.transform, bloques[i][j], bloques[i][j + 1], 0);
                bloque.tag = "Obstaculo";
                bloque.AddComponent<Collider>().size = new Vector3(2.5f, 2.5f, 2);
            }
            movible.estrellas = Crear("Estrellas", obstaculo.transform).transform;
            for (int j = 0; j < 3; j++)
            {
                // Stars sit at local z -30, -20 and -10 for j 0, 1 and 2, at the ship's height of
                // -6.
                GameObject estrella = Crear("Estrella", movible.estrellas, 0, -6, -30 + 10 * j);
                estrella.tag = "Estrella";
                estrella.AddComponent<Collider>();
                estrella.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 180, 0);
            }
            juego.prefabs.Add(obstaculo);
        }

        //Suelo: saltan 220 al llegar a z -31.5
        juego.suelos = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            // Floors start at z 0, 55, 110 and 165, so a jump of 4 × 55 = 220 keeps the 55 spacing
            // between them.
            juego.suelos.Add(Crear("Suelo" + i, null, 0, -8, 55 * i));
        }

        Transform canvas = Crear("Canvas").transform;
        // PanelTap starts shown and the pause panel hidden.
        juego.panelTap = Crear("PanelTap", canvas);
        juego.panelPausa = Crear("PanelPausa", canvas, 0, 0, 0, false);
        Boton("BotonVolver", juego.panelPausa.transform, juego.BotonVolver);
        Boton("BotonPausa", canvas, juego.BotonPausa);
        juego.textoScore = Texto("TextoScore", canvas);
        juego.textoEstrellas = Texto("TextoEstrellas", canvas);

        //Powerups, sin stock no se pueden pulsar
        juego.botonIman = Boton("BotonIman", canvas, juego.BotonIman, false);
        juego.textoIman = Texto("TextoIman", juego.botonIman.transform);
        juego.textoTIman = Texto("TextoTIman", juego.botonIman.transform);
        juego.boton2 = Boton("Boton2", canvas, juego.Boton2, false);
        juego.texto2 = Texto("Texto2", juego.boton2.transform);
        juego.textoTDos = Texto("TextoTDos", juego.boton2.transform);
        juego.botonInmune = Boton("BotonInmune", canvas, juego.BotonInmune, false);
        juego.textoInmune = Texto("TextoInmune", juego.botonInmune.transform);
        juego.textoTShield = Texto("TextoTShield", juego.botonInmune.transform);

        //Revivir
        juego.panelRevivir = Crear("PanelRevivir", canvas, 0, 0, 0, false);
        // BotonRevivir starts non-interactable inside a hidden panel. A click is refused as not
        // shown until PanelRevivir is on, and as not interactable after that until a script
        // enables it.
        juego.botonRevivir = Boton("BotonRevivir", juego.panelRevivir.transform, juego.BotonRevivir, false);
        juego.textoRevivir = Texto("TextoRevivir", juego.botonRevivir.transform);
        // This BotonVideo shares its name with Main's video button. GameObject.Find returns the
        // first active match, which matters only if objects of both scenes exist at once.
        juego.botonVideo = Boton("BotonVideo", juego.panelRevivir.transform, juego.BotonVideo).gameObject;
        Boton("BotonSkip", juego.panelRevivir.transform, juego.BotonSkip);

        Crear("WorldCurver").AddComponent<WorldCurver>();
    }

    public static void ConstruirRewards()
    {
        Rewards rewards = Crear("Rewards").AddComponent<Rewards>();
        Transform canvas = Crear("Canvas").transform;
        rewards.puntuacion = Texto("Puntuacion", canvas);
        rewards.estrellas = Texto("Estrellas", canvas);
        // Rewards' BotonJugar shares its name with the one in Main, which is destroyed when
        // Rewards loads unless its root is kept.
        Boton("VolverMenu", canvas, rewards.VolverMenu);
        Boton("BotonJugar", canvas, rewards.BotonJugar);
        rewards.botonVideo = Boton("BotonDoblar", canvas, rewards.BotonDoblar);
    }

    /// <summary>
    /// Parenting comes before localPosition so x, y and z are relative to padre. SetActive(true) on
    /// a new object changes nothing, and SetActive(false) during building only prunes coroutines,
    /// since Enable waits until the build is over.
    /// </summary>
    private static GameObject Crear(string nombre, Transform padre = null, float x = 0, float y = 0, float z = 0, bool activo = true)
    {
        GameObject objeto = new GameObject(nombre);
        objeto.transform.SetParent(padre);
        objeto.transform.localPosition = new Vector3(x, y, z);
        objeto.SetActive(activo);
        return objeto;
    }

    private static Text Texto(string nombre, Transform padre)
    {
        return Crear(nombre, padre).AddComponent<Text>();
    }

    private static Button Boton(string nombre, Transform padre, System.Action accion, bool interactuable = true)
    {
        Button boton = Crear(nombre, padre).AddComponent<Button>();
        boton.interactable = interactuable;
        // Click in Anfitrion invokes this listener only while the button is active and
        // interactable.
        boton.onClick.AddListener(accion);
        return boton;
    }

    private static AudioClip Clip(string nombre)
    {
        return new AudioClip { name = nombre };
    }
}
