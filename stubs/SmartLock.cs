// Stand-in for Google SmartLock for Passwords (Google.SmartLock): a plain stand-in, not rebuilt.
// Saving a credential succeeds at once; saving nothing fails.
using System;

namespace Google.SmartLock
{
    public interface ICredential
    {
        string Id { get; }
    }

    public enum CredentialStatus { Success, Failure }

    public class SmartLockCredentials
    {
        static SmartLockCredentials instance;

        public static SmartLockCredentials Instance => instance ??= new SmartLockCredentials();

        public void Save(ICredential credential, Action<CredentialStatus, ICredential> callback)
        {
            if (credential == null)
            {
                UnityEngine.Debug.Log("[SmartLock] save: no credential given -> Failure");
                callback?.Invoke(CredentialStatus.Failure, null);
                return;
            }
            UnityEngine.Debug.Log($"[SmartLock] saved credential {credential.Id} -> Success");
            callback?.Invoke(CredentialStatus.Success, credential);
        }
    }
}
