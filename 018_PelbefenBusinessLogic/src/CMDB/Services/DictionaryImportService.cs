using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ExcelDataReader;
using Microsoft.Extensions.Logging;
using Microsoft.VisualBasic.FileIO;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.DataFileImport;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.DataImport;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    /// <summary>
    /// Appends values from the first column of an .xlsx or CSV file to one dictionary, skipping
    /// values it already holds.
    /// </summary>
    public class DictionaryImportService
    {
        private readonly DAOContext context;
        private readonly ILogger<DataFileImportService> logger;

        protected IMapper mapper;
        /// <summary>
        /// This constructor leaves context, logger and mapper unassigned.
        /// </summary>
        public DictionaryImportService(DAOContext context, IMapper mapper)
        {

        }
        public DictionaryImportService(DAOContext context, ILogger<DataFileImportService> logger, IMapper mapper)
        {
            this.context = context;
            this.logger = logger;
            this.mapper = mapper;
        }
        /// <summary>
        /// Returns false only when the outer block fails; errors while reading or saving the file
        /// are logged and still return true, as does an import with no file.
        /// </summary>
        public async Task<bool> Import(Guid importId,Guid DictionaryId)
        {
            try
            {
                logger.LogInformation("Dictionary import started");

                DataQuery importQuery = new DataQuery().AddWith("ImportFile."
                    + nameof(Pelbefen.Domain.Entities.FileResource.FileRepository)
                );
                // First() throws when the import is not found, which lands in the outer catch and
                // returns false.
                var import = (await context.DataFileImportRepository.GetAsync(importId, importQuery)).Data.First();
                import.Status = (int)DataFileImportStatus.InProgress;
                import.StartDate = DateTime.Now;
                if (import.ImportResult == null)
                {
                    import.ImportResult = new DataFileImportResult();
                }
                // The in-progress status is committed before reading the file, so it is visible
                // even if the import later fails.
                await context.DataFileImportRepository.EditAsync(import);
                await context.CommitAsync();
                if (import.ImportFile != null)
                {
                    import.ImportFile = await (new FileResourceService(context).GetFileResource(import.ImportFile));
                    DataAccessResult<DictionaryDefinition> DictionaryDefinitionResult = await context.DictionaryDefinitionRepository.GetAsync(DictionaryId, new DataQuery().AddWith(nameof(DictionaryDefinition.Values)));
                    // New values continue the order after the existing ones; with 5 values the
                    // first added value gets OrderIndex 5, the next 6.
                    var orderIndex = DictionaryDefinitionResult.Data.Select(x => x.Values).FirstOrDefault().Count();
                    List<string> existingValues = new List<string>();
                    foreach (DictionaryValue dicValue in DictionaryDefinitionResult.Data.Select(x => x.Values).FirstOrDefault())
                    {
                        existingValues.Add(dicValue.Value);
                    }
                    // The extension check is case-sensitive; anything other than ".xlsx",
                    // including ".XLSX", goes to the CSV branch.
                    if (Path.GetExtension(import.ImportFile.Name) == ".xlsx")
                    {
                        using (var stream = new MemoryStream(import.ImportFile.Content))
                        {
                            using (IExcelDataReader excelDataReader = ExcelReaderFactory.CreateReader(stream))
                            {
                                try
                                {
                                    // No header row is used, so the first spreadsheet row is
                                    // imported as a value too.
                                    var dataSetConfig = new ExcelDataSetConfiguration()
                                    {
                                        ConfigureDataTable = (_) => new ExcelDataTableConfiguration()
                                        {
                                            UseHeaderRow = false
                                        }
                                    };
                                   
                                    var result = excelDataReader.AsDataSet(dataSetConfig);
                                    // Only the first sheet and first column are read.
                                    foreach (var item in result.Tables[0].Rows)
                                    {
                                        // Only existing values are checked, so a value repeated
                                        // within the file is added once per occurrence.
                                        if (!existingValues.Contains((item as System.Data.DataRow).ItemArray[0].ToString()))
                                        {
                                            DictionaryValue dictionaryValue = new DictionaryValue();
                                            dictionaryValue.OrderIndex = orderIndex;
                                            dictionaryValue.Value = (item as System.Data.DataRow).ItemArray[0].ToString();
                                            DictionaryDefinitionResult.Data.Select(x => x.Values).FirstOrDefault().Add(dictionaryValue);
                                            orderIndex++;
                                        }

                                    }
                                    await context.DictionaryDefinitionRepository.EditAsync(DictionaryDefinitionResult.Data[0]);
                                    await context.CommitAsync();
                                    // Full path values are regenerated only after the new values
                                    // are committed.
                                    await new DictionaryValueFullPathValueGenerator(context).Generate(DictionaryId);
                                    return true;
                                }
                                catch(Exception ex)
                                {
                                    logger.LogDebug("[Dictionary import from xlsx ] " + ex.Message);
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                            List<string> rowsCsv = new List<string>();
                            using (var stream = new MemoryStream(import.ImportFile.Content))
                            {
                                using (var csvParser = new TextFieldParser(stream, Encoding.UTF8))
                                {
                                    try
                                    {
                                        // Lines starting with "#" are skipped as comments.
                                        csvParser.CommentTokens = new string[] { "#" };
                                        csvParser.SetDelimiters(new string[] { "," });
                                        // The first line is discarded as a header, unlike in the
                                        // spreadsheet branch.
                                        csvParser.ReadLine();
                                        while (!csvParser.EndOfData)
                                        {

                                            string[] fields = csvParser.ReadFields();
                                            rowsCsv.Add(fields[0]);
                                        }
                                        foreach (var item in rowsCsv)
                                        {
                                            if (!existingValues.Contains(item))
                                            {
                                                DictionaryValue dictionaryValue = new DictionaryValue();
                                                dictionaryValue.OrderIndex = orderIndex;
                                                dictionaryValue.Value = item;
                                                DictionaryDefinitionResult.Data.Select(x => x.Values).FirstOrDefault().Add(dictionaryValue);
                                                orderIndex++;
                                            }
                                        }
                                        await context.DictionaryDefinitionRepository.EditAsync(DictionaryDefinitionResult.Data[0]);
                                        await context.CommitAsync();
                                        await new DictionaryValueFullPathValueGenerator(context).Generate(DictionaryId);
                                        return true;
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.LogDebug("[Dictionary import from .csv ] " + ex.Message);
                                        return true;
                                    }

                                }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {

                logger.LogDebug("[Dictionary import from xlsx or csv] " + ex.Message);
                return false;
            }
           
        }
    }
}
