/*
 * MediatR request that runs an import for a model and returns an untyped object.
 */
using MediatR;

namespace Pelbefen.Web.DTO.Core.DataFileImport.Commands;

public class ImportDataFileCommand : IRequest<object>
{
    public Guid DataFileImportId { get; set; }
    public Guid ModelId { get; set; }
}
