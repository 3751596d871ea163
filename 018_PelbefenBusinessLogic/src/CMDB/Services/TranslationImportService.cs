/*
 * Imports translations from a spreadsheet attached to a DataFileImport record and writes the
 * outcome back to that record. Import marks the record InProgress and commits, loads the file, and
 * reads every sheet into rows of strings through GetImportExcelFileContent. The first row is the
 * header: it locates the Id and Key columns and maps the remaining columns to language codes. Each
 * data row becomes a TranslationDto that either updates an existing Translation, found by Id or by
 * key, or is added as a new one. Counts, status, end date and progress are then saved in one
 * commit. Validation failures and exceptions set the Error status and return false.
 */
using ExcelDataReader;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataFileImport;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.Translation;
using System.Text;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Shared.DataImport;

namespace Pelbefen.BusinessLogic.CMDB.Services;

/// <summary>
/// Service for managing translation imports.
/// </summary>
public class TranslationImportService
{
  private readonly DAOContext context;
  /// <summary>
  /// The logger is typed with DataFileImportService as its category, so its entries are grouped
  /// under that service's name.
  /// </summary>
  private readonly ILogger<DataFileImportService> logger;

  /// <summary>
  /// Initializes a new instance of the <see cref="TranslationImportService"/> class.
  /// </summary>
  /// <param name="context">The data access context.</param>
  public TranslationImportService(DAOContext context, ILogger<DataFileImportService> logger)
  {
    this.context = context;
    this.logger = logger;
  }

