/*
 * Returns a single form tab by id as a FormAttributeTabDto, overriding the base handler so that
 * the label entries are loaded and translated.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

public class GetFormAttributeTabQueryHandler(
    DAOContext context,
    IMapper mapper)
    : GetQueryHandler<GetFormAttributeTabQuery, FormAttributeTab>(context, mapper)
{
    protected override DataAccess.Core.Repositories.Common.IReadDAORepository<FormAttributeTab>
        GetReadDAORepository()
    {
        return context.FormAttributeTabRepository;
    }
    
    public override async Task<ICommandResult> Handle(GetFormAttributeTabQuery request,
        CancellationToken cancellationToken)
    {
        // The include path is added before GetAsync receives the request, so the label entries are
        // part of the loaded tab.
        request.AddWith(nameof(FormAttributeTab.Label)+"."+"Entries");
        
        var result = await context.FormAttributeTabRepository.GetAsync(request.Id, request);
        var data = result.Data;
        
        return new CommandResult(result.Convert(x =>
        {
            var tabDto = mapper.Map<FormAttributeTabDto>(x);
            // GetText picks the entry for context.UserLanguage; a tab with no label maps to a null
            // LabelTranslated.
            tabDto.LabelTranslated = x.Label?.GetText(context.UserLanguage);
            return tabDto;
        }));
    }
}
