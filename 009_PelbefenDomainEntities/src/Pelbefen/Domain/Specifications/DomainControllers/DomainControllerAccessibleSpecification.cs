/*
 * Filter for DomainControllerEF that hands its domain-controller access levels unchanged to the
 * BasicAccessibleSpeciffication base and adds no predicate logic of its own.
 */
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;

namespace Pelbefen.Domain.Specifications.DomainControllers
{
    public class DomainControllerAccessibleSpecification : BasicAccessibleSpeciffication<DomainControllerEF>
    {
        public DomainControllerAccessibleSpecification(List<DomainControllerDataAccessLevel> accessLevels
                                                        ) : base(accessLevels)
        {

        }
    }
}
