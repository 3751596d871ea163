/*
 * Carries one data-file import: its identifier, the identification and field-mapping settings from
 * the data source DTOs, the import result, integer status, progress, module and business object
 * codes, start, end and creation times, and the imported file.
 */
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.Core.FileResource;
using System;

namespace Pelbefen.Web.DTO.Core.DataFileImport
{
    public class DataFileImportDto : DTO.Common.BaseDto
    {
        public Guid Id { get; set; }

        public DataSourceObjectsIdentificationDto? Identification { get; set; }
        public DataSourceFieldMappingDto? FieldsMapping { get; set; }
        public DataFileImportResultDto? ImportResult { get; set; }

        // Status and progress
        public int Status { get; set; }
        public int Progress { get; set; }

        // Module and Business Object
        public int Module { get; set; }
        public int BusinessObject { get; set; }

        // Timestamps
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? CreatedDate { get; set; }

        // File reference
        public Guid? ImportFileId { get; set; }
        /// <summary>
        /// ImportFile is a separate property from ImportFileId, and nothing here keeps the id and
        /// the nested file resource in step.
        /// </summary>
        public FileResourceDto? ImportFile { get; set; }
    }
}
