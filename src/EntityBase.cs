/*
 * Empty Unity component base with no behaviour of its own.
 */
using netDxf;
using UnityEngine;

public class EntityBase : MonoBehaviour
{

}
