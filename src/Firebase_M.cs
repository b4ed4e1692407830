/*
 * Connects the game to Firebase. Start takes the default auth instance and subscribes three invite
 * handlers, which OnDestroy removes again. loginWithGoogle exchanges a Google ID token for a
 * Firebase user and stores it in currentUser; createDynamicLink then folds that user's id into a
 * long dynamic link, which it only logs. SendInvite sends a localized invitation, and
 * HandleSentInvite and HandleConversionResult log the outcome of the asynchronous calls. Incoming
 * invites are converted when they carry an invitation id. auth is null until Start has run, so
 * loginWithGoogle only works after Start.
 */
using Firebase;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.DynamicLinks;
using UnityEngine.SceneManagement;
using Firebase.Unity.Editor;
using Firebase.Invites;

public class Firebase_M : MonoBehaviour {

	public string googleIdToken;

  FirebaseAuth auth;
  /// <summary>
  /// Points to the last Firebase_M to run Awake; a second instance in a scene would replace it.
  /// </summary>
  public static Firebase_M Ins;

  void Awake () {
  	Ins = this;
  }

  void Start () {
  	auth = FirebaseAuth.DefaultInstance;

    // Handlers are attached here and detached in OnDestroy so the static FirebaseInvites events do
    // not call into a destroyed object.
    FirebaseInvites.InviteReceived += OnInviteReceived;
    FirebaseInvites.InviteNotReceived += OnInviteNotReceived;
    FirebaseInvites.ErrorReceived += OnErrorReceived;
  }

  void OnDestroy () {
    FirebaseInvites.InviteReceived -= OnInviteReceived;
    FirebaseInvites.InviteNotReceived -= OnInviteNotReceived;
    FirebaseInvites.ErrorReceived -= OnErrorReceived;
  }

  void Update(){
  }

  Firebase.Auth.FirebaseUser currentUser;

  public void initCloudSave(){
		// Applies this database URL to the default Firebase app for runs inside the Unity editor.
		FirebaseEditorExtensions.SetEditorDatabaseUrl (
			FirebaseApp.DefaultInstance, "https://YOUR-PROJECT-ID.firebaseio.com/");
  }

  /// <summary>
  /// Despite the name, this only builds and logs a dynamic link; the invitation itself is sent by
  /// SendInvite.
  /// </summary>
  public void sendInvite(){
  	createDynamicLink();
  }

  // Dynamic Link ------------------------------

  private DynamicLinkComponents CreateDynamicLinkComponents(){
      var components = new DynamicLinkComponents(
        new System.Uri("https://google.com/abc"),
        "https://YOUR-LINK-DOMAIN.app.goo.gl/"
      )
      {
        AndroidParameters = new AndroidParameters("com.BribeRio.SwipeCasters")
        {
          FallbackUrl = new Uri("https://mysite/fallback"), // Set to a fallback URI      
          MinimumVersion = 12
        },
        // Thumbnail information for social media posts
        SocialMetaTagParameters = new SocialMetaTagParameters
        {
          Title = "My App!",
          Description = "My app is awesome!",
          ImageUrl = new Uri("https://mysite.com/someimage.jpg")
        }
      };

      return components;

  }

   public void createDynamicLink(){
   		Debug_M.Log("createDynamicLink 1");

	    // The invitedby query carries the signed-in user's id; before loginWithGoogle has
	    // succeeded (currentUser is assigned nowhere else) the link goes without it.
	    var components = new DynamicLinkComponents(
	      new System.Uri("https://play.google.com/store/" + (currentUser != null ? "?invitedby=" + currentUser.UserId : "")),
	      "https://YOUR-LINK-DOMAIN.app.goo.gl/"
	    )
	    {
	      IOSParameters = new IOSParameters("com.example.ios"),
	      AndroidParameters = new AndroidParameters("com.BribeRio.SwipeCasters")
	    };

	    // The long link is assembled from the components above; it is only written to the log and
	    // not returned.
	    String dynLink = components.LongDynamicLink.ToString();
	    Debug_M.Log("Dynamic Link: " + dynLink);
	}

	// Firebase Auth ------------------------------

