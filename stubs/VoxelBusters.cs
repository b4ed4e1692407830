// Stand-in for VoxelBusters Cross Platform Native Plugins (NPBinding: UI dialogs, sharing, game
// services, cloud services): a plain stand-in, not rebuilt. Sign-in succeeds at once as a local
// player, dialogs wait for the host to answer them, share views close at once, and the cloud is a
// local JSON file.
//
// The class GameServices lives in the global namespace: the game needs both a namespace
// VoxelBusters.NativePlugins.GameServices (GameLogin imports it) and a type reachable as
// GameServices.GameServiceViewClosed from a file importing VoxelBusters.NativePlugins (ServicesM),
// and C# forbids a class and a namespace of one name in the same namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;
using VoxelBusters.NativePlugins.LocalUser;
using VoxelBusters.NativePlugins.UI;

public class GameServices
{
    public delegate void GameServiceViewClosed(string _error);

    static NPLocalUser localUser;
    public NPLocalUser LocalUser => localUser ??= new NPLocalUser();

    public bool IsAvailable() => true;

    /// <summary>Prints the best scores kept by Social (all boards when the id is empty) and closes at once.</summary>
    public void ShowLeaderboardUIWithGlobalID(string id, eLeaderboardTimeScope scope, GameServiceViewClosed callback)
    {
        UnityEngine.Debug.Log($"[GameServices] leaderboard {(string.IsNullOrEmpty(id) ? "(all)" : id)} {scope}: {Social.DescribeScores(id)}");
        callback?.Invoke(null);
    }

    public void LoadExternalAuthenticationCredentials(Action<ExternalAuthenticationCredentials, string> callback) { }
}

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string s) => s ?? string.Empty;
    }
}

namespace VoxelBusters.NativePlugins.GameServices
{
    public class AndroidExternalAuthCredentials
    {
        public string ServerAuthCode { get; }
    }

    public class ExternalAuthenticationCredentials
    {
        public AndroidExternalAuthCredentials AndroidCredentials { get; }
    }
}

namespace VoxelBusters.NativePlugins.LocalUser
{
    /// <summary>The game-services view of the one local player; its state is LocalSignIn's.</summary>
    public class NPLocalUser
    {
        public bool IsAuthenticated => LocalSignIn.SignedIn;

        public void Authenticate(Action<bool, string> callback)
        {
            LocalSignIn.SignIn();
            UnityEngine.Debug.Log("[GameServices] signed in as " + LocalSignIn.UserName);
            callback?.Invoke(true, null);
        }

        public void SignOut(Action<bool, string> callback)
        {
            LocalSignIn.SignOut();
            UnityEngine.Debug.Log("[GameServices] signed out");
            callback?.Invoke(true, null);
        }
    }
}

namespace VoxelBusters.NativePlugins.UI
{
    /// <summary>
    /// Native alert dialogs. One dialog at a time is pending until the host answers it with
    /// NativeUI.Answer(buttonText); a new dialog replaces a pending one.
    /// </summary>
    public class NativeUI
    {
        static string pendingTitle, pendingMessage;
        static string[] pendingButtons;
        static Action<string> pendingOnClose;

        public static bool HasPendingDialog => pendingButtons != null;
        public static string PendingTitle => pendingTitle;
        public static string PendingMessage => pendingMessage;
        /// <summary>A copy of the pending dialog's button texts, or null when none is pending.</summary>
        public static string[] PendingButtons => (string[])pendingButtons?.Clone();

        /// <summary>Presses the pending dialog's button with this text (exact match first, then ignoring case).</summary>
        public static bool Answer(string buttonText)
        {
            if (pendingButtons == null)
            {
                UnityEngine.Debug.Log($"[Dialog] cannot answer {buttonText}: no dialog pending");
                return false;
            }
            string button = pendingButtons.FirstOrDefault(b => string.Equals(b, buttonText, StringComparison.Ordinal))
                         ?? pendingButtons.FirstOrDefault(b => string.Equals(b, buttonText, StringComparison.OrdinalIgnoreCase));
            if (button == null)
            {
                UnityEngine.Debug.Log($"[Dialog] cannot answer {buttonText}: the buttons are {string.Join(" / ", pendingButtons)}");
                return false;
            }
            Action<string> onClose = pendingOnClose;
            pendingTitle = pendingMessage = null;
            pendingButtons = null;
            pendingOnClose = null;
            UnityEngine.Debug.Log("[Dialog] answered " + button);
            onClose?.Invoke(button);
            return true;
        }

