/*
 * Carries a SAML response string and relay state for an optional tenant.
 */
using System;

namespace Pelbefen.Web.DTO.Core.Session;

public class SamlResponseDto
{
    public Guid? TenantId { get; set; }
    public string SAMLResponse { get; set; }
    public string RelayState { get; set; }
}
