/*
 * Seeds the system "IssueCreatedDate" attribute definition for the HelpDesk module. It uses
 * DateTime data and a DateTime control, has labels in four languages, and is added and committed
 * in one pass.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class IssueCreatedDateAttributeDataSeeder : IDataSeeder
	{
		public async Task SeedDataAsync(DAOContext context)
		{
			// The trailing booleans are passed by position, so their meaning comes from the order
			// of AttributeDefinition.CreateSystem's parameters.
			var attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.HelpDesk, BusinessObjectType.Default, AttributeDataType.DateTime, AttributeControlType.DateTime, SystemAttributeCode.IssueCreatedDate, "IssueCreatedDate", "Data utworzenia", "Created date", "Erstellungsdatum", "Fecha de creación", false, false, true, false);
			await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
			await context.CommitAsync();
		}
	}
}
