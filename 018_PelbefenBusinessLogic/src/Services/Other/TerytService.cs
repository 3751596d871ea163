/*
 * Loads a spreadsheet of workstation and device records once and answers lookups against that
 * in-memory list. InitializeAsync must run before any lookup; until then, or when loading fails,
 * the list is empty and lookups find nothing. Records are matched by workstation number, code or
 * device serial number, ignoring case, and the first matching row wins.
 */
using System.Data;
using ClosedXML.Excel;
using HtmlAgilityPack;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;

namespace Pelbefen.BusinessLogic.Services.Other;

/// <summary>
/// One spreadsheet row: four identifying columns set through the constructor, and device serial and
/// inventory numbers set afterwards.
/// </summary>
public class VeltatiaDataItem
{
    public VeltatiaDataItem(string workstationNumber, string code, string name, string address)
    {
        WorkstationNumber = workstationNumber;
        Code = code;
        Name = name;
        Address = address;
    }

    public string WorkstationNumber { get; set; }

    public string Code { get; set; }

    public string Name { get; set; }

    public string Address { get; set; }
    
    public string PcSerialNo { get; set; }
    public string PcInvNo { get; set; }
    public string MonitorSerialNo { get; set; }
    public string CardReaderSerialNo { get; set; }
    public string PrinterReaderSerialNo { get; set; }
    public string PrinterReaderInvNo { get; set; }
    public string ScannerSerialNo { get; set; }
    public string ScannerInvNo { get; set; }
    public string ScannerArchiveSerialNo { get; set; }
    public string ScannerArchiveReaderInvNo { get; set; }

    /// <summary>
    /// Formats the row as address, a dash, then name, showing a null part as empty.
    /// </summary>
    public override string ToString()
    {
        return (Address ?? string.Empty) + " - " + (Name ?? string.Empty);
    }
}

/// <summary>
/// Holds the four pieces that GetCode cuts from a code string.
/// </summary>
public record TerytCode(string Woj, string Pow, string Gmi, string Rodz);

public sealed class TerytService
{
    private readonly DAOContext _context;
    private readonly ILogger _logger;
    /// <summary>
    /// Starts empty and is replaced wholesale by InitializeAsync, so calling it again reloads the
    /// spreadsheet.
    /// </summary>
    private IEnumerable<VeltatiaDataItem> _data;


    public TerytService(DAOContext context, ILogger logger)
    {
        _context = context;
        _logger = logger;

        _data = [];
    }
    
    public async Task InitializeAsync()
    {
        _data = await ExtractAsync();
    }

    private async Task<IEnumerable<VeltatiaDataItem>> ExtractAsync()
    {
        var output = new List<VeltatiaDataItem>();
        try
        {
            // The workbook is looked up by name, and its content is then fetched through
            // FileResourceService before being opened from memory.
            var file = _context.FileResourceRepository.Get("AdresyUrzedow.xlsx");
            var fileResourceService = new FileResourceService(_context, _logger);
            file = await fileResourceService.GetFileResource(file);
            using var stream = new MemoryStream(file.Content);
            using var workbook = new XLWorkbook(stream);
            var worksheet = workbook.Worksheet(1);

            // The first used row is treated as a header and skipped. Columns 1 to 4 hold code,
            // name, address and workstation number, and columns 5 to 14 hold device serial and
            // inventory numbers.
            var rows = worksheet.RangeUsed().RowsUsed().Skip(1);

            foreach (var row in rows)
            {
                var workstationNumber = row.Cell(4).GetValue<string>().Trim(); 
                var code = row.Cell(1).GetValue<string>().Trim(); 
                var name = row.Cell(2).GetValue<string>().Trim();     
                var address = row.Cell(3).GetValue<string>().Trim(); 

                var item = new VeltatiaDataItem(workstationNumber, code, name, address)
                {
                    PcSerialNo = row.Cell(5).GetValue<string>().Trim(),
                    PcInvNo = row.Cell(6).GetValue<string>().Trim(),
                    MonitorSerialNo = row.Cell(7).GetValue<string>().Trim(),
                    CardReaderSerialNo = row.Cell(8).GetValue<string>().Trim(),
                    PrinterReaderSerialNo = row.Cell(9).GetValue<string>().Trim(),
                    PrinterReaderInvNo = row.Cell(10).GetValue<string>().Trim(),
                    ScannerSerialNo = row.Cell(11).GetValue<string>().Trim(),
                    ScannerInvNo = row.Cell(12).GetValue<string>().Trim(),
                    ScannerArchiveSerialNo = row.Cell(13).GetValue<string>().Trim(),
                    ScannerArchiveReaderInvNo = row.Cell(14).GetValue<string>().Trim(),
                };

                output.Add(item);
            }

            return output;
        }
        catch (Exception ex)
        {
            // Any failure, such as a missing file or an unreadable workbook, is logged and yields
            // an empty list instead of throwing, so the service goes on running with no data.
            _logger.LogError("[TerytService] " + ex.Message);
            return [];
        }
    }

