/*
 * Moves the object toward negative z by velocidad on each Mover call, not scaled by frame time,
 * and reports when z reaches final. Restaurar reactivates every child of estrellas.
 */
using UnityEngine;

public class Movible : MonoBehaviour
{
    public float velocidad;
    public float final;

    public Transform estrellas;

    public void AsignarVelocidad(int v)
    {
        velocidad = v;
    }

    //Devuelve true cuando ha llegado al final
    public bool Mover()
    {
        // Mover returns true on the first call that brings z to final or below it.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - velocidad);

        if (transform.position.z <= final)
        {
            return true;
        }

        return false;
    }

    public void Restaurar()
    {
        foreach (Transform estrella in estrellas)
            estrella.gameObject.SetActive(true);
    }
}
