// Stand-in for the Android Native plug-in's GooglePlayConnection (Google Play Games sign-in):
// Connect signs in at once as a local player and reports success; Disconnect signs out.
using System;
using UnityEngine;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	/// Raised with the outcome of every Connect.
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	private static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	/// Whether the player is signed in.
	public static GPConnectionState State
	{
		get { return state; }
	}

	public void Connect()
	{
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("GooglePlayConnection", "Connected as the local player");
		ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_GamesActivityResultCodes.RESULT_OK));
	}

	public void Disconnect()
	{
		state = GPConnectionState.STATE_DISCONNECTED;
		Debug.Log("GooglePlayConnection", "Disconnected");
	}
}
