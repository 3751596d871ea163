/*
 * Builds a filter expression over contacts from the caller's access levels: each non-empty level
 * yields its contact condition, the levels are joined with Or, and an empty result denies every
 * contact.
 */
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.ConfigurationItems
{
    public class ContactAccessibleSpecification : Specification<ContactEF>
    {
        private readonly List<ContactDataAccessLevel> accessLevels;

        public ContactAccessibleSpecification(List<ContactDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }

        public override Expression<Func<ContactEF, bool>> ToExpression()
        {
            Expression<Func<ContactEF, bool>>? expression = null;

            foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
            {
                // Seeded with true so a level without a contact parameter set grants every
                // contact.
                Expression<Func<ContactEF, bool>> ava = ci => true;

                ContactDataAccessLevelParams? contactLevel = accessLevel.ContactAccessLevel;
                if (contactLevel is not null)
                {
                    // Cast to Guid? so Contains can compare against the nullable OrganizationId
                    // columns below.
                    var allowedOrganizations = contactLevel.AllowedOrganizations.ConvertAll(x => (Guid?)x);
                    // AnyContact accepts all contacts; otherwise MyOrganizationContacts needs a
                    // contact relation either to an allowed organization directly or to a person
                    // who belongs to one. With both flags false the level matches nothing.
                    ava = ava.And(x =>
                        contactLevel.AnyContact ||
                        (contactLevel.MyOrganizationContacts &&
                            (x.ContactRelation.Any(cr => allowedOrganizations.Contains(cr.OrganizationId)) ||
                            x.ContactRelation.Any(cr => cr.Person.OrganizationPerson.Any(op => allowedOrganizations.Contains(op.OrganizationId))))
                        )
                    );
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

            return expression ?? (ci => false);
        }
    }
}
