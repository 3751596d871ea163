/*
 * Parses a release notes file into versions in file order: a header line opens a version, and
 * later non-blank lines add changes to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Pelbefen.Releases
{
    public class PelbefenRelease
    {
        public static List<PelbefenVersion> GetAll()
        {
            var lines = File.ReadAllLines($@"{Path.Combine("../Pelbefen.VersionInformations", "releases.txt")}", Encoding.UTF8);
            var result = new List<PelbefenVersion>();
            PelbefenVersion current = null;
            foreach (var l in lines)
            {
                if (l.ToLower().StartsWith("data:"))
                {
                    // A header needs a slash with the date before it and the version after it, or
                    // parts[1] throws.
                    var parts = l.Split('/');
                    var date = parts[0].Replace("data:", "").Replace("Data:", "").Trim();
                    current = new PelbefenVersion(parts[1].Replace("wersja:", "").Replace("Wersja:", "").Trim(), date);
                    result.Add(current);
                }
                else if (!string.IsNullOrWhiteSpace(l))
                {
                    string[] words = l.Split('\t');
                    string lastWord = words.LastOrDefault();
                    // Keeps only the last tab-separated field; lines before the first header are
                    // skipped because current is still null.
                    current?.AddChange(new PelbefenChange(lastWord));
                }
            }
            return result;
        }
    }
}