  /// <summary>
  /// Imports translations from a specified import ID.
  /// </summary>
  /// <param name="importId">The ID of the import.</param>
  /// <returns>A boolean value indicating the success of the import.</returns>
  public async Task<bool> Import(Guid importId)
  {
    logger.LogInformation($"Translation import started");

    // The file and its repository are loaded together with the import so that FileResourceService
    // can resolve the file content.
    DataQuery dataQuery = new DataQuery().AddWith($"{nameof(DataFileImport.ImportFile)}.{nameof(Pelbefen.Domain.Entities.FileResource.FileRepository)}");

    DataFileImport import = (await context.DataFileImportRepository.GetAsync(importId, dataQuery)).Data[0];

    import.Status = (int)DataFileImportStatus.InProgress;
    import.StartDate = DateTime.Now;
    import.ImportResult ??= new DataFileImportResult();

    // This commit makes the InProgress state visible before the potentially long import starts.
    await context.DataFileImportRepository.EditAsync(import);
    await context.CommitAsync();
    try
    {
      if (import.ImportFile != null)
      {
        import.ImportFile = await new FileResourceService(context).GetFileResource(import.ImportFile);

        // Rows from all sheets are concatenated, so only the first row of the first sheet acts as
        // the header.
        string[][] content = GetImportExcelFileContent(import.ImportFile.Content);

        // The header columns after the first are parsed as language codes, and index + 1 restores
        // each original column number. For example, the header ["Key","en","pl"] gives {1: en, 2:
        // pl}. Columns that do not parse are dropped.
        Dictionary<int, LanguageCode?> languages = content.FirstOrDefault().Skip(1)
            .Select((cultureString, index) =>
                (index: index + 1,
                 code: LanguageCodeHelper.TryCreateFromCultureStringShort(cultureString)))
            .Where(x => x.code != null)
            .ToDictionary(x => x.index, x => x.code);

        // Matching is exact and case-sensitive, and FindIndex returns -1 when the column is
        // absent. That -1 later decides whether rows are matched by Id or by key.
        int idColumnIndex = content.FirstOrDefault().ToList().FindIndex(x => x == "Id");

        // The Key column is recognized under any of four header spellings.
        int keyColumnIndex = content.FirstOrDefault().ToList()
            .FindIndex(x => x == "Klucz" || x == "Key" || x == "Llave" || x == "Schlüssel");

        // These early returns store the Error status, end date and message as the success path
        // stores its result.
        if (keyColumnIndex is -1)
        {
          import.Status = (int)DataFileImportStatus.Error;
          import.EndDate = DateTime.Now;
          import.ImportResult = new DataFileImportResult() { ExceptionString = "Key column not found in the import file." };
          await context.DataFileImportRepository.EditAsync(import);
          await context.CommitAsync();

          logger.LogError($"Translation import failed. Key column not found.");
          return false;
        }

        // Without an Id column every row gets a fresh Guid. Rows with an empty key are dropped
        // after the DTO is built.
        List<TranslationDto> values = content
            .Skip(1)
            .Select(cells => new TranslationDto
            {
              Id = idColumnIndex != -1 && Guid.TryParse(cells[idColumnIndex], out Guid id) ? id : Guid.NewGuid(),
              Key = cells[keyColumnIndex],
              Entries = languages.Select(x => new TranslationEntryDto
              {
                Text = cells[x.Key],
                LanguageCode = x.Value!.Value
              }).ToList()
            })
            .Where(x => !string.IsNullOrEmpty(x.Key))
            .ToList();

        //if Id column is not present, check for duplicated keys
        if (idColumnIndex == -1)
        {
          // Keys that occur more than once are collected, capped at ten so the message stays
          // short. For example, keys A, B, A, C, C give ["A", "C"].
          List<string> duplicatedKeys = values
          .GroupBy(x => x.Key)
          .Where(x => x.Count() > 1)
          .Take(10)
          .Select(x => x.FirstOrDefault().Key)
          .ToList();

          // Matching by key would be ambiguous for repeated keys, so the whole import is rejected
          // before anything is written.
          if (duplicatedKeys.Any())
          {
            import.Status = (int)DataFileImportStatus.Error;
            import.EndDate = DateTime.Now;
            import.ImportResult = new DataFileImportResult() { ExceptionString = $"Translation import failed. Duplicated keys found: {string.Join(", ", duplicatedKeys)}. Please use id column or remove duplicates." };
            await context.DataFileImportRepository.EditAsync(import);
            await context.CommitAsync();

            logger.LogError($"Translation import failed. Duplicated keys found: {string.Join(", ", duplicatedKeys)}. Please use id column or remove duplicates.");
            return false;
          }
        }
        //if Id column is present, check for empty Ids
        else if (values.Any(x => x.Id == Guid.Empty))
        {
          logger.LogError($"Translation import failed. Empty or invalid Id found in the import file.");
          return false;
        }

        foreach (TranslationDto value in values)
        {
          Translation? translation;

          if (idColumnIndex == -1)
          {
            // Entries are included in the query so that AssignFromDto can update the existing
            // entries.
            DataQuery query = new DataQuery().AddWith(nameof(Translation.Entries));

            // In key mode the key is passed to GetAllAsync and the first result is taken; Data?.
            // yields null when no data comes back, which leads to creation.
            translation = (await context.TranslationRepository.GetAllAsync(query, value.Key)).Data?.FirstOrDefault();
          }
          else
          {
            DataQuery query = new DataQuery().AddWith(nameof(Translation.Entries));

            // In Id mode a missing Id leads to a new Translation being created rather than an
            // error.
            translation = (await context.TranslationRepository.GetAsync(value.Id, query)).Data?.FirstOrDefault();
          }

          if (translation != null)
          {
            import.ImportResult.NumberOfRecordsUpdated++;

            // The counter is incremented before the edit, so it counts matched rows rather than
            // confirmed writes.
            translation.AssignFromDto(value);

            await context.TranslationRepository.EditAsync(translation);
          }
          else
          {
            import.ImportResult.NumberOfRecordsCreated++;

            // Added and edited translations are not committed here; they are saved together with
            // the import record in the single commit that follows.
            await context.TranslationRepository.AddAsync(Translation.FromDto(value));
          }
        }

        import.Status = (int)DataFileImportStatus.Completed;

        import.ImportResult!.TotalRecords = import.ImportResult.NumberOfRecordsCreated + import.ImportResult.NumberOfRecordsUpdated;
        import.EndDate = DateTime.Now;
        import.Progress = 100;

        await context.DataFileImportRepository.EditAsync(import);

        // One commit saves all translation changes together with the final status, so an exception
        // before this point leaves none of them committed.
        await context.CommitAsync();

        logger.LogInformation($"Translation import ended successfully");
        logger.LogInformation($"Imported {import.ImportResult.TotalRecords} records (created: {import.ImportResult.NumberOfRecordsCreated}, updated: {import.ImportResult.NumberOfRecordsUpdated} )");

        return true;
      }
    }
    catch (Exception ex)
    {
      // In this path the exception goes to the log only; ExceptionString on the import result is
      // not set.
      logger.LogError(ex, $"Translation import failed.");

      import.Status = (int)DataFileImportStatus.Error;
      import.EndDate = DateTime.Now;

      await context.DataFileImportRepository.EditAsync(import);
      await context.CommitAsync();
    }

    // Reached after the catch or when the import has no ImportFile; both cases return false.
    return false;
  }

  /// <summary>
  /// Gets the content of the imported Excel file.
  /// </summary>
  /// <param name="content">The byte array of the Excel file content.</param>
  /// <returns>An array representing the content of the Excel file.</returns>
  private string[][] GetImportExcelFileContent(byte[] content)
  {
    List<string[]> dataList = new List<string[]>();

    // Registering the code pages provider makes legacy code-page encodings available, which
    // ExcelDataReader needs for older workbook formats.
    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    using MemoryStream stream = new MemoryStream(content);
    using IExcelDataReader excelReader = ExcelReaderFactory.CreateReader(stream);

    // The outer loop moves through every sheet with NextResult, and the inner loop reads every row
    // of the current sheet.
    do
    {
      while (excelReader.Read())
      {
        // Each row is sized by the current sheet's FieldCount, so rows from different sheets can
        // differ in length.
        string[] rowData = new string[excelReader.FieldCount];
        for (int i = 0; i < excelReader.FieldCount; i++)
        {
          // Empty cells become "" rather than null, so the header lookups and the empty-key filter
          // work on strings.
          rowData[i] = excelReader.GetValue(i)?.ToString() ?? "";
        }
        dataList.Add(rowData);
      }
    } while (excelReader.NextResult());

    return dataList.ToArray();
  }
}
