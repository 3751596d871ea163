/*
 * Builds a filter expression over announcements from a list of access levels, so a query returns
 * only announcements that some level grants. Levels for which IsEmpty() returns true are skipped.
 * Each remaining level turns its non-null parameter sets into conditions joined with And. The
 * per-level results are then joined with Or, a pattern the other specifications in this folder
 * share.
 */
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.ConfigurationItems
{
    public class AnnouncementAccessibleSpecification : Specification<AnnouncementEF>
    {
        private readonly List<AnnouncementDataAccessLevel> accessLevels;

        public AnnouncementAccessibleSpecification(List<AnnouncementDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }

        public override Expression<Func<AnnouncementEF, bool>> ToExpression()
        {
            Expression<Func<AnnouncementEF, bool>>? expression = null;

            foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
            {
                // Seeded with true so each parameter set only narrows the level; a level whose
                // parameter sets are all null grants every announcement.
                Expression<Func<AnnouncementEF, bool>> ava = ci => true;

                AnnouncementDataAccessLevelParams? aLevel = accessLevel.AnnouncementAccessLevel;
                if (aLevel is not null)
                {
                    // Tests a captured flag, not a column, so when AnyAnnouncement is false this
                    // level matches no announcement at all.
                    ava = ava.And(x => aLevel.AnyAnnouncement);
                }

                AnnouncementWithUserDataAccessLevelParams? aUserLevel = accessLevel.AnnouncementWithUserDataAccessLevel;
                if (aUserLevel is not null)
                {
                    ava = ava.And(x => aUserLevel.UserAsAuthor && x.AuthorId == accessLevel.UserId);
                }

                AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParams? aOuLevel = accessLevel.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel;
                if (aOuLevel is not null)
                {
                    // Matches when any organization link of the author points at one of the
                    // allowed units.
                    ava = ava.And(x => x.Author.OrganizationPerson.Any(y => aOuLevel.AllowedOrganizationalUnits.Contains(y.OrganizationalStructureId!.Value)));
                }

                if (expression is null)
                {
                    expression = ava;
                }
                else
                {
                    expression = expression.Or(ava);
                }
            }

            // With no non-empty level the result is false, so nothing is returned rather than
            // everything.
            return expression ?? (ci => false);
        }
    }
}
