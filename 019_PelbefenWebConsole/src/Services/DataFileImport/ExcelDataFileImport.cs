/*
 * Reads a stored spreadsheet through the API with ExcelDataReader and returns the cell values of
 * its first row as column names.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ExcelDataReader;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Services.DataFileImport;

public class ExcelDataFileImport : DataFileImportBase
{
    public ExcelDataFileImport(Guid dataFileId, ApiContext apiContext) : base(dataFileId, apiContext) { }

    public override async Task<List<string>> GetDataFileHeaders()
    {
        var headers = new List<string>();
        var response = await apiContext.FileResources.GetAsync(dataFileId);
        // Makes code page encodings available to the reader before it opens the stream.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        using var stream = await response.GetContentStream();
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        using var reader = ExcelReaderFactory.CreateReader(stream);
        // The return sits inside the first Read, so only the first row of the first sheet that has
        // a row is used. Empty sheets are passed over through NextResult, and an empty cell gives
        // a null entry.
        do
        {
            while (reader.Read())
            {
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    headers.Add(reader.GetValue(i)?.ToString());
                }
                return headers;
            }
            
        } while (reader.NextResult());

        return headers;
    }
}
