/*
 * Builds the list of form attributes for a form, module, form type or the whole table. Handle
 * picks one repository query from the request flags and, for the form branch, fills in condition
 * and sub-form flags. It then rewrites LayoutOrderIndex in memory: colliding positions move to the
 * end of their group, and gaps within each tab are closed. Each entity is then mapped to
 * FormAttributeDto with its label translated into the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

public class GetFormAttributeListQueryHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper)
    : GetListQueryHandler<GetFormAttributeListQuery, Domain.Entities.Forms.FormAttribute>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Forms.FormAttribute>
        GetReadDAORepository()
    {
        return context.FormAttributeRepository;
    }

    public override async Task<ICommandResult> Handle(GetFormAttributeListQuery request,
        CancellationToken cancellationToken)
    {
        // Eager-loads "Attribute.Label.Entries" so the translation in the mapping step has entries
        // to read.
        request.AddWith(nameof(Domain.Entities.Forms.FormAttribute.Attribute)+"."+"Label.Entries");

        // Children's label entries are loaded only when the caller already asked for children's
        // attributes.
        if (request.With.Contains("Children.Attribute"))
        {
            request.AddWith("Children.Attribute.Label.Entries");
        }

        DataAccess.Core.Helpers.DataAccessResult<Domain.Entities.Forms.FormAttribute> result;

        // DefaultForm takes precedence over Module, which takes precedence over FormId; with none
        // of them set, the base repository returns all form attributes for the request.
        if (request.DefaultForm)
        {
            result = await context.FormAttributeRepository.GetAllForType((int)request.FormDefinitionType.Value, request);
        }
        else
        {
            if (request.Module != null)
            {
                result = await context.FormAttributeRepository.GetAllForModule(request.Module.Value, request);
            }
            else if (request.FormId != null)
            {
                // With IgnoreParentAttributeId false, the list is narrowed to ParentAttributeId;
                // otherwise every attribute of the form is returned.
                if (request.IgnoreParentAttributeId == false)
                {
                    result = await context.FormAttributeRepository.GetAllAsync(request.FormId.Value, request.ParentAttributeId, request);
                }
                else
                {
                    result = await context.FormAttributeRepository.GetAllAsync(request.FormId.Value, request);
                }
                
                var attributes = result.Data;
                foreach (var att in attributes)
                {
                    // HasCondition and HasAnySubFormAttribute are set only in this FormId branch,
                    // with one repository call per attribute. Sub-form checks run only for
                    // top-level issue-asset and issue-configuration-item attributes.
                    att.HasCondition = await context.FormAttributeConditionRepository.ExistsCondition(att.Id);
                    if (att.ParentId == null && (att.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets || att.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems))
                    {
                        att.HasAnySubFormAttribute = await context.FormAttributeRepository.HasAnySubFormAttribute(att.Id);
                    }
                }
            }
            else
            {
                result = await this.GetReadDAORepository().GetAllAsync(request);
            }
        }

        var data = result.Data;

        foreach (var att in data)
        {
            // Two attributes collide when they share index, section, tab and parent. The one met
            // first moves past the group's highest index: with indexes 2, 2 and 5 in a group, the
            // first 2 becomes 6, so the second 2 no longer collides.
            if (data.Where(x => x.LayoutOrderIndex == att.LayoutOrderIndex && x.LayoutSectionNumber == att.LayoutSectionNumber && x.FormAttributeTabId == att.FormAttributeTabId && x.ParentId == att.ParentId && x.Id != att.Id).ToList().Count > 0)
            {
                var maxOrderIndex = data?.Where(x => x.LayoutSectionNumber == att.LayoutSectionNumber && x.FormAttributeTabId == att.FormAttributeTabId && x.ParentId == att.ParentId)?.Max(x => x.LayoutOrderIndex) ?? -1;
                att.LayoutOrderIndex = maxOrderIndex + 1;
            }
        }

        foreach (var tabId in data.Select(x => x.FormAttributeTabId).Distinct().ToList())
        {
            var tabData = data?.Where(x => x.FormAttributeTabId == tabId)?.ToList();
            var tabMax = data?.Select(x => x.LayoutOrderIndex)?.Max() ?? -1;
            // x advances only when some attribute in the tab sits at x. On a gap, every later
            // attribute shifts down and the bound shrinks, so indexes 0, 2 and 3 become 0, 1 and
            // 2. Sections and parents within a tab are compacted together.
            for (int x = 0; x < tabMax;)
            {
                if (tabData?.Where(o => o.LayoutOrderIndex == x)?.ToList()?.Any() != true)
                {
                    foreach (var attr in tabData?.Where(o => o.LayoutOrderIndex > x)?.ToList())
                    {
                        attr.LayoutOrderIndex--;
                    }
                    tabMax = tabMax - 1;
                }
                else
                {
                    x++;
                }
            }
        }

      

        return new CommandResult(result.Convert(x =>
        {
            var attributeDto = mapper.Map<FormAttributeDto>(x);
            // A null label gives a null LabelTranslated.
            attributeDto.Attribute.LabelTranslated = x.Attribute.Label?.GetText(context.UserLanguage);
            return attributeDto;
        }));
    }
}
