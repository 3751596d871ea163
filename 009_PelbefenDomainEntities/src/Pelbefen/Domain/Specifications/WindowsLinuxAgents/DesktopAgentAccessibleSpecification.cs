/*
 * Filters agents so that only those visible under at least one non-empty
 * DesktopAgentDataAccessLevel remain. Each level contributes a condition that starts at true and
 * is narrowed by its OrganizationalUnitAccessLevel. The levels are joined with Or, and with no
 * usable level nothing matches.
 */
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.WindowsLinuxAgents;

public class DesktopAgentAccessibleSpecification : Utilities.Specifications.Specification<AgentEF>
{
    private readonly List<DesktopAgentDataAccessLevel> accessLevels;

    public DesktopAgentAccessibleSpecification(List<DesktopAgentDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<AgentEF, bool>> ToExpression()
    {
        Expression<Func<AgentEF, bool>>? expression = null;
        foreach (var a in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<AgentEF, bool>> internalExpression = ci => true;

            var organizationalLevel = a.OrganizationalUnitAccessLevel;
            if (organizationalLevel != null)
            {
                // Unless AnyOrganizationalUnits is set, the agent needs a non-null Asset
                // collection whose first element (Take(1)) has an allowed
                // OrganizationalStructureId. A null id is compared as Guid.Empty, and an agent
                // with no assets fails.
                internalExpression = internalExpression.And(x =>
                                   organizationalLevel.AnyOrganizationalUnits ||
                (x.Asset != null && x.Asset.Take(1).Any(asset =>
                    organizationalLevel.AllowedOrganizationalUnits.Contains(asset.OrganizationalStructureId ?? Guid.Empty)))
                );
            }

            if (expression == null)
            {
                expression = internalExpression;
            }
            else
            {
                expression = expression.Or(internalExpression);
            }

        }

        if (expression == null)
        {
            return (ci => false);
        }
        return expression;
    }
}
