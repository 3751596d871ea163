/*
 * Lists the form attributes that belong to the anonymous-issue form type for one horizon and
 * returns them as DTOs with translated labels. Handle first adds an include path to the request.
 * It then opens a context for the request's DralaDexId and loads the attributes for
 * FormDefinitionType.AnonymousIssue. Each entity is mapped to a FormAttributeDto with AutoMapper,
 * and LabelTranslated is filled from the label in the context's language.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

public class GetAnonymousIssueFormAttributeListQueryHandler(
    DAOContextFactory contextFactory,
    ICallingUserService callingUserService,
    IHttpContextAccessor contextAccessor,
    IMapper mapper
) : IRequestHandler<GetAnonymousIssueFormAttributeListQuery, ICommandResult>
{
    private readonly DAOContextFactory contextFactory = contextFactory;
    private readonly IHttpContextAccessor contextAccessor = contextAccessor;
    private readonly IMapper mapper = mapper;

    public async Task<ICommandResult> Handle(GetAnonymousIssueFormAttributeListQuery request,
        CancellationToken cancellationToken)
    {
        // The include path is added to the request before the query runs, because the request
        // itself is passed to the repository as its query below.
        request.AddWith("Attribute.Label.Entries");

        // The context is built for the requested horizon, since an anonymous caller has no user
        // context to scope it. LanguageCode.EN_US is passed when the context is created.
        using var context = contextFactory.CreateContextForHorizon(request.DralaDexId, LanguageCode.EN_US);
        // The enum is cast to int because GetAllForType takes an int type key. Passing the request
        // as the query argument carries the With entry added above.
        var formAttributes = await context.FormAttributeRepository.GetAllForType((int)FormDefinitionType.AnonymousIssue, request);
        return new CommandResult(formAttributes.Convert(x =>
        {
            var dto = mapper.Map<FormAttributeDto>(x);
            // If an attribute has no Label, the null-conditional leaves LabelTranslated null
            // instead of throwing.
            dto.Attribute.LabelTranslated = x.Attribute.Label?.GetText(context.UserLanguage);
            return dto;
        }));
    }
}
