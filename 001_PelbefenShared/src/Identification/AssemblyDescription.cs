/*
 * Parses the assembly description once, in the static constructor, into static fields for
 * environment, timestamp, sprint, changeset and build. The description is split on "·": segment 0
 * is the environment, segment 1 the timestamp, and segments 2 to 4 carry numbers after a "#". The
 * properties read those fields with fallbacks such as "unknown" or 0, and the constructor also
 * joins the parts into an HTML string with links. A parse exception surfaces as a
 * TypeInitializationException on first use of the class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Pelbefen.Shared.Identification
{
    /// <summary>
    /// Provides information about the assembly, such as environment, timestamp, commit references,
    /// and build details. Extracts and exposes data embedded in the assembly description string.
    /// </summary>
    /// <remarks>
    /// The assembly description string is expected to follow a specific format, including environment,
    /// timestamp, and optional references to sprint, changeset, or build details. The class parses
    /// this string to extract and expose the relevant data in a structured format.
    /// </remarks>
    public static class AssemblyDescription
    {
        /// <summary>
        /// Built once from the parsed parts, joined by " · " with the lowercase environment first.
        /// </summary>
        private static string flavoured;
        private static string original;
        private static string environment;
        private static string timeStamp;
        private static DateTime? fixedTimeStamp;
        private static int? sprint;
        private static int? changeset;
        private static int? build;

        static AssemblyDescription()
        {
            // Assembly.Description reads the description attribute, which the project file gives
            // (<Description>); a missing description makes the split below throw on null.
            original = Assembly.Description;

            // RemoveEmptyEntries drops empty pieces, so "a··b" yields two segments;
            // whitespace-only pieces survive and trim to empty.
            string[] details = original.Split(new string[] { "·" }, StringSplitOptions.RemoveEmptyEntries);

            if (details.Length >= 2)
            {
                environment = details[0].Trim().ToLower();
                timeStamp = details[1].Trim();
                if (!string.IsNullOrEmpty(timeStamp))
                {
                    // Only a timestamp matching one of the two accepted formats is kept as
                    // fixedTimeStamp; otherwise the raw text is reported.
                    if (TryExtractTimeStamp(timeStamp, out DateTime? result))
                        fixedTimeStamp = result;
                }
            }

            if (details.Length >= 4)
            {
                // Splitting " sprint #12" on "#" gives [" sprint ", "12"], so index 1 holds the
                // number; a segment without "#" has no index 1 and throws, as does non-numeric
                // text.
                sprint = int.Parse(details[2].Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                changeset = int.Parse(details[3].Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries)[1]);
            }

            if (details.Length >= 5)
            {
                build = int.Parse(details[4].Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries)[1]);
            }

            List<string> strings = new List<string>() { environment };

            // TimeStamp falls back to "unknown" when no segment existed, so only a whitespace-only
            // timestamp segment is skipped here.
            if (!string.IsNullOrEmpty(TimeStamp)) strings.Add(TimeStamp);
            // Sprint, Changeset and Build are 0 when absent, so their links are added only for
            // parsed positive numbers.
            if (Sprint > 0) strings.Add(SprintUrlHtml(Sprint));
            if (Changeset > 0) strings.Add(ChangesetUrlHtml(Changeset));
            if (Build > 0)
            {
                strings.Add(BuildUrlHtml(Build));
                strings.Add(BadgeUrlHtml());
            }

            flavoured = string.Join(" · ", strings);
        }

        public static string Flavoured => flavoured.Trim();
        public static string Original => original.Trim();
        public static string Environment => environment ?? "unknown";
        /// <summary>
        /// Formats the parsed time in UTC as yyyy-MM-ddTHH:mm:ssZ; an unparsed timestamp is
        /// returned as written.
        /// </summary>
        public static string TimeStamp => fixedTimeStamp.HasValue ? fixedTimeStamp.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ") : (timeStamp ?? "unknown");
        public static DateTime? FixedTimeStamp => fixedTimeStamp;
        public static int Sprint => sprint ?? 0;
        public static int Changeset => changeset ?? 0;
        public static int Build => build ?? 0;

        private static bool TryExtractTimeStamp(string s, out DateTime? result)
        {
            result = null;

            if (string.IsNullOrEmpty(s)) return false;
            // Requires at least yyyyMMddTHHmmss: eight digits, a T at index 8, then six digits.
            if (s.Trim().Length < 15) return false;
            if (s[8] != 'T') return false;
            if (!int.TryParse(s.Substring(0, 8), out int _)) return false;
            if (!int.TryParse(s.Substring(9, 6), out int _)) return false;

            try
            {
                // Fifteen characters are read as local time and converted to UTC; sixteen ending
                // in Z use the Z format; any other length leaves result null and returns false.
                if (s.Trim().Length == 15) result = DateTime.ParseExact(s, "yyyyMMddTHHmmss", CultureInfo.GetCultureInfo("pl")).ToUniversalTime();
                else if (s.Trim().Length == 16 && s[15] == 'Z') result = DateTime.ParseExact(s, "yyyyMMddTHHmmssZ", CultureInfo.InvariantCulture);
            }
            catch { return false; }

            return result.HasValue;
        }

        #region AZURE DEVOPS STUFF

        private static string CompanyBaseURL => "https://devops.contoso-systems.example/DralaDex/";

        private static string SprintUrl(int id) => $"{CompanyBaseURL}_sprints/taskboard/DralaDex%20Team/DralaDex/Sprint%20{id}";
        private static string SprintUrlHtml(int id)
        {
            if (id <= 0) return $"sprint #{id}";
            return $"<a href=\"{SprintUrl(id)}\">sprint #{id}</a>";
        }

        private static string ChangesetUrl(int id) => $"{CompanyBaseURL}_versionControl/changeset/{id}";
        private static string ChangesetUrlHtml(int id)
        {
            if (id <= 0) return $"changeset #{id}";
            return $"<a href=\"{ChangesetUrl(id)}\">changeset #{id}</a>";
        }

        private static string BuildUrl(int id) => $"{CompanyBaseURL}_build/results?buildId={id}";
        private static string BuildUrlHtml(int id)
        {
            if (id <= 0) return $"build #{id}";
            return $"<a href=\"{BuildUrl(id)}\">build #{id}</a>";
        }

        private static string BadgeUrl() => CompanyBaseURL + "_apis/build/status/DralaDex";
        /// <summary>
        /// The badge image is added only together with a build link.
        /// </summary>
        private static string BadgeUrlHtml() => "<img src=\"" + BadgeUrl() + "\" alt=\"status badge\" style=\"vertical-align:top;filter:grayscale(1) opacity(.5);\">";

        #endregion

        #region OUTPUTS

        public static string ToString() => Flavoured;
        public static Dictionary<string, string> AsDictionary()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(environment)) dict.Add("environment", Environment);
            // Present when either a parsed or a raw timestamp exists; the value uses TimeStamp's
            // formatting.
            if (fixedTimeStamp != null || !string.IsNullOrEmpty(timeStamp)) dict.Add("timestamp", TimeStamp);
            if (Sprint != 0) dict.Add("sprint", Sprint.ToString());
            if (Changeset != 0) dict.Add("changeset", Changeset.ToString());
            if (Build != 0) dict.Add("build", Build.ToString());

            // Returns null instead of an empty dictionary when nothing was parsed, so callers must
            // check for null.
            return dict.Count > 0 ? dict : null;
        }

        #endregion
    }
}
