/*
 * Defines an empty PropertyAttribute for marking serialized fields; it carries no data or logic of
 * its own.
 */
using UnityEngine;

public class ShowOnlyAttribute : PropertyAttribute
{

}
