/*
 * Creates a tab on a form: it stores the label translation, maps the command to a new
 * FormAttributeTab placed after the form's highest order index, and commits it. After the commit,
 * the form's attributes that have no tab are moved onto the new tab, and the new tab id is
 * returned.
 */
namespace Pelbefen.BusinessLogic.Core.FormAttribute.CommandHandlers;

using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;

public class CreateFormAttributeTabCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : CreateCommandHandler<CreateFormAttributeTabCommand, FormAttributeTab>(context, mapper)
{
	private readonly TranslationService translationService = translationService;

	protected override ICRUDDAORepository<FormAttributeTab> GetCRUDDAORepository()
	{
		return _context.FormAttributeTabRepository;
	}

	public override async Task<ICommandResult> Handle(CreateFormAttributeTabCommand request, CancellationToken cancellationToken)
	{
		var translation = await translationService.AddOrUpdate(request.Label, $"{nameof(FormAttributeTab)}_{nameof(FormAttributeTab.Label)}");
		// If the translation service returns null, the LabelId from the request is kept.
		request.LabelId = translation?.Id ?? request.LabelId;
		var formAttributeTab = mapper.Map<FormAttributeTab>(request);
		formAttributeTab.Id = Guid.NewGuid();
		formAttributeTab.DralaDexId = _context.DralaDexId;
		// The order index is one above the form's current maximum, e.g. 3 gives 4; FormId.Value
		// requires FormId to be set.
		formAttributeTab.OrderIndex = await (GetCRUDDAORepository() as FormAttributeTabDAORepository).GetMaxOrderIndexOnForm(request.FormId.Value) + 1;
		await GetCRUDDAORepository().AddAsync(formAttributeTab);

		await _context.CommitAsync();
		// This runs after the commit, so the new tab row is already stored when attributes are
		// pointed at its id.
		await _context.FormAttributeRepository.SetFormAttributeTabIdForAttributesWithoutTab(request.FormId.Value, formAttributeTab.Id);
		return new CommandResult(formAttributeTab.Id);
	}
}
