/*
 * Signs the local user in through the VoxelBusters NativePlugins game services, logs the outcome,
 * and records whether the services are available once the callback runs. A private method asks for
 * external authentication credentials and, when they arrive, passes the Android server auth code
 * to Firebase_M.Ins.loginWithGoogle.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;
using VoxelBusters.NativePlugins.LocalUser;
using VoxelBusters.Utility;

public class GameLogin : MonoBehaviour
{
	public static GameLogin Ins;

	void Start()
	{
		// Ins is set in Start, not Awake, so it stays null during every other component's Awake.
		Ins = this;
	}
		
	public void auth()
	{
        Debug.Log("Sign-In Init");
		NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => 
			{
				if(_success)
				{
    				Debug.Log("Sign-In Successfully");
					Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
				}
				else
				{
					Debug.Log("Sign-In Failed with error "+_error);
				}

				// Updated on both success and failure, but only once the callback runs; until then
				// it stays false.
				_isAvailable = NPBinding.GameServices.IsAvailable();
			});
	}

	private bool _isAvailable = false;

	private void LoadExternalAuthenticationCredentials()
	{
		Debug.Log("Sending request to Load External Auth Credentials.");

		NPBinding.GameServices.LoadExternalAuthenticationCredentials(
			(_credentials, _error) => 
				{
					Debug.Log("LoadExternalAuthenticationCredentials Finished");
					Debug.Log("LoadExternalAuthenticationCredentials Result" + string.Format("Error= {0}.", _error.GetPrintableString()));
					// Firebase login is tried only when credentials came back, whatever the error
					// value was.
					if(_credentials != null)
					{
						Firebase_M.Ins.loginWithGoogle(_credentials.AndroidCredentials.ServerAuthCode);
					}
				}
		);
	}
}
