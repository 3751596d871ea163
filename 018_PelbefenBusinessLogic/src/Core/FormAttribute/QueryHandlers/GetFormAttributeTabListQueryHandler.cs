/*
 * Returns the tabs of one or more forms as FormAttributeTabDto items, each with its label
 * translated into the user's language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

public class GetFormAttributeTabListQueryHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper)
    : GetListQueryHandler<GetFormAttributeTabListQuery, FormAttributeTab>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override DataAccess.Core.Repositories.Common.IReadDAORepository<FormAttributeTab>
        GetReadDAORepository()
    {
        return context.FormAttributeTabRepository;
    }

    public override async Task<ICommandResult> Handle(GetFormAttributeTabListQuery request,
        CancellationToken cancellationToken)
    {
        // Loads the tab label's entries ("Label.Entries") so GetText below has translations to
        // choose from.
        request.AddWith(nameof(FormAttributeTab.Label)+"."+"Entries");

        // Tabs are fetched by the request's FormIds rather than through the generic list call on
        // GetReadDAORepository.
        var result = await context.FormAttributeTabRepository.GetAllAsync(request.FormIds, request);
        var data = result.Data;

        return new CommandResult(result.Convert(x =>
        {
            var tabDto = mapper.Map<FormAttributeTabDto>(x);
            // Tabs without a label get a null LabelTranslated.
            tabDto.LabelTranslated = x.Label?.GetText(context.UserLanguage);
            return tabDto;
        }));
    }
}