        public void ShowAlertDialogWithSingleButton(string title, string message, string button, Action<string> onClose)
            => Open(title, message, new[] { button }, onClose);

        public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, Action<string> onClose)
            => Open(title, message, buttons ?? new string[0], onClose);

        public void SetPopoverPointAtLastTouchPosition() { }

        static void Open(string title, string message, string[] buttons, Action<string> onClose)
        {
            if (pendingButtons != null) UnityEngine.Debug.Log($"[Dialog] replaces pending dialog '{pendingTitle}'");
            pendingTitle = title;
            pendingMessage = message;
            pendingButtons = (string[])buttons.Clone();
            pendingOnClose = onClose;
            UnityEngine.Debug.Log($"[Dialog] {title} | {message} | buttons: {string.Join(" / ", buttons)}");
        }
    }
}

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { ALL_TIME }
    public enum eShareResult { CLOSED }

    public static class NPBinding
    {
        static NativeUI ui;
        static Sharing sharing;
        static global::GameServices gameServices;
        static CloudServices cloudServices;

        public static NativeUI UI => ui ??= new NativeUI();
        public static Sharing Sharing => sharing ??= new Sharing();
        public static global::GameServices GameServices => gameServices ??= new global::GameServices();
        public static CloudServices CloudServices => cloudServices ??= new CloudServices();
    }

    public interface IShareView { }

    /// <summary>Common part of the share composers: a text and an optional image.</summary>
    public abstract class ShareComposer : IShareView
    {
        public string Text { get; set; }
        public Texture2D Image { get; private set; }
        internal abstract string Kind { get; }
        internal virtual string Link => null;
        public void AttachImage(Texture2D image) { Image = image; }
    }

    public class FBShareComposer : ShareComposer { internal override string Kind => "Facebook"; }
    public class TwitterShareComposer : ShareComposer { internal override string Kind => "Twitter"; }

    public class SocialShareSheet : ShareComposer
    {
        public string URL { get; set; }
        internal override string Kind => "Share sheet";
        internal override string Link => URL;
    }

    public class Sharing
    {
        /// <summary>Prints what would be shared and closes the view at once.</summary>
        public void ShowView(IShareView composer, Action<eShareResult> onFinish)
        {
            // The share view takes the player out of the app, which pauses; closing it resumes the app.
            Player.ApplicationPause(true);
            if (composer is ShareComposer c)
            {
                string image = c.Image == null ? "no image" : $"image {c.Image.width}x{c.Image.height}";
                UnityEngine.Debug.Log($"[Share] {c.Kind}: {c.Text} ({image}){(string.IsNullOrEmpty(c.Link) ? "" : " " + c.Link)}");
            }
            else
                UnityEngine.Debug.Log("[Share] nothing to share");
            onFinish?.Invoke(eShareResult.CLOSED);
            Player.ApplicationPause(false);
        }
    }

    /// <summary>Key-value cloud store kept in a JSON file of its own (FilePath).</summary>
    public class CloudServices
    {
        /// <summary>The file standing in for the cloud; set by the host.</summary>
        public static string FilePath;

        static Dictionary<string, string> Values()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public string GetString(string key)
        {
            Values().TryGetValue(key, out string value);
            UnityEngine.Debug.Log($"[Cloud] read {key}: {(value == null ? "none" : value.Length + " chars")}");
            return value;
        }

        public void SetString(string key, string value)
        {
            Dictionary<string, string> values = Values();
            values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            UnityEngine.Debug.Log($"[Cloud] saved {key} ({value.Length} chars)");
        }
    }
}
