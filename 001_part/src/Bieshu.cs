/*
 * A Structure subclass that adds nothing beyond an empty Start.
 */
using UnityEngine;

public class Bieshu : Structure 
{
    void Start()
    {
    }

}
