/*
 * Builds a filter that matches KnowledgeBasePostEF rows when the whole search text appears,
 * ignoring case, in the title, summary or body fields, or when any single word of the text equals
 * a tag title.
 */
namespace Pelbefen.Domain.Specifications.KnowledgeBases;

using System;
using System.Linq;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

public class KnowledgeBasePostFuzzySearchSpecification : Specification<KnowledgeBasePostEF>
{
    private readonly string searchText;

    public KnowledgeBasePostFuzzySearchSpecification(string searchText)
    {
        this.searchText = searchText;
    }

    public override Expression<Func<KnowledgeBasePostEF, bool>> ToExpression()
    {
        Expression<Func<KnowledgeBasePostEF, bool>> result = x => false;
        // Lower-cased, trimmed and split on single spaces, so repeated spaces give empty words,
        // e.g. "a  b" gives "a", "" and "b". A null search text throws here.
        var words = this.searchText.ToLower().Trim().Split(' ').ToList().AsEnumerable();

        // Here the whole text is searched, not the words, with both sides upper-cased so case is
        // ignored; an empty field never matches.
        result = result.Or(x => !string.IsNullOrEmpty(x.TitleOld) ? x.TitleOld.ToUpper().Contains(this.searchText.ToUpper()) : false);

        result = result.Or(x => !string.IsNullOrEmpty(x.SummaryOld) ? x.SummaryOld.ToUpper().Contains(this.searchText.ToUpper()) : false);

        result = result.Or(x => !string.IsNullOrEmpty(x.BodyOld) ? x.BodyOld.ToUpper().Contains(this.searchText.ToUpper()) : false);

        Expression<Func<KnowledgeBasePostEF, bool>> orTagsCondition = x => false;

        foreach (var word in words)
        {
            // Each word adds an OR on an exact match with the lower-cased tag title; word is a new
            // variable on each pass of the loop, so each lambda keeps its own word.
            orTagsCondition = orTagsCondition.Or(x => x.Tags.Any(postTag => postTag.Tag.Title.ToLower() == word.Trim()));
        }

        result = result.Or(orTagsCondition);

        return result;
    }
}
