/*
 * Builds a query predicate over DocumentTypeEF with the same pattern as the document filter.
 * ToExpression skips levels reported empty and starts each remaining level at true. It adds a
 * check on the type's own Id when DocumentTypeAccessLevel is set, then joins the levels with Or.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.ConfigurationItems
{
    public class DocumentTypeAccessibleSpecification : Specification<DocumentTypeEF>
    {
        private readonly List<DocumentTypeDataAccessLevel> accessLevels;

        public DocumentTypeAccessibleSpecification(
            List<DocumentTypeDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }


        public override Expression<Func<DocumentTypeEF, bool>> ToExpression()
        {

            Expression<Func<DocumentTypeEF, bool>> generalExpression = null;


            foreach (var accessLevel in accessLevels.Where(x=> !x.IsEmpty()))
            {
                // Start with a true predicate combined with AND
                Expression<Func<DocumentTypeEF, bool>> combinedPredicate = ci => true;




                var typeLevel = accessLevel.DocumentTypeAccessLevel;
                if (typeLevel != null)
                {
                    // AnyDocumentType admits every type; otherwise the type's Id must be in the
                    // allowed list.
                    combinedPredicate = combinedPredicate.And(x =>
                        typeLevel.AnyDocumentType ||
                        typeLevel.AllowedDocumentTypes.Contains(x.Id)
                    );
                }


                // Combine all predicates with OR
                if (generalExpression == null)
                {
                    // A non-empty level without a type part stays true and admits every type.
                    generalExpression = combinedPredicate;
                }
                else
                {
                    // So one level that admits every type makes the whole predicate admit every
                    // type.
                    generalExpression = generalExpression.Or(combinedPredicate);
                }
            }


            // No non-empty levels means no document type passes.
            return generalExpression ?? (ci => false);
        }

    }
}
