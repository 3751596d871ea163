/*
 * Restricts widget definitions with the id-based rule from BasicAccessibleSpeciffication, passing
 * the list through IEnumerable covariance.
 */
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.Domain.Specifications.WidgetDefinitions
{
    public class WidgetDefinitionAccessibleSpecification : BasicAccessibleSpeciffication<WidgetDefinitionEF>
    {
        public WidgetDefinitionAccessibleSpecification(List<WidgetDefinitionDataAccessLevel> accessLevels) : base(accessLevels) { }
    }
}
