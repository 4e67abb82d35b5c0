/*
 * Keeps one music object alive across scene loads: the first instance is kept and later copies
 * destroy their own GameObject.
 */
using UnityEngine;

public class Musica : MonoBehaviour
{
    private static Musica instancia;

    void Start()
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
    }

    void Update()
    {
        
    }
}
