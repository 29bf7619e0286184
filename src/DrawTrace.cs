/*
 * Defines no members, so adding it to an object has no effect.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawTrace : MonoBehaviour 
{
}
