/*
 * Deletes a form tab and keeps the form's attributes on a tab. It clears the tab reference on
 * attributes of the deleted tab, runs the base delete, and then moves attributes of that form that
 * have no tab onto the first remaining tab.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.CommandHandlers;

internal class DeleteFormAttributeTabCommandHandler : DeleteCommandHandler<DeleteFormAttributeTabCommand, FormAttributeTab>
{
	public DeleteFormAttributeTabCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	protected override ICRUDDAORepository<FormAttributeTab> GetCRUDDAORepository()
	{
		return _context.FormAttributeTabRepository;
	}

	public override async Task<ICommandResult> Handle(DeleteFormAttributeTabCommand request, CancellationToken cancellationToken)
	{
		var tabList = (await _context.FormAttributeTabRepository.GetAsync(request.Id)).Data;
		var formId = Guid.Empty;
		// The form id is kept only when exactly one tab matched; otherwise the reassignment after
		// the delete is skipped.
		if (tabList.Count == 1)
		{
			formId = tabList[0].FormId;
		}

		// This happens before the base delete, so no attribute still references the tab when it is
		// removed.
		await _context.FormAttributeRepository.СlearFormTab(request.Id);
		await base.Handle(request, cancellationToken);
		if (formId != Guid.Empty)
		{
			var firstTabIdForForm = await _context.FormAttributeTabRepository.GetFirstTabIdForFormAsync(formId);
			// If Guid.Empty comes back, the attributes are left without a tab.
			if (firstTabIdForForm != Guid.Empty)
			{
				await _context.FormAttributeRepository.SetFormAttributeTabIdForAttributesWithoutTab(formId, firstTabIdForForm);
			}
		}

		return new CommandResult(request.Id);
	}
}
