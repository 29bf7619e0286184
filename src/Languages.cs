/*
 * Publishes the most recently awakened instance statically, giving other code access to its three
 * tk2d font slots.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Languages : MonoBehaviour 
{
	public tk2dFontData[] fonts = new tk2dFontData[3];
	public static Languages instance { get; private set; }
	
	public void Awake()
	{
		instance = this;
	}
}
