/*
 * Groups four grid models for assigning agent desktop configuration, by organizational structure,
 * location, agent and person, along with an optional organization id and a nullable selected tab
 * index.
 */
using System;
using Pelbefen.Web.Console.Models.Agent;

namespace Pelbefen.Web.Console.Models.Settings;

public class AgentDesktopConfigurationAssignmentsVM
{
    public Guid? OrganizationId { get; set; }
    public Core.OrganizationalStructure.OrganizationalStructureAgentConfigurationGridVM OrganizationalStructureGrid { get; set; }
    public Core.LocationStructure.LocationStructureAgentConfigurationGridVM LocationStructureGrid { get; set; }
    public AgentGridVM AgentsGrid { get; set; }
    public Core.Person.PersonAgentConfigurationGridVM PersonGrid { get; set; }
    public int? TabIndex { get; set; }
}
