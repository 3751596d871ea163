/*
 * One data file import. It holds how source objects are identified and fields mapped, the options
 * and result, and integer codes for status, progress, module and business object. It also keeps
 * start, end and creation times and a link to the uploaded file.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;

namespace Pelbefen.Domain.Entities.DataFileImport;

public class DataFileImport : BaseModel
{
    public DataSourceObjectsIdentification Identification { set; get; }
    public DataSourceFieldMapping FieldsMapping { set; get; }

    public DataFileImportOptions ImportOptions { set; get; }

    public DataFileImportResult ImportResult { set; get; }

    // Status of the import
    public int Status { set; get; }

    // Import progress
    public int Progress { set; get; }

    // Import module
    public int Module { set; get; }

    // Import business object
    public int BusinessObject { set; get; }

    public DateTime? StartDate { set; get; }
    public DateTime? EndDate { set; get; }
    
    public DateTime? CreatedDate { set; get; }

    public Guid? ImportFileId { set; get; }
    public FileResource ImportFile { set; get; }

}
