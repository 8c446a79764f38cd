// Stand-ins for outside code that is not Unity's engine (not the real products):
// the Google Analytics for Unity plugin (records and prints each hit, sends nothing),
// Cryptography.AES (real AES through System.Security.Cryptography), the empty namespaces
// Stores and UnityEngine.Purchasing that src/ only names in `using` directives.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    /// <summary>Every hit, e.g. "session start", "screen Main Menu", "event Calibration/Sighted".</summary>
    public List<string> hits = new List<string>();

    public void StartSession() { Hit("session start"); }
    public void LogScreen(AppViewHitBuilder builder) { Hit("screen " + builder.screenName); }
    public void LogEvent(EventHitBuilder builder) { Hit("event " + builder.eventCategory + "/" + builder.eventAction); }

    internal override void AfterClone(Func<object, object> remap) { base.AfterClone(remap); hits = new List<string>(); }

    void Hit(string hit)
    {
        hits.Add(hit);
        Engine.Print("analytics " + hit);
    }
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

        /// <summary>The inverse of Encrypt.</summary>
        public static string Decrypt(string base64, string key)
        {
            byte[] all = Convert.FromBase64String(base64);
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                var iv = new byte[16];
                Array.Copy(all, iv, 16);
                return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv));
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
