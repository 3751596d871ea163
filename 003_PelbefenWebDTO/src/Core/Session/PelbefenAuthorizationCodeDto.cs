/*
 * Same as the OpenID Connect code DTO, with an added CredentialType stating the kind of code.
 */
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Session;

public class PelbefenAuthorizationCodeDto
{
    [Required]
    public string Code { get; set; }
    public CredentialType CodeType { get; set; }

    [Required]
    public Guid? TenantId { get; set; }
}
