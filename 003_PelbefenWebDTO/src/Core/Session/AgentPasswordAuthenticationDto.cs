/*
 * Password sign-in for an agent: two ids plus a required password limited to 255 characters.
 */
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Session;

public class AgentPasswordAuthenticationDto
{
    public Guid DralaDexId { get; set; }
    public Guid AgentId { get; set; }

    [Required]
    [SanitizeIgnore]
    [MaxLength(255)]
    public string Password { get; set; }
}
