// Stand-ins for outside code that is not Unity's engine (not the real products):
// the Google Analytics for Unity plugin (prints each hit, sends nothing),
// Cryptography.AES (real AES through System.Security.Cryptography), the empty namespaces
// Stores and UnityEngine.Purchasing that src/ only names in `using` directives.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() { Hit("session start"); }
    public void LogScreen(AppViewHitBuilder builder) { Hit("screen " + builder.screenName); }
    public void LogEvent(EventHitBuilder builder) { Hit("event " + builder.eventCategory + "/" + builder.eventAction); }

    void Hit(string hit) { Engine.Print("analytics " + hit); }
}

public class AppViewHitBuilder
{
    public string screenName;
    public AppViewHitBuilder SetScreenName(string name) { screenName = name; return this; }
}

public class EventHitBuilder
{
    public string eventCategory, eventAction;
    public EventHitBuilder SetEventCategory(string category) { eventCategory = category; return this; }
    public EventHitBuilder SetEventAction(string action) { eventAction = action; return this; }
}

namespace Cryptography
{
    public static class AES
    {
        /// <summary>AES-256-CBC, key = SHA-256 of the key string, a random IV before the cipher text, Base64.</summary>
        public static string Encrypt(string text, string key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.GenerateIV();
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                var all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }
    }
}

namespace Stores
{
    internal static class Placeholder { }
}

namespace UnityEngine.Purchasing
{
    internal static class Placeholder { }
}
