/*
 * Reads a stored CSV file through the API and returns the column names from its first line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Services.DataFileImport;

public class CSVDataFileImport : DataFileImportBase
{
    public CSVDataFileImport(Guid dataFileId, ApiContext apiContext) : base(dataFileId, apiContext) { }

    public override async Task<List<string>> GetDataFileHeaders()
    {
        string data = string.Empty;
        var fileResponse = await this.apiContext.FileResources.GetAsync(this.dataFileId);
        using (var fileStream = await fileResponse.GetContentStream())
        {
            using (var streamReader = new System.IO.StreamReader(fileStream))
            {
                data = streamReader.ReadToEnd();
            }
        }

        // Splits on CR or LF, takes the first line and splits it on commas or semicolons, so
        // "a;b,c" gives a, b, c; an empty file gives a single empty name.
        return [.. data.Split(['\r', '\n']).FirstOrDefault().Split([',',';'])];
    }
}
