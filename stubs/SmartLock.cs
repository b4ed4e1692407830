// Stand-in for Google SmartLock for Passwords (Google.SmartLock): a plain stand-in, not rebuilt.
// The game saves no credential, and saving nothing fails.
using System;

namespace Google.SmartLock
{
    public interface ICredential { }

    public enum CredentialStatus { Failure }

    public class SmartLockCredentials
    {
        static SmartLockCredentials instance;

        public static SmartLockCredentials Instance => instance ??= new SmartLockCredentials();

        public void Save(ICredential credential, Action<CredentialStatus, ICredential> callback)
        {
            UnityEngine.Debug.Log("[SmartLock] save: no credential given -> Failure");
            callback(CredentialStatus.Failure, null);
        }
    }
}