	//google sign in
	public void loginWithGoogle(string _tokenId) {
	  Debug_M.Log("Firebase Login with google");
	  // Passes the token as the ID token, with an empty access token.
	  Credential credential = Firebase.Auth.GoogleAuthProvider.GetCredential(_tokenId, string.Empty);
	  // The continuation may run off Unity's main thread and only logs and assigns currentUser;
	  // cancellation and failure return early and leave any earlier user in place.
	  auth.SignInWithCredentialAsync(credential).ContinueWith(task => {
	    if (task.IsCanceled) {
	      Debug.LogError("SignInWithCredentialAsync was canceled.");
	      return;
	    }
	    if (task.IsFaulted) {
	      Debug.LogError("SignInWithCredentialAsync encountered an error: " +
	        task.Exception);
	      return;
	    }

	    currentUser = task.Result;
	    Debug.LogFormat("User signed in successfully: {0} ({1})",
	        currentUser.DisplayName, currentUser.UserId);
	  });
	}

	public void SendInvite()
	{
		Debug_M.Log("Sending an invitation...");

	    // Title, message and call-to-action text come from whichever language LocalizationManager
	    // has loaded when this is called.
	    Invite kInvite = new Invite() {
	      TitleText                 = LocalizationManager.Ins.GetLocalizedValue(LocKeys.INVITE_TITLE_TEXT),
	      MessageText               = LocalizationManager.Ins.GetLocalizedValue(LocKeys.INVITE_MESSAGE_TEXT),
	      CallToActionText          = LocalizationManager.Ins.GetLocalizedValue(LocKeys.INVITE_CALL_TO_ACTION),
	      DeepLinkUrl               = new Uri("http://google.com/abc"),
	    };
	    // HandleSentInvite receives the task whether it completes, faults or is cancelled.
	    FirebaseInvites.SendInviteAsync(kInvite).ContinueWith(HandleSentInvite);
	}

	void HandleSentInvite(Task<SendInviteResult> sendTask) {
	  if (sendTask.IsCanceled) {
         Debug_M.Log("Invitation canceled.");
	  } else if (sendTask.IsFaulted) {
         Debug_M.Log("Invitation encountered an error:");
         Debug_M.Log(sendTask.Exception.ToString());
	  } else if (sendTask.IsCompleted) {
		// InvitationIds is copied into a List only to count it, then enumerated again for the
		// per-id log lines.
		Debug_M.Log("SendInvite: " + new List<string>(sendTask.Result.InvitationIds).Count + " invites sent successfully.");
	    foreach (string id in sendTask.Result.InvitationIds) {
		  Debug_M.Log("SendInvite: Invite code: " + id);
	    }
	  }
	}

	void OnInviteReceived(object sender, InviteReceivedEventArgs e)
	{
	  // Conversion is requested only when the event carries an invitation id; a deep link alone is
	  // just logged.
	  if (e.InvitationId != string.Empty) {
	    Debug_M.Log("Invite received: Invitation ID: " + e.InvitationId);

	    FirebaseInvites.ConvertInvitationAsync(e.InvitationId).ContinueWith(
	        HandleConversionResult);
	  }
	  if (e.DeepLink.ToString() != string.Empty) {
	    Debug_M.Log("Invite received: Deep Link: " + e.DeepLink);
	  }
	}

	void HandleConversionResult(Task convertTask) {
		if (convertTask.IsCanceled) {
		  Debug_M.Log("Conversion canceled.");
		} else if (convertTask.IsFaulted) {
		  Debug_M.Log("Conversion encountered an error:");
		  Debug_M.Log(convertTask.Exception.ToString());
		} else if (convertTask.IsCompleted) {
		  Debug_M.Log("Conversion completed successfully!");
	      Debug_M.Log("ConvertInvitation: Successfully converted invitation");
	  }
	}

	/// <summary>
	/// Raised when the app starts without an incoming invite or deep link; it only logs.
	/// </summary>
	void OnInviteNotReceived(object sender, EventArgs e)
	{
	    UnityEngine.Debug.Log("No Invite or Deep Link received on start up");
	}

	void OnErrorReceived(object sender, InviteErrorReceivedEventArgs e)
	{
	    UnityEngine.Debug.LogError("Error occurred received the invite: " + e.ErrorMessage);
	}


}
