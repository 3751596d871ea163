/*
 * Imports vulnerability records from gzip-compressed yearly JSON feeds into the database and skips
 * any CVE ID that is already stored. DownloadAllAsync loads the stored IDs into a set and resumes
 * from a saved year. It then works forward to the current year, stops at the first feed that
 * fails, and finally imports the modified and recent feeds. DownloadAndImportAsync streams,
 * decompresses and parses one feed, builds a record with scores and CPE matches for each new CVE,
 * and commits in batches. The shared ID set must be filled by DownloadAllAsync before
 * DownloadAndImportAsync runs.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.VulnerabilitiesBase;
using Pelbefen.Shared;
using System.IO.Compression;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Extensions.VulnerabilitiesBase;

public class VulnerabilitiesImporter
{
    private DAOContext context;
    /// <summary>
    /// Holds IDs already stored plus every ID added during this run, so a CVE listed in several
    /// feeds is inserted only once.
    /// </summary>
    private HashSet<string> existingCves;
    /// <summary>
    /// This is only the default first feed year; a stored year replaces it.
    /// </summary>
    public int startYear = 2002;
    public string urlToDownload = "https://nvd.nist.gov/feeds/json/cve/2.0/";
    public VulnerabilitiesImporter(DAOContext _context)
    {
        context = _context;
    }

    

    public async Task DownloadAllAsync()
    {
        List<string> existingRaw = await context.VulnerabilitiesCveRecordRepository.GetAllCveId();
        existingCves = new HashSet<string>(existingRaw);
        int currentYear = DateTime.UtcNow.Year;
        // When this key has a non-empty value, it is the year to resume from; a non-numeric value
        // makes int.Parse throw.
        var lastUpdatedDate = await context.LooseData.GetValueByKeyAsync(LooseDataOwner.VulnerabilitiesBaseUpdater, "vulnerabilities last updated year");
        if (lastUpdatedDate != "")
        {
            // Caps a stored year that lies in the future; for example, stored 2026 with a current
            // year of 2025 starts at 2025.
            startYear = Math.Min(int.Parse(lastUpdatedDate), currentYear);
        }

        for (int year = startYear; year <= currentYear; year++)
        {
            string filename = $"nvdcve-2.0-{year}.json";
            string url = urlToDownload + filename + ".gz";

            // A failed year ends the whole run, so the modified and recent feeds are skipped too.
            // The stored year is not advanced, so the next run retries that year.
            if (!await DownloadAndImportAsync(url))
                return;


            // Stores year + 1, not year, except for the current year, which is stored as is so it is
            // read again: after importing 2023 the key holds "2024", which becomes startYear on the next run.
            await context.LooseData.SetValueByKeyAsync(LooseDataOwner.VulnerabilitiesBaseUpdater, "vulnerabilities last updated year",
                Math.Min(year + 1, currentYear).ToString());
            // Persists the advanced year key; the records themselves were already committed inside
            // DownloadAndImportAsync.
            await context.CommitAsync();
            
        }

        // The results of these two imports are ignored, and they run only when every yearly feed
        // succeeded.
        await DownloadAndImportAsync(urlToDownload + "nvdcve-2.0-modified.json.gz");
        await DownloadAndImportAsync(urlToDownload + "nvdcve-2.0-recent.json.gz");
    }

    private async Task<bool> DownloadAndImportAsync(string url)
    {
#pragma warning disable
        // Turns change detection off for the bulk inserts and keeps the previous setting so it can
        // be restored on both the success and failure paths.
        var old_state = context.SetAutoDetectChanges(false);
#pragma warning restore
        try
        {
            using var http = new HttpClient();
            http.Timeout = TimeSpan.FromMinutes(5);

            // The token bounds both the request and the JSON parsing, while the client timeout
            // only bounds the HTTP call.
            using var cts = new CancellationTokenSource(TimeSpan.FromMinutes(5));

            await using var stream = await http.GetStreamAsync(url, cts.Token);
            await using var gzip = new GZipStream(stream, CompressionMode.Decompress);

            using JsonDocument doc = await JsonDocument.ParseAsync(gzip, cancellationToken: cts.Token);

            JsonElement root = doc.RootElement;
            // A feed without this property throws, and the catch below turns that into a false
            // result.
            JsonElement items = root.GetProperty("vulnerabilities");

            int count = 0;

            foreach (var item in items.EnumerateArray())
            {
                JsonElement cve = item.GetProperty("cve");

                string cveId = cve.GetProperty("id").GetString();
                if (existingCves.Contains(cveId))
                    continue;

                string description = "";
                if (cve.TryGetProperty("descriptions", out var descs))
                {
                    foreach (var d in descs.EnumerateArray())
                    {
                        // Keeps only the first English description; if there is none, the
                        // description stays empty.
                        if (d.GetProperty("lang").GetString() == "en")
                        {
                            description = d.GetProperty("value").GetString();
                            break;
                        }
                    }
                }

                DateTime? published = null;
                DateTime? lastModified = null;

                if (cve.TryGetProperty("published", out var pub))
                    published = pub.GetDateTime();

                if (cve.TryGetProperty("lastModified", out var lm))
                    lastModified = lm.GetDateTime();

                double? cvss31 = null;
                double? cvss30 = null;
                double? cvss2 = null;
                string severity = "";

                // Reads only one metric version, preferring v3.1, then v3.0, then v2, and uses
                // only each array's first entry. At most one score is set, and a v2-only record
                // keeps an empty severity.
                if (cve.TryGetProperty("metrics", out var metrics))
                {
                    if (metrics.TryGetProperty("cvssMetricV31", out var v31))
                    {
                        var d = v31[0];
                        cvss31 = d.GetProperty("cvssData").GetProperty("baseScore").GetDouble();
                        severity = d.GetProperty("cvssData").GetProperty("baseSeverity").GetString();
                    }
                    else if (metrics.TryGetProperty("cvssMetricV30", out var v30))
                    {
                        var d = v30[0];
                        cvss30 = d.GetProperty("cvssData").GetProperty("baseScore").GetDouble();
                        severity = d.GetProperty("cvssData").GetProperty("baseSeverity").GetString();
                    }
                    else if (metrics.TryGetProperty("cvssMetricV2", out var v2))
                    {
                        var d = v2[0];
                        cvss2 = d.GetProperty("cvssData").GetProperty("baseScore").GetDouble();
                    }
                }

                var cveEntity = new VulnerabilitiesCveRecord
                {
                    CveId = cveId,
                    Description = description,
                    CvssV31Score = cvss31,
                    CvssV30Score = cvss30,
                    CvssV2Score = cvss2,
                    Severity = severity,
                    Published = published,
                    LastModified = lastModified
                };

                // Attaches every cpeMatch entry from every node of every configuration to the
                // record.
                if (cve.TryGetProperty("configurations", out var configs))
                {
                    foreach (var configuration in configs.EnumerateArray())
                    {
                        if (configuration.TryGetProperty("nodes", out var nodes))
                        {
                            foreach (var node in nodes.EnumerateArray())
                            {
                                if (node.TryGetProperty("cpeMatch", out var matches))
                                {
                                    foreach (var match in matches.EnumerateArray())
                                    {
                                        string cpe = match.GetProperty("criteria").GetString();

                                        (string vendor, string product, string version) = ParseCpe(cpe);

                                        cveEntity.VulnerabilitiesCpes.Add(new VulnerabilitiesCpeMatch()
                                        {
                                            Cpe23Uri = cpe,
                                            Vendor = vendor,
                                            Product = product,
                                            Version = version,
                                            VersionStartIncluding = match.TryGetProperty("versionStartIncluding", out var vs) ? vs.GetString() : "",
                                            VersionEndExcluding = match.TryGetProperty("versionEndExcluding", out var ve) ? ve.GetString() : "",
                                            Vulnerable = match.TryGetProperty("vulnerable", out var vuln) && vuln.GetBoolean()
                                        });
                                    }
                                }
                            }
                        }
                    }
                }

                await context.VulnerabilitiesCveRecordRepository.AddAsync(cveEntity);
                existingCves.Add(cveId);
                // Counts only records that were added; for example, 1200 new CVEs trigger commits
                // at 500 and 1000, and the final commit saves the last 200.
                if (++count % 500 == 0)
                    await context.CommitAsync();
                    
            }

            await context.CommitAsync();

            // Restored here as well because the success path returns before the shared restore
            // below.
            context.SetAutoDetectChanges(old_state);

            return true;
        }
        catch (Exception)
        {
            //exception is not logged because the caller handles a failed download, e.g. when the file is not found.
        }

        // Reached only after an exception; any batches committed before it remain stored.
        context.SetAutoDetectChanges(old_state);

        return false;
    }

    /// <summary>
    /// Splits on colons and takes fields 3 to 5, so "cpe:2.3:a:x:y:1.0:*" yields ("x", "y", "1.0").
    /// A string with fewer than six fields yields three nulls.
    /// </summary>
    private static (string vendor, string product, string version) ParseCpe(string cpe)
    {
        // cpe:2.3:a:{vendor}:{product}:{version}:...
        var parts = cpe.Split(':');
        if (parts.Length < 6)
            return (null, null, null);

        return (parts[3], parts[4], parts[5]);
    }

}
