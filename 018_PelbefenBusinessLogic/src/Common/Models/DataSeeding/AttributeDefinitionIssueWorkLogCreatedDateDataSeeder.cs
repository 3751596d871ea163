/*
 * Seeds a HelpDesk system attribute on the BuiltInSchema type that holds a DateTime value with a
 * DateTime control. The code, name and English label all say work date, and IssueWorkLogWorkDate
 * is what gets stored, whatever the class and variable names say. It is added and committed with
 * no existence check.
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

public class AttributeDefinitionIssueWorkLogCreatedDateDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Anything that looks this attribute up must use SystemAttributeCode.IssueWorkLogWorkDate,
		// the code passed here.
		AttributeDefinition IssueWorkLogCreatedDate = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.BuiltInSchema,
			AttributeDataType.DateTime,
			AttributeControlType.DateTime,
			SystemAttributeCode.IssueWorkLogWorkDate,
			"IssueWorkLogWorkDate",
			"Data rozpoczęcia czasu pracy",
			"Work log work date",
			"Erstellungsdatum des Arbeitsprotokolls",
			"Registro de trabajo fecha de trabajo",
			false,
			true,
			true,
			false
		);

		await context.AttributeDefinitionDAORepository.AddAsync(IssueWorkLogCreatedDate);
		await context.CommitAsync();
	}
}
