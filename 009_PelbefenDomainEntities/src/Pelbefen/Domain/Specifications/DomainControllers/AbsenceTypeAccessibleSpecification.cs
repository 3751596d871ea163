/*
 * Filter for PersonAbsenceTypeEF that passes absence-type access levels unchanged to its
 * BasicAccessibleSpeciffication base and adds no logic of its own.
 */
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;

namespace Pelbefen.Domain.Specifications.DomainControllers
{
    public class AbsenceTypeAccessibleSpecification : BasicAccessibleSpeciffication<PersonAbsenceTypeEF>
    {
        public AbsenceTypeAccessibleSpecification(List<AbsenceTypeDataAccessLevel> accessLevels) : base(accessLevels)
        {

        }
    }
}
