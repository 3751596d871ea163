/*
 * Request naming a DralaDex and an agent by Guid, with a Challenge string that validation requires
 * and limits to 255 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.AgentsInventory;

public class AgentCallbackServerProofRequestDto
{
    public Guid DralaDexId { get; set; }
    public Guid AgentId { get; set; }
    [SanitizeIgnore]
    [Required]
    [MaxLength(255)]
    public string Challenge { get; set; } = null!;
}
