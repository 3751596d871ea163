/*
 * Seeds the LocationStructureIdentificationNumber attribute for the Structures module on the
 * LocationStructure type, a String value with a single-line text control. It is saved only if no
 * attribute with that system code exists yet.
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

public class AttributeDefinitionLSIdentificationNumberDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Seven label strings are passed instead of four, adding French, Vietnamese and Dutch
		// after the Polish, English, German and Spanish ones. This call therefore uses a different
		// CreateSystem overload from the four-label seeders.
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.LocationStructure,
			AttributeDataType.String,
			AttributeControlType.SingleLineText,
			SystemAttributeCode.LocationStructureIdentificationNumber,
			"LocationStructureIdentificationNumber",
			"Numer identyfikacyjny",
			"Identification number",
			"Identifikationsnummer",
			"Número de identificación",
			"Numéro d’identification",
			"Số định danh",
			"Identificatienummer",
			false,
			true,
			true,
			false
		);

		// Add and commit both sit inside the check, so a rerun makes no further calls after the
		// existence query.
		if (!await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode!.Value))
		{
			await context.AttributeDefinitionDAORepository.AddAsync(attribute);
			await context.CommitAsync();
		}
	}
}
