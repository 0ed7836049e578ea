/*
 * Holds an animal's lock flag, top speed and stamina as plain fields.
 */
using UnityEngine;

public class Animal : MonoBehaviour
{
    public bool isLocked;
    public float maxSpeed;
    public float stamina;
}
