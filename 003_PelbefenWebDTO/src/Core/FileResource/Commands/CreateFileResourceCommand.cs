/*
 * Carries an uploaded IFormFile, which must be set at initialization, plus an optional tenant key
 * and a DoNotValidate flag.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Core.FileResource.Commands;

public class CreateFileResourceCommand : CreateCommand
{
    public required IFormFile File { get; set; }

    public Guid? TenantId { get; set; }

    public bool DoNotValidate { get; set; }
}
