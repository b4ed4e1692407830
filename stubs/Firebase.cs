// Stand-in for the Firebase Unity SDK (Firebase, Firebase.Auth, Firebase.DynamicLinks,
// Firebase.Invites, Firebase.Unity.Editor): a plain stand-in, not rebuilt. Sign-in with a Google
// token succeeds at once, dynamic links are built locally, invites are only printed and counted,
// and no invite ever arrives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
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
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            UnityEngine.Debug.Log($"[Firebase] app {app.Name} database url {url}");
        }
    }
}

namespace Firebase.Auth
{
    public class Credential
    {
        public string Provider { get; }
        internal string IdToken { get; }
        internal Credential(string provider, string idToken) { Provider = provider; IdToken = idToken; }
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken) => new Credential("google.com", idToken);
    }

    public class FirebaseUser
    {
        public string UserId { get; }
        public string DisplayName { get; }
        internal FirebaseUser(string userId, string displayName) { UserId = userId; DisplayName = displayName; }
    }

    public class FirebaseAuth
    {
        static FirebaseAuth defaultInstance;
        public static FirebaseAuth DefaultInstance => defaultInstance ??= new FirebaseAuth();

        public FirebaseUser CurrentUser { get; private set; }

        /// <summary>Completes at once: a user whose id is derived from the token, or a fault when no token is given.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            string token = credential?.IdToken;
            if (string.IsNullOrEmpty(token))
            {
                UnityEngine.Debug.Log("[Firebase] sign-in refused: no token");
                return Task.FromException<FirebaseUser>(new ArgumentException("The credential has no token."));
            }
            string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token))).ToLowerInvariant();
            CurrentUser = new FirebaseUser(hash.Substring(0, 28), "LocalPlayer");
            UnityEngine.Debug.Log($"[Firebase] signed in with {credential.Provider} as {CurrentUser.DisplayName} ({CurrentUser.UserId})");
            return Task.FromResult(CurrentUser);
        }
    }
}

namespace Firebase.DynamicLinks
{
    public class AndroidParameters
    {
        public string PackageName { get; }
        public Uri FallbackUrl { get; set; }
        public int MinimumVersion { get; set; }
        public AndroidParameters(string packageName) { PackageName = packageName; }
    }

    public class IOSParameters
    {
        public string BundleId { get; }
        public IOSParameters(string bundleId) { BundleId = bundleId; }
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

        /// <summary>domain + "?link=" + the escaped link, followed by the platform and social parameters that are set.</summary>
        public Uri LongDynamicLink
        {
            get
            {
                var query = new List<(string, string)> { ("link", Link?.ToString()) };
                if (AndroidParameters != null)
                {
                    query.Add(("apn", AndroidParameters.PackageName));
                    query.Add(("afl", AndroidParameters.FallbackUrl?.ToString()));
                    if (AndroidParameters.MinimumVersion != 0) query.Add(("amv", AndroidParameters.MinimumVersion.ToString()));
                }
                if (IOSParameters != null) query.Add(("ibi", IOSParameters.BundleId));
                if (SocialMetaTagParameters != null)
                {
                    query.Add(("st", SocialMetaTagParameters.Title));
                    query.Add(("sd", SocialMetaTagParameters.Description));
                    query.Add(("si", SocialMetaTagParameters.ImageUrl?.ToString()));
                }
                string domain = DynamicLinkDomain ?? string.Empty;
                if (!domain.EndsWith("/")) domain += "/";
                string text = domain + "?" + string.Join("&", query.Where(q => q.Item2 != null).Select(q => q.Item1 + "=" + Uri.EscapeDataString(q.Item2)));
                UnityEngine.Debug.Log("[Firebase] long dynamic link " + text);
                return new Uri(text);
            }
        }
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

        static EventHandler<InviteReceivedEventArgs> inviteReceived;
        static EventHandler<EventArgs> inviteNotReceived;
        static EventHandler<InviteErrorReceivedEventArgs> errorReceived;

        /// <summary>Never raised: no invite arrives on this device.</summary>
        public static event EventHandler<InviteReceivedEventArgs> InviteReceived { add => inviteReceived += value; remove => inviteReceived -= value; }
        /// <summary>Never raised: receiving invites cannot fail here.</summary>
        public static event EventHandler<InviteErrorReceivedEventArgs> ErrorReceived { add => errorReceived += value; remove => errorReceived -= value; }

        /// <summary>As no invite came with this launch, each new listener is told so at once.</summary>
        public static event EventHandler<EventArgs> InviteNotReceived
        {
            add
            {
                inviteNotReceived += value;
                UnityEngine.Debug.Log("[Invites] no invite or deep link received on start up");
                value?.Invoke(null, EventArgs.Empty);
            }
            remove { inviteNotReceived -= value; }
        }

        public static Task<SendInviteResult> SendInviteAsync(Invite invite)
        {
            if (invite == null)
            {
                UnityEngine.Debug.Log("[Invites] send refused: no invite");
                return Task.FromException<SendInviteResult>(new ArgumentNullException(nameof(invite)));
            }
            InvitesSent++;
            string id = "standin-invite-" + InvitesSent;
            UnityEngine.Debug.Log($"[Invites] sent {id}: {invite.TitleText} | {invite.MessageText} | {invite.CallToActionText} | {invite.DeepLinkUrl}");
            return Task.FromResult(new SendInviteResult { InvitationIds = new[] { id } });
        }

        public static Task ConvertInvitationAsync(string invitationId)
        {
            UnityEngine.Debug.Log("[Invites] converted " + invitationId);
            return Task.CompletedTask;
        }
    }
}