    /// <summary>
    /// Cuts a code at fixed positions and leaves parts empty when it is too short: "1234567" gives
    /// 12, 34, 56 and 7, while "123" gives 12 and three empty parts.
    /// </summary>
    private static TerytCode? GetCode(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return null;
        }

        string woj = "", pow = "", gmi = "", rodz = "";
        
        if (code.Length >= 2)
        {
            woj = code.Substring(0, 2);
        }
        if (code.Length >= 4)
        {
            pow = code.Substring(2, 2);
        }
        if (code.Length >= 6)
        {
            gmi = code.Substring(4, 2);
        }
        if (code.Length >= 7)
        {
            rodz = code[6].ToString() ?? "";
        }

        return new TerytCode(woj, pow, gmi, rodz);
    }

    public async Task<VeltatiaDataItem?> GetLocationByWorkstationNumberAsync(string number)
    {
        if (string.IsNullOrEmpty(number))
        {
            return null;
        }

        return _data.Where(x => x.WorkstationNumber.Equals(number, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
    }

    public async Task<VeltatiaDataItem?> GetLocationByCodeAsync(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return null;
        }

        // Leading zeros are stripped only from the query, so "0123" matches a stored code of
        // "123".
        code = code.TrimStart('0');
        return _data.Where(x => x.Code.Equals(code, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
    }
    
    public async Task<string> GetIssueDeviceInventoryNoAsync(string issueDeviceSerialNoId)
    {
        string inventoryNo = "";

        var data = _data;
        // Serial numbers are checked in a fixed priority: archive scanner, scanner, printer
        // reader, then PC. The first column type with a match decides which inventory number is
        // returned, and an empty string is returned when none matches.
        if (data.Any(x => x.ScannerArchiveSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase)))
        {
            inventoryNo = data.Where(x => x.ScannerArchiveSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault()
                .ScannerArchiveReaderInvNo;
        }
        else if (data.Any(x => x.ScannerSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase)))
        {
            inventoryNo = data.Where(x => x.ScannerSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault()
                .ScannerInvNo;
        }
        else if (data.Any(x => x.PrinterReaderSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase)))
        {
            inventoryNo = data.Where(x => x.PrinterReaderSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault().PrinterReaderInvNo;
        }
        else if (data.Any(x => x.PcSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase)))
        {
            inventoryNo = data.Where(x => x.PcSerialNo.Equals(issueDeviceSerialNoId, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault().PcInvNo;
        }

        return inventoryNo;
    }
    
    /// <summary>
    /// Returns null rather than an empty string when no workstation matches.
    /// </summary>
    public async Task<string> GetIssueDeviceInventoryNoByWorkstationNumberAsync(string workstationNumber)
    {
        return _data.Where(x => x.WorkstationNumber.Equals(workstationNumber, StringComparison.OrdinalIgnoreCase))
            .FirstOrDefault()?.PcInvNo;
    }
}
