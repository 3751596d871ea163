/*
 * Adds the IssueKnowledgeBasePost system attribute to the HelpDesk module: a LOB value shown
 * through a custom control, on the Issue business object type rather than BuiltInSchema. It is
 * built, added and committed in one pass, with no existence check beforehand.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Models;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;


public class AttributeDefinitionIssueKnowledgeBasePostDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.Issue,
			AttributeDataType.LOB,
			AttributeControlType.Custom,
			SystemAttributeCode.IssueKnowledgeBasePost,
			"IssueKnowledgeBasePost",
			"Artykuł bazy wiedzy",
			"Knowledge base post",
			"Wissensdatenbankartikel",
			"Artículo de la base de conocimiento",
			false,
			true,
			true,
			false
		);

		// With no ExistsBySystemCode guard, each call hands a new definition to AddAsync.
		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
