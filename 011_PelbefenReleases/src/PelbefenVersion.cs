/*
 * Models one release as a version string, a release date and a growable list of changes, filled
 * through chainable add methods.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Releases
{
    public class PelbefenVersion
    {
        /// <summary>
        /// Creates the empty change list; the other constructors chain here, so adding works right
        /// after construction.
        /// </summary>
        public PelbefenVersion()
        {
            Changes = new List<PelbefenChange>();
        }
        public PelbefenVersion(string version, string releaseDate) : this()
        {
            Version = version;
            // Expects day.month.year with one- or two-digit day and month; any other shape throws
            // a FormatException.
            ReleaseDate = DateTime.ParseExact(releaseDate, "d.M.yyyy", null);
        }

        public PelbefenVersion(string version, DateTime releaseDate) : this()
        {
            Version = version;
            ReleaseDate = releaseDate;
        }

        public DateTime ReleaseDate { get; set; }
        public string Version { get; set; }
        public List<PelbefenChange> Changes { get; set; }

        public PelbefenVersion AddChanges(params PelbefenChange[] changes)
        {
            this.Changes.AddRange(changes);
            return this;
        }

        public PelbefenVersion AddChange(PelbefenChange changes)
        {
            this.Changes.Add(changes);
            return this;
        }
    }
}
