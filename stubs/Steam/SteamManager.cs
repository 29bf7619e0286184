// Stand-in for Steamworks.NET's SteamManager: there is no Steam client here, so it is never
// initialized.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized
	{
		get { return false; }
	}
}
