/*
 * Builds a query predicate over DocumentEF that decides which documents a set of access levels
 * admits. ToExpression skips levels reported empty. For each remaining level it And-combines a
 * check for every part that is set (type, subordinate, user, department, organizational unit), and
 * a null part adds no condition. It then Or-combines the levels, so a document passes when any one
 * level admits it.
 */
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Specifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using Pelbefen.Utilities.Extensions;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.Domain.Specifications.ConfigurationItems
{
    public class DocumentAccessibleSpecification : Specification<DocumentEF>
    {
        private readonly List<DocumentDataAccessLevel> accessLevels;

        public DocumentAccessibleSpecification(
            List<DocumentDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }


        public override Expression<Func<DocumentEF, bool>> ToExpression()
        {

            Expression<Func<DocumentEF, bool>> generalExpression = null;


            foreach (var accessLevel in accessLevels.Where(x=> !x.IsEmpty()))
            {
                // Start with a true predicate combined with AND
                Expression<Func<DocumentEF, bool>> combinedPredicate = ci => true;




                var typeLevel = accessLevel.TypeAccessLevel;
                if (typeLevel != null)
                {
                    // AnyDocumentType admits every type; otherwise the document's DocumentTypeId
                    // must be in the allowed list.
                    combinedPredicate = combinedPredicate.And(x =>
                        typeLevel.AnyDocumentType ||
                        typeLevel.AllowedDocumentTypes.Contains(x.DocumentTypeId)
                    );
                }

                // Subordinate access level

                var subLevel = accessLevel.SubordinateAccessLevel;
                if (subLevel != null)
                {
                    // With SubordinateInDocument false this part is false and the whole level
                    // admits nothing; otherwise some related person must have an organization
                    // record managed by this level's user or by one of the listed manager groups.
                    combinedPredicate = combinedPredicate.And(x =>
                        subLevel.SubordinateInDocument &&
                        x.DocumentRelationDocument.Any(dr =>
                            dr.Person.OrganizationPerson.Any(r=> 
                                        r.ManagerId == accessLevel.UserId ||
                                        (subLevel.UserGroupIds.Contains(r.ManagerGroupId.Value))
                                )
                            )
                    );
                }

                // User access level
                var userLevel = accessLevel.UserAccessLevel;
                if (userLevel != null)
                {
                    // Each flag enables its own route: the user is a related person of the
                    // document, or the user created it; with both flags off the level admits
                    // nothing.
                    combinedPredicate = combinedPredicate.And(x =>
                        (userLevel.ConnectedToUser && x.DocumentRelationDocument.Any(op => op.PersonId == accessLevel.UserId)) ||
                        (userLevel.ConnectedToUserAsAuthor && x.CreatedByUser.PersonId == accessLevel.UserId)
                    );
                }

                var departmentLevel = accessLevel.DepartmentAccessLevel;
                if (departmentLevel != null)
                {
                    // Lowercasing both sides makes the match case-insensitive, e.g. allowed
                    // "Sales" and department "SALES" both compare as "sales".
                    var allowedDepartments = departmentLevel.AllowedDepartments.ConvertAll(x => x.ToLower());
                    combinedPredicate = combinedPredicate.And(x =>
                        allowedDepartments.Contains(x.Department!.ToLower()));
                }

                // Organizational unit access level
                var organizationalLevel = accessLevel.OrganizationalUnitAccessLevel;
                if (organizationalLevel != null)
                {
                    // A document with no organizational unit is compared as Guid.Empty, so it
                    // passes only if Guid.Empty is in the allowed list.
                    combinedPredicate = combinedPredicate.And(x =>
                        organizationalLevel.AllowedOrganizationalUnits.Contains(
                            x.OrganizationalStructureId ?? Guid.Empty));
                }

                // Combine all predicates with OR
                if (generalExpression == null)
                {
                    generalExpression = combinedPredicate;
                }
                else
                {
                    // Example: level A allowing only type T1 and level B allowing only department
                    // "hr" give (type is T1) Or (department is "hr").
                    generalExpression = generalExpression.Or(combinedPredicate);
                }
            }

            // When no non-empty levels exist, no document is admitted.
            return generalExpression ?? (ci => false);
        }



    }
}
