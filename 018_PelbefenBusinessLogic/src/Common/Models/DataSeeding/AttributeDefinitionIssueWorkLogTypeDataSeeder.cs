/*
 * Builds the IssueWorkLogType HelpDesk system attribute, a LOB value with a custom control on the
 * BuiltInSchema type. It then switches IsVisibleOutsideForm off before adding and committing it,
 * without an existence check.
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

public class AttributeDefinitionIssueWorkLogTypeDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		AttributeDefinition IssueWorkLogType = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.BuiltInSchema,
			AttributeDataType.LOB,
			AttributeControlType.Custom,
			SystemAttributeCode.IssueWorkLogType,
			"IssueWorkLogType",
			"Typ czasu pracy",
			"Worklog type",
			"Arbeitsprotokolltyp",
			"Tipo de jornada laboral",
			false,
			true,
			true,
			false
		);

		// Set between CreateSystem and AddAsync, so the object handed to the repository already
		// carries false. No other seeder here touches this property.
		IssueWorkLogType.IsVisibleOutsideForm = false;

		await context.AttributeDefinitionDAORepository.AddAsync(IssueWorkLogType);
		await context.CommitAsync();
	}
}
