/*
 * Signs the local player in and out of the native game service and mirrors the result on a
 * connection toggle and two leaderboard buttons. AndroidToggleConnection picks Logout or Login
 * from IsConnected, and a successful sign-in also asks GooglePlay to load data. ShowLeaders opens
 * the all-time leaderboard view.
 */
using UnityEngine;
using renbelix.ui;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;
using UnityEngine.SocialPlatforms;


public class ServicesM : MonoBehaviour
{
	public static ServicesM Ins;


	[Header( "Buttons" )]
	public CustomToggle googlePlayBtn;
	public CustomButton leadersBtn;
	public CustomButton leadersBtnRes;

	/// <summary>
	/// Shared callback for the leaderboard view; it only logs that the view closed and ignores the
	/// error string.
	/// </summary>
	static GameServices.GameServiceViewClosed leaderboardViewClosed = ( string _error ) => {
		UnityEngine.Debug.Log( "Leaderboard view dismissed." );
	};
	
	void Awake()
	{
		Ins = this;
	}
	
	void Start()
	{

	}
	
	public void Login()
	{	
		Debug.Log( "ServicesM - Login" );
		// An already authenticated player skips the authenticate call; IsConnected has then
		// already set the buttons to connected.
		if ( IsConnected() == true ) return;

		NPBinding.GameServices.LocalUser.Authenticate( ( bool _success, string _error ) => {
			if ( _success ) {
				Debug.Log( "ServicesM - Sign-In Successfully" );
				OnPlayerConnected();
				GooglePlay.Ins.LoadData();
			} else {
				Debug.Log( "ServicesM - Sign-In Failed with error " + _error );
				OnPlayerDisconnected();
			}
		});
	}
	
	public void Logout()
	{
		Debug.Log( "ServicesM - Logout" );
		NPBinding.GameServices.LocalUser.SignOut( ( bool _success, string _error ) => {
			if ( _success ) {
				Debug.Log( "ServicesM - Local user is signed out successfully!" );
				OnPlayerDisconnected();
			} else {
				Debug.Log( "ServicesM - Request to signout local user failed." );
			}
		});
	}
	
	/// <summary>
	/// Besides returning the state, this switches the buttons to connected whenever the user is
	/// authenticated, but it never sets them to disconnected.
	/// </summary>
	public bool IsConnected()
	{
		if ( NPBinding.GameServices.LocalUser.IsAuthenticated == true ) {
			OnPlayerConnected();
		}
		
		return NPBinding.GameServices.LocalUser.IsAuthenticated;
	}
	
	public void OnPlayerConnected()
	{
		Debug.Log( "ServicesM - OnPlayerConnected" );
		googlePlayBtn.setOn();
		leadersBtn.setInteractable( true );
		leadersBtnRes.setInteractable( true );
	}
	
	
	public void OnPlayerDisconnected()
	{
		Debug.Log( "ServicesM - OnPlayerDisconnected" );
		googlePlayBtn.setOff();
		leadersBtn.setInteractable( false );
		leadersBtnRes.setInteractable( false );
	}

	/// <summary>
	/// Disables only the two leaderboard buttons and leaves the connection toggle as it is.
	/// </summary>
	public void TurnOffLeaders()
	{
		leadersBtn.setInteractable( false );
		leadersBtnRes.setInteractable( false );
	}
	
	public void AndroidToggleConnection()
	{
		Debug.Log( "ServicesM - AndroidToggleConnection" );
		if (IsConnected())
		{
			Logout();
		}else
		{
			Login();
		}	
	}

	public void ReportAchievement( string id )
	{
	}
	
	public void ReportLeaderboard( int score )
	{
	}
	
	public void ShowLeaders()
	{
		NPBinding.GameServices.ShowLeaderboardUIWithGlobalID( string.Empty, eLeaderboardTimeScope.ALL_TIME, leaderboardViewClosed );
	}
}
