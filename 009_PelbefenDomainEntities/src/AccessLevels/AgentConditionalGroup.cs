/*
 * Entity for a named group of agents, holding a description, a Filters string whose format is not
 * checked here, and a stored agent count.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class AgentConditionalGroup : BaseModel, INamed
{
    public string Name { get; set; }

    public string Description { get; set; }

    public string Filters { get; set; }

    public int AgentCount { get; set; }
}
