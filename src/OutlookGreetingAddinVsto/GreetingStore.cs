/*
 * Keeps the address-to-greeting list as a JSON array in greetings.json under the roaming
 * application-data folder. Load and Save share one lock, and both pass entries through Clean. The
 * list therefore holds trimmed, lower-cased, unique addresses in sorted order. FindGreeting reads
 * the file anew on each call and falls back to an entry whose address is "default".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace OutlookGreetingAddinVsto
{
    [DataContract]
    public sealed class GreetingEntry
    {
        /// <summary>
        /// The JSON keys are "email" and "greeting", independent of the property names.
        /// </summary>
        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "greeting")]
        public string Greeting { get; set; }
    }

    internal static class GreetingStore
    {
        private static readonly object Sync = new object();
        private static readonly string Folder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "OutlookGreetingAddin");

        internal static readonly string FilePath = Path.Combine(Folder, "greetings.json");

        /// <summary>
        /// A missing file gives an empty list. A read or parse error is logged and also gives an
        /// empty list, so callers cannot tell it apart from an empty store.
        /// </summary>
        internal static List<GreetingEntry> Load()
        {
            lock (Sync)
            {
                try
                {
                    if (!File.Exists(FilePath))
                    {
                        return new List<GreetingEntry>();
                    }

                    using (var stream = File.OpenRead(FilePath))
                    {
                        var serializer = new DataContractJsonSerializer(typeof(List<GreetingEntry>));
                        var result = serializer.ReadObject(stream) as List<GreetingEntry> ?? new List<GreetingEntry>();
                        return Clean(result);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Anredenliste konnte nicht gelesen werden.", ex);
                    return new List<GreetingEntry>();
                }
            }
        }

        /// <summary>
        /// The list is first written to a uniquely named temp file, then swapped in with
        /// File.Replace, or moved into place when no file exists yet. Errors propagate to the
        /// caller. The finally block removes any temp file left behind by a failed write or swap.
        /// </summary>
        internal static void Save(IEnumerable<GreetingEntry> entries)
        {
            lock (Sync)
            {
                Directory.CreateDirectory(Folder);

                var cleaned = Clean(entries ?? Enumerable.Empty<GreetingEntry>());
                var temp = FilePath + "." + Guid.NewGuid().ToString("N") + ".tmp";
                try
                {
                    using (var stream = File.Create(temp))
                    {
                        var serializer = new DataContractJsonSerializer(typeof(List<GreetingEntry>));
                        serializer.WriteObject(stream, cleaned);
                        stream.Flush();
                    }

                    if (File.Exists(FilePath))
                    {
                        File.Replace(temp, FilePath, null);
                    }
                    else
                    {
                        File.Move(temp, FilePath);
                    }
                }
                finally
                {
                    if (File.Exists(temp))
                    {
                        File.Delete(temp);
                    }
                }
            }
        }

        /// <summary>
        /// A null or blank address yields null without reading the file. An address with no entry
        /// yields the greeting of the "default" entry, or null when that is missing too.
        /// </summary>
        internal static string FindGreeting(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }

            var normalized = Normalize(email);
            var entries = Load();
            var match = entries.FirstOrDefault(x => string.Equals(x.Email, normalized, StringComparison.OrdinalIgnoreCase));
            if (match != null) return match.Greeting;

            var fallback = entries.FirstOrDefault(x => string.Equals(x.Email, "default", StringComparison.OrdinalIgnoreCase));
            return fallback != null ? fallback.Greeting : null;
        }

        internal static string Normalize(string email)
        {
            return (email ?? string.Empty).Trim().ToLowerInvariant();
        }

        private static List<GreetingEntry> Clean(IEnumerable<GreetingEntry> entries)
        {
            return entries
                .Where(x => x != null && !string.IsNullOrWhiteSpace(x.Email) && !string.IsNullOrWhiteSpace(x.Greeting))
                .Select(x => new GreetingEntry
                {
                    Email = Normalize(x.Email),
                    Greeting = x.Greeting.Trim()
                })
                .GroupBy(x => x.Email, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.Last())
                .OrderBy(x => x.Email, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
