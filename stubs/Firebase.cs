// Stand-in for the Firebase Unity SDK (Firebase, Firebase.Auth, Firebase.DynamicLinks,
// Firebase.Invites, Firebase.Unity.Editor): a plain stand-in, not rebuilt. Sign-in with a Google
// token succeeds at once, dynamic links are built locally, invites are only printed and counted,
// and no invite ever arrives.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseApp
    {
        static FirebaseApp defaultInstance;
        public static FirebaseApp DefaultInstance => defaultInstance ??= new FirebaseApp("[DEFAULT]");

        public string Name { get; }
        FirebaseApp(string name) { Name = name; }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>
        /// Only prints the URL; the SDK's call stores it on the app as the database URL used when
        /// running in the editor.
        /// </summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            UnityEngine.Debug.Log($"[Firebase] app {app.Name} database url {url}");
        }
    }
}

namespace Firebase.Auth
{
    public class Credential { }

    public static class GoogleAuthProvider
    {
        /// <summary>
        /// Both tokens are ignored and every credential is the same empty object, while the SDK
        /// builds the credential from the tokens it is given.
        /// </summary>
        public static Credential GetCredential(string idToken, string accessToken) => new Credential();
    }

    public class FirebaseUser
    {
        /// <summary>
        /// Every user has this fixed id and name in the stub; the SDK's user carries the signed-in
        /// account's own values.
        /// </summary>
        public string UserId => "local-player-1";
        public string DisplayName => "LocalPlayer";
    }

    public class FirebaseAuth
    {
        static FirebaseAuth defaultInstance;
        public static FirebaseAuth DefaultInstance => defaultInstance ??= new FirebaseAuth();

        /// <summary>Completes at once with the local player.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            UnityEngine.Debug.Log("[Firebase] signed in with Google as LocalPlayer");
            return Task.FromResult(new FirebaseUser());
        }
    }
}

namespace Firebase.DynamicLinks
{
    public class AndroidParameters
    {
        public Uri FallbackUrl { get; set; }
        public int MinimumVersion { get; set; }
        /// <summary>
        /// The package name is dropped here; in the SDK it names the Android app that the link
        /// opens.
        /// </summary>
        public AndroidParameters(string packageName) { }
    }

    public class IOSParameters
    {
        public IOSParameters(string bundleId) { }
    }

    public class SocialMetaTagParameters
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public Uri ImageUrl { get; set; }
    }

    public class DynamicLinkComponents
    {
        public Uri Link { get; }
        public string DynamicLinkDomain { get; }
        public AndroidParameters AndroidParameters { get; set; }
        public IOSParameters IOSParameters { get; set; }
        public SocialMetaTagParameters SocialMetaTagParameters { get; set; }

        public DynamicLinkComponents(Uri link, string dynamicLinkDomain) { Link = link; DynamicLinkDomain = dynamicLinkDomain; }

        /// <summary>domain + "?link=" + the escaped link.</summary>
        public Uri LongDynamicLink => new Uri(DynamicLinkDomain + "?link=" + Uri.EscapeDataString(Link.ToString()));
    }
}

namespace Firebase.Invites
{
    public class Invite
    {
        public string TitleText { get; set; }
        public string MessageText { get; set; }
        public string CallToActionText { get; set; }
        public Uri DeepLinkUrl { get; set; }
    }

    public class SendInviteResult
    {
        public IEnumerable<string> InvitationIds { get; internal set; }
    }

    public class InviteReceivedEventArgs : EventArgs
    {
        public string InvitationId { get; set; }
        public Uri DeepLink { get; set; }
    }

    public class InviteErrorReceivedEventArgs : EventArgs
    {
        public string ErrorMessage { get; set; }
    }

    public static class FirebaseInvites
    {
        /// <summary>Invites sent since launch (for tests).</summary>
        public static int InvitesSent;

        /// <summary>Never raised: no invite arrives on this device.</summary>
        public static event EventHandler<InviteReceivedEventArgs> InviteReceived { add { } remove { } }
        /// <summary>Never raised: receiving invites cannot fail here.</summary>
        public static event EventHandler<InviteErrorReceivedEventArgs> ErrorReceived { add { } remove { } }

        /// <summary>As no invite came with this launch, each new listener is told so at once.</summary>
        public static event EventHandler<EventArgs> InviteNotReceived
        {
            add
            {
                UnityEngine.Debug.Log("[Invites] no invite or deep link received on start up");
                value(null, EventArgs.Empty);
            }
            remove { }
        }

        public static Task<SendInviteResult> SendInviteAsync(Invite invite)
        {
            InvitesSent++;
            string id = "standin-invite-" + InvitesSent;
            UnityEngine.Debug.Log($"[Invites] sent {id}: {invite.TitleText} | {invite.MessageText} | {invite.CallToActionText} | {invite.DeepLinkUrl}");
            return Task.FromResult(new SendInviteResult { InvitationIds = new[] { id } });
        }

        public static Task ConvertInvitationAsync(string invitationId) => Task.CompletedTask;
    }
}
