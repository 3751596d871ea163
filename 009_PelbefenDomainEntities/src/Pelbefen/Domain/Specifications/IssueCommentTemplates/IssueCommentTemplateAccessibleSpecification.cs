/*
 * Turns a list of comment-template access levels into one expression that decides which
 * IssueCommentTemplateEF rows may be read. Each non-empty level adds its own condition, the
 * conditions are OR-ed, and a list with no usable level matches nothing.
 */
namespace Pelbefen.Domain.Specifications.IssueCommentTemplates;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

public class IssueCommentTemplateAccessibleSpecification : Specification<IssueCommentTemplateEF>
{
    private readonly List<IssueCommentTemplateDataAccessLevel> accessLevels;

    public IssueCommentTemplateAccessibleSpecification(List<IssueCommentTemplateDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<IssueCommentTemplateEF, bool>> ToExpression()
    {
        Expression<Func<IssueCommentTemplateEF, bool>> main = null;
        // Levels for which IsEmpty is true are skipped and add no condition.
        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            // accessLevel 
            Expression<Func<IssueCommentTemplateEF, bool>> current = ci => true;
            var typeLevel = accessLevel.IssueCommentTemplateAccessLevel;
            // A level with no template part keeps its condition at true, so it grants every
            // template.
            if (typeLevel != null)
            {
                // AnyTemplate lets every row through; otherwise the row Id must be in
                // AllowedTemplateIds.
                current = current.And(x =>
                    typeLevel.AnyTemplate ||
                    typeLevel.AllowedTemplateIds.Contains(x.Id)
                );
            }


            // combine main condition
            if (main == null)
            {
                main = current;
            }
            else
            {
                main = main.Or(current);
            }
        }

        // With no usable level, main is still null and the result rejects every row.
        return main ?? (ci => false);
    }
}
