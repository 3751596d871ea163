/*
 * Agent token sign-in. The agent id is nullable so that Required can reject its absence, while
 * DralaDexId and Username are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Session;

public class PelbefenAgentTokenDto
{
    public Guid? DralaDexId { get; set; }
    public string Username { get; set; }

    [Required]
    public Guid? PelbefenAgentId { get; set; }
    [Required]
    public string PelbefenAgentToken { get; set; }
}
