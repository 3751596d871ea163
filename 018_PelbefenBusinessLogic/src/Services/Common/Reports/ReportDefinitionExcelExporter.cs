using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using ClosedXML.Excel;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.Common.Reports
{
    /// <summary>
    /// Writes report rows to an XLSX workbook: optional title, filter and unit rows, then one
    /// header row and one row per record.
    /// </summary>
    public class ReportDefinitionExcelExporter
    {
        private readonly IStringLocalizer localizer;
        private readonly ILogger logger;
        private readonly DAOContext context;

        public ReportDefinitionExcelExporter(IStringLocalizer localizer, ILogger logger, DAOContext context)
        {
            this.localizer = localizer;
            this.logger = logger;
            this.context = context;
        }


        /// <summary>
        /// Generates an Excel file from a list of objects using reflection to read properties.
        /// The data is written as a flat table starting at column A.
        /// </summary>
        /// <typeparam name="T">Type of data objects</typeparam>
        /// <param name="reportName"></param>
        /// <param name="parameters"></param>
        /// <param name="data">List of objects to export</param>
        /// <param name="options">Export options (defaults used if null)</param>
        /// <returns>Byte array of the XLSX workbook, or null when there is no data</returns>
        public virtual async Task<byte[]> GetExcelData(string reportName, ReportDataParameters parameters, List<object> data, ExcelExportOptions? options = null)
        {
            options ??= new ExcelExportOptions();
            using var workbook = new XLWorkbook();
            var worksheet = workbook.Worksheets.Add(SanitizeSheetName(reportName));

            // Checked after the sheet is added, so an empty list returns null and the workbook is
            // discarded unsaved; a null list throws here.
            if (!data.Any()) return null;

            // Columns come from the first record's runtime type only, so every later record must
            // expose the same properties or GetValue throws.
            var type = data[0].GetType();
            // Properties marked with ExcelIgnoreAttribute get no column; the remaining order sets
            // the column order.
            var properties = type.GetProperties().Where(p => p.GetCustomAttribute<ExcelIgnoreAttribute>() == null).ToArray();

            // compute number of columns to write (start at A)
            int columnCount = properties.Length;

            // Tracks the next free row; each optional banner row advances it, so headers land on
            // row 1 to 4 depending on options.
            int currentRow = 1;

            if (options.IncludeReportTitle)
            {
                // Write title in cell A1
                worksheet.Cell(currentRow, 1).Value = reportName;

                // Merge title across the data columns if needed
                if (columnCount > 1)
                    worksheet.Range(currentRow, 1, currentRow, columnCount).Merge();

                // Style title
                worksheet.Row(currentRow).Style.Font.Bold = true;
                worksheet.Row(currentRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;

                // fill color to header row cells
                foreach (var cell in worksheet.Row(currentRow).Cells())
                {
                    // Cells() yields only cells already used in the row, so after a merge this
                    // shades the merged title cell.
                    cell.Style.Fill.BackgroundColor = XLColor.Gray;
                }

                currentRow++;
            }

            if (options.IncludeFilters)
            {
                // Filters is handed over as text, and the translated, human-readable form comes
                // back from HorizonFilterTranslator.
                var dataQuery = Pelbefen.Utilities.Kendos.KendoFilterFactory.BuildDataQuery(logger, parameters.Filters);
                string filterText = await new Pelbefen.BusinessLogic.Helpers.HorizonFilterTranslator(context, localizer).Translate(dataQuery);

                worksheet.Cell(currentRow, 1).Value = $"{localizer?.GetString("Filters:")} {filterText}";

                if (columnCount > 1)
                    worksheet.Range(currentRow, 1, currentRow, columnCount).Merge();

                worksheet.Row(currentRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;

                // fill color to header row cells
                foreach (var cell in worksheet.Row(currentRow).Cells())
                {
                    cell.Style.Fill.BackgroundColor = XLColor.Gray;
                }

                currentRow++;
            }

            if (options.IncludeUnitType)
            {
                // The unit enum name is used as the localization key, so each EReportUnitType
                // value needs a resource entry.
                worksheet.Cell(currentRow, 1).Value = $"{localizer?.GetString("Unit type:")} {localizer?.GetString(parameters.UnitType.ToString())}";

                if (columnCount > 1)
                    worksheet.Range(currentRow, 1, currentRow, columnCount).Merge();

                worksheet.Row(currentRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;

                // fill color to header row cells
                foreach (var cell in worksheet.Row(currentRow).Cells())
                {
                    cell.Style.Fill.BackgroundColor = XLColor.Gray;
                }

                currentRow++;
            }

            // Write headers in the row after the title
            for (int c = 0; c < properties.Length; c++)
            {
                var anotNameProp = (DisplayAttribute)properties[c].GetCustomAttribute(typeof(DisplayAttribute));
                // The DisplayAttribute name is preferred as the localization key, falling back to
                // the property name.
                var propName = localizer.GetString((anotNameProp?.Name) ?? properties[c].Name);
                
                worksheet.Cell(currentRow, c + 1).Value = propName.ToString();
            }

            currentRow++;

            // Write data rows below headers
            for (int r = 0; r < data.Count; r++)
            {
                var item = data[r];
                for (int c = 0; c < properties.Length; c++)
                {
                    var value = properties[c].GetValue(item);
                    // Values are written as text via ToString, so numbers and dates land as
                    // strings and take the current culture's formatting.
                    worksheet.Cell(currentRow + r, c + 1).Value = value != null ? value.ToString() : null;
                }
            }

            // Write to memory stream
            using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            return stream.ToArray();
        }

        protected string SanitizeSheetName(string name)
        {
            // Characters that Excel rejects in sheet names; each becomes an underscore.
            char[] invalidChars = new[] { '\\', '/', '?', '*', '[', ']', ':' };
            var sanitized = new string(name.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
            // Excel caps sheet names at 31 characters; longer names are cut, so a 40-character
            // name keeps its first 31.
            return sanitized.Substring(0, Math.Min(sanitized.Length, 31));
        }
    }
}
