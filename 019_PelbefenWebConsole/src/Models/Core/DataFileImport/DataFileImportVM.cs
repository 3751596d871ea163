/*
 * Data for one data file import: how file records are identified and mapped to attributes, its
 * options and result, its status and progress as integers, its module and business object codes,
 * its timestamps and the imported file's id. The import grid's columns and the import form both
 * use this type.
 */
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.DataFileImport
{
    public class DataFileImportVM
    {
        public Guid? Id { get; set; }
        public DataSourceObjectsIdentificationVM Identification { get; set; }
        public DataSourceFieldMappingVM FieldsMapping { get; set; }
        public DataFileImportOptionsVM ImportOptions { get; set; }
        [Display(Name = "Import result")]
        public DataFileImportResultVM ImportResult { get; set; }
        [Display(Name = "Status")]
        public int Status { get; set; }
        [Display(Name = "Progress")]
        public int Progress { get; set; }
        public int Module { get; set; }
        [Display(Name = "Business object")]
        public int BusinessObject { get; set; }
        [Display(Name = "Start date")]
        public DateTime? StartDate { get; set; }
        [Display(Name = "End date")]
        public DateTime? EndDate { get; set; }
        [Display(Name = "Created date")]
        public DateTime? CreatedDate { get; set; }
        public Guid? ImportFileId { get; set; }
    }
}
