/*
 * Holds point lists for holes; the list-taking constructor keeps the caller's list rather than
 * copying it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hole
{
    public List<Vector3> list;

    public Hole()
    {
        list = new List<Vector3>();
    }

    public Hole(List<Vector3> list)
    {
        this.list = list;
    }
}

public class Hple1
{
    public List<Vector2> list;
}
