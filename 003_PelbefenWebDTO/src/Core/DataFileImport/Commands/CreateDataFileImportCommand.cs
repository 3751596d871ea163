/*
 * Defines a data file import: how objects are identified, how fields map, which options apply, and
 * an optional uploaded file id. Module and BusinessObject are plain ints, not enums.
 */
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.DataFileImport.Commands;

public class CreateDataFileImportCommand : CreateCommand
{
    public DataSourceObjectsIdentificationDto Identification { get; set; }
    public DataSourceFieldMappingDto FieldsMapping { get; set; }
    public DataFileImportOptionsDto ImportOptions { get; set; }
    public int Module { get; set; }
    public int BusinessObject { get; set; }
    public Guid? ImportFileId { get; set; }
}
