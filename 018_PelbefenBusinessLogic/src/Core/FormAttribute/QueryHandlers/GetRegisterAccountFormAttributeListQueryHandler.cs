/*
 * Lists the form attributes of the user-registration form type for the tenant given in the
 * request, as DTOs whose attribute label is resolved to text in the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

/// <summary>
/// GetRegisterAccountFormAttributeListQueryHandler.
/// </summary>
public class GetRegisterAccountFormAttributeListQueryHandler : IRequestHandler<GetRegisterAccountFormAttributeListQuery, ICommandResult>
{
	private readonly DAOContextFactory contextFactory;
	private readonly IMapper mapper;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="contextFactory">The contextFactory.</param>
	/// <param name="mapper">The mapper.</param>
	public GetRegisterAccountFormAttributeListQueryHandler(DAOContextFactory contextFactory, IMapper mapper)
	{
		this.contextFactory = contextFactory;
		this.mapper = mapper;
	}

	/// <inheritdoc/>
	public async Task<ICommandResult> Handle(GetRegisterAccountFormAttributeListQuery request, CancellationToken cancellationToken)
	{
		// Loads the attribute's label entries so GetText can read them.
		request.AddWith($"{nameof(Domain.Entities.Forms.FormAttribute.Attribute)}.Label.Entries");
		// A tenant-specific context is created per request with EN_US and disposed when Handle
		// ends.
		using var context = this.contextFactory.CreateContextForHorizon(request.TenantId, LanguageCode.EN_US);
		var result = (await context.FormAttributeRepository.GetAllForType((int)FormDefinitionType.UserRegistration, request))
			.Convert(x =>
			{
				var dto = mapper.Map<FormAttributeDto>(x);
				// If the attribute has no label, LabelTranslated stays null.
				dto.Attribute.LabelTranslated = x.Attribute.Label?.GetText(context.UserLanguage);
				return dto;
			});

		return new CommandResult(result);
	}
}
