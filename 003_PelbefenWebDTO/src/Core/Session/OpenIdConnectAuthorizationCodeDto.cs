/*
 * Authorization code and tenant id. TenantId is nullable so that Required can reject a missing
 * value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Session;

public class OpenIdConnectAuthorizationCodeDto
{
    [Required]
    public string Code { get; set; }
    [Required]
    public Guid? TenantId { get; set; }
}
