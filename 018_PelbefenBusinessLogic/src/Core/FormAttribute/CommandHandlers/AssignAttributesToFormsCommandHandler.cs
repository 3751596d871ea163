/*
 * Assigns each requested attribute definition to each requested form by adding a FormAttribute row
 * for every pair that Exists does not report, and returns how many rows were added. Without a tab
 * name, the new row goes to the tab id from GetFirstTabIdForFormAsync. With a tab name, only forms
 * that have a tab whose label text matches get the attribute, on the first matching tab. All
 * additions are committed together by one CommitAsync after the loops.
 */
using Pelbefen.Utilities;
namespace Pelbefen.BusinessLogic.Core.FormAttribute.CommandHandlers;

using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;

internal class AssignAttributesToFormsCommandHandler(DAOContext context) : IRequestHandler<AssignAttributesToFormsCommand, ICommandResult>
{
	readonly DAOContext context = context;

	public async Task<ICommandResult> Handle(AssignAttributesToFormsCommand request, CancellationToken cancellationToken)
	{
		// Counts only the rows actually added; existing pairs and ids without a definition are not
		// counted, e.g. 2 attributes × 3 forms with one existing pair gives 5.
		int attributeAssign = 0;

		if (string.IsNullOrEmpty(request.TabName))
		{
			foreach (var attributeId in request.AttributeIds)
			{
				// An id with no definition is skipped without error; the definition's name is only
				// used to build the label key.
				var attrDef = (await this.context.AttributeDefinitionDAORepository.GetAsync(attributeId)).Data.FirstOrDefault();
				if (attrDef != null)
				{
					string attrName = attrDef.Name;
					foreach (var formId in request.FormIds)
					{
						// Check for exists attribute tagName in this form - attribute wasn't add to this form by this command
						if (!await this.context.FormAttributeRepository.Exists(formId, attributeId))
						{
							var firstTabFormId = await this.context.FormAttributeTabRepository.GetFirstTabIdForFormAsync(formId);
							// The label key embeds the attribute name, e.g. Serial gives
							// AttributeDefinition_Asset_Serial_Label; 1000 and 1 are the same for
							// every new row.
							var formAttribute = Domain.Entities.Forms.FormAttribute.Create(context.DralaDexId, $"AttributeDefinition_Asset_{attrName}_Label", formId, attributeId, 1000, 1);
							// A Guid.Empty result leaves the new row without a tab id.
							if (firstTabFormId != Guid.Empty)
							{
								formAttribute.FormAttributeTabId = firstTabFormId;
							}

							await this.context.FormAttributeRepository.AddAsync(formAttribute);
							attributeAssign++;
						}
					}
				}
			}
		}
		else
		{
			foreach (var attributeId in request.AttributeIds)
			{
				var attrDef = (await this.context.AttributeDefinitionDAORepository.GetAsync(attributeId)).Data.FirstOrDefault();
				if (attrDef != null)
				{
					string attrName = attrDef.Name;
					foreach (var formId in request.FormIds)
					{
						// The form's tabs are loaded with their label entries inside the attribute
						// loop, so they are fetched again for every attribute.
						var tabsOfForm = (await this.context.FormAttributeTabRepository.GetAllAsync(formId, new DataQuery().AddWith("Label.Entries"))).Data.ToList();
						// A tab matches if any of its label entries equals the tab name after both
						// are upper-cased; if several tabs match, the first in list order is used.
						var correctTab = tabsOfForm.Where(x => x.Label.Entries.Any(e => e.Text.ToUpper() == request.TabName.ToUpper())).ToList();
						// This form contains tab with this name
						if (correctTab.Count > 0)
						{
							// Check for exists attribute tagName in this form - attribute wasn't add to this form by this command
							if (!await this.context.FormAttributeRepository.Exists(formId, attributeId))
							{
								var formAttribute = Domain.Entities.Forms.FormAttribute.Create(context.DralaDexId, $"AttributeDefinition_Asset_{attrName}_Label", formId, attributeId, 1000, 1, formAttributeTabId: correctTab[0].Id);
								await this.context.FormAttributeRepository.AddAsync(formAttribute);
								attributeAssign++;
							}
						}
					}
				}
			}
		}

		// One commit covers every row added in either branch.
		await this.context.CommitAsync();
		// Data carries the count of added rows.
		return new CommandResult(ResultStatus.OK) { Data = attributeAssign };
	}
}
