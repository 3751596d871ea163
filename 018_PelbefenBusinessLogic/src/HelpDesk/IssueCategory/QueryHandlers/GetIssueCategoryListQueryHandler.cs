/*
 * Returns the issue categories the user may see, mapped to DTOs with texts in the user's language
 * and a comma-separated tag list. First, the request's include list is adjusted so that an
 * IssueType include also loads its name entries. When a name filter is set and the
 * InheritIssueCategoryTags configuration value is "1", each category's tags are collected from the
 * category and from its ancestors found in the same result. Otherwise, only the category's own
 * tags are used.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryListQueryHandler : GetListQueryHandler<GetIssueCategoryListQuery, Domain.Entities.HelpDdesk.IssueCategory>,
                                                    IRequestHandler<GetIssueCategoryListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetIssueCategoryListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper)
                : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }


        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetReadDAORepository()
        {
            return _context.IssueCategoryRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueCategoryListQuery request, CancellationToken cancellationToken)
        {
            var accessLevels = await conditionalGroupService.GetIssueCategoryDataAccessLevel();

            // Remove returns true only when "IssueType" was in the list. In that case it is
            // replaced by the deeper path "IssueType.Name.Entries", which loads the entries read
            // for the translated issue type name. A null With skips this step.
            if (request.With?.Remove("IssueType") ?? false)
            {
                request.With.Add("IssueType.Name.Entries");
            }

            var result = await _context.IssueCategoryRepository.GetAllAsync(accessLevels, request);

            DataAccessResult<IssueCategoryDto> dtoResult = null;

            // Inheritance is on only when the stored value is exactly the string "1", and any
            // other value turns it off.
            bool inheritTags = (await _context.Configuration.GetValueByKey(ConfigurationKey.InheritIssueCategoryTags)) == "1";

            // Inheritance applies only when both conditions hold: a non-empty NameFilter and the
            // setting on. Otherwise the plain mapping further down is used.
            if (!string.IsNullOrEmpty(request.NameFilter) & inheritTags)
            {
                // Parents are looked up only among the categories in this result, keyed by id, so
                // an ancestor that is not in the returned data ends the walk. ToDictionary throws
                // on duplicate ids.
                Dictionary<Guid, Domain.Entities.HelpDdesk.IssueCategory> categoryDict = result.Data.ToDictionary(x => x.Id);
                dtoResult = result.Convert(x =>
                {
                    var dto = mapper.Map<IssueCategoryDto>(x);
                    dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                    dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                    dto.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);

                    // The set drops duplicates when a category and one of its ancestors share a
                    // tag.
                    HashSet<string> tags = [];
                    Domain.Entities.HelpDdesk.IssueCategory current = x;
                    // Walks from the category up through its parents. For example, C (tag "b") has
                    // parent B (tag "a"), whose parent A is not in the result, so the tags are {b,
                    // a} and the walk stops at B.
                    while (current != null)
                    {
                        if (current.Relations != null)
                        {
                            // Unlike the plain branch, relations are filtered here by a loaded Tag
                            // rather than by TagId.
                            foreach (string tag in current.Relations.Where(r => r.Tag != null).Select(r => r.Tag.Title))
                                tags.Add(tag);
                        }

                        // The walk stops at a root with no ParentId or at a parent that is not in
                        // categoryDict.
                        if (current.ParentId.HasValue && categoryDict.TryGetValue(current.ParentId.Value, out Domain.Entities.HelpDdesk.IssueCategory parent))
                        {
                            current = parent;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Tags are sorted before joining, so the set {b, a} becomes "a,b".
                    dto.Tags = string.Join(",", tags.OrderBy(t => t));

                    if (dto.IssueType != null)
                    {
                        dto.IssueType.NameTranslated = x.IssueType.Name?.GetText(_context.UserLanguage);
                    }
                    return dto;
                });
            }
            else
            {
                dtoResult = result.Convert(x =>
                {
                    var dto = mapper.Map<IssueCategoryDto>(x);
                    dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                    dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                    dto.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);
                    // Only the category's own tags are used, in relation order, and repeated
                    // titles stay repeated. Null Relations give an empty string.
                    dto.Tags = x.Relations != null ? string.Join(",", x.Relations.Where(r => r.TagId.HasValue).Select(t => t.Tag.Title).ToList()) : String.Empty;
                    if (dto.IssueType != null)
                    {
                        dto.IssueType.NameTranslated = x.IssueType.Name?.GetText(_context.UserLanguage);
                    }
                    return dto;
                });
            }


            return new CommandResult(dtoResult);
        }
    }
}
