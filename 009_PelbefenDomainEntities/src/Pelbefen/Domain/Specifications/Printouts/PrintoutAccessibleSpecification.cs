/*
 * Builds an expression filter over protocol definitions from printout access levels. Each
 * non-empty level admits all definitions or those whose Id is in AllowedPrintouts, and the levels
 * are OR-ed.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.Printouts;

public class PrintoutAccessibleSpecification(
    List<PrintoutDataAccessLevel> accessLevels
) : Specification<ProtocolDefinitionEF>
{
    public override Expression<Func<ProtocolDefinitionEF, bool>> ToExpression()
    {
        Expression<Func<ProtocolDefinitionEF, bool>> finalPredicate = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<ProtocolDefinitionEF, bool>> currentPredicate = pr => true;

            {
                PrintoutDataAccessLevelParams printoutLevel = accessLevel.PrintoutAccessLevel;

                // A null printout level keeps the true seed, so that level admits every protocol
                // definition.
                if (printoutLevel != null)
                {
                    currentPredicate = currentPredicate.And(x =>
                        printoutLevel.AnyPrintout ||
                        printoutLevel.AllowedPrintouts.Contains(x.Id));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        // An empty or all-empty level list yields a filter that rejects every definition.
        return finalPredicate ?? (pr => false);
    }
}
