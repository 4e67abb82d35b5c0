/*
 * Passes stars that touch this trigger to the manager's EstrellaIman collection.
 */
using UnityEngine;

public class Iman : MonoBehaviour
{
    public ManagerJuego manager;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Estrella")
        {
            manager.EstrellaIman(other.gameObject);
        }
    }
}
