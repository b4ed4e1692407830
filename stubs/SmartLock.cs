// Stand-in for Google SmartLock for Passwords (Google.SmartLock): a plain stand-in, not rebuilt.
// Saving keeps the given credential in memory; saving nothing fails.
using System;

namespace Google.SmartLock
{
    public interface ICredential
    {
        string Id { get; }
        string Name { get; }
    }

    public enum CredentialStatus { Success, Failure }

    public class SmartLockCredentials
    {
        static SmartLockCredentials instance;
        static ICredential saved;

        public static SmartLockCredentials Instance => instance ??= new SmartLockCredentials();

        /// <summary>The credential last saved, or null (for tests).</summary>
        public static ICredential SavedCredential => saved;

        public void Save(ICredential credential, Action<CredentialStatus, ICredential> callback)
        {
            if (credential == null)
            {
                UnityEngine.Debug.Log("[SmartLock] save: no credential given -> Failure");
                callback?.Invoke(CredentialStatus.Failure, null);
                return;
            }
            saved = credential;
            UnityEngine.Debug.Log($"[SmartLock] saved credential {credential.Id} -> Success");
            callback?.Invoke(CredentialStatus.Success, credential);
        }
    }
}
