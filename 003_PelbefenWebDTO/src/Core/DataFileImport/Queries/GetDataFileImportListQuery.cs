/*
 * Lists imports, optionally by module. BusinessObjects starts as an empty list.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.DataFileImport.Queries;

public class GetDataFileImportListQuery : BaseListQuery
{
    public int? Module { get; set; }
    public List<int> BusinessObjects { get; set; } = new List<int>();
}
