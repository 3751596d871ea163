/*
 * Seeds five Structures attributes on the Organization type for address details: property number,
 * apartment number, commune, province and county. Each is a String value with a single-line text
 * control, seven labels and all four flags false. All five definitions are built up front into an
 * array. Each is then added only if its system code is not yet stored, and one commit at the end
 * saves whatever was added.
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

public class AttributeDefinitionOrganizationAdd_PropertyNumber_ApartmentNumber_Province_Commune_CountyDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Every definition is created even when it will be skipped, and only the loop decides
		// which ones reach the repository. The array order fixes the order of AddAsync calls:
		// property number, apartment number, commune, province, county.
		AttributeDefinition[] attributes = [

			AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Organization,
			AttributeDataType.String,
			AttributeControlType.SingleLineText,
			SystemAttributeCode.OrganizationAddressPropertyNumber,
			"OrganizationAddressPropertyNumber",
			"Numer nieruchomości",
			"Property Number",
			"Hausnummer",
			"Número de propiedad",
			"Numéro de propriété",
			"Số bất động sản",
			"Huisnummer",
			false,
			false,
			false,
			false
		),

		AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Organization,
			AttributeDataType.String,
			AttributeControlType.SingleLineText,
			SystemAttributeCode.OrganizationAddressApartmentNumber,
			"OrganizationAddressApartmentNumber",
			"Numer lokalu",
			"Apartment Number",
			"Wohnungsnummer",
			"Número de apartamento",
			"Numéro d'appartement",
			"Số căn hộ",
			"Appartementnummer",
			false,
			false,
			false,
			false
		),

		AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Organization,
			AttributeDataType.String,
			AttributeControlType.SingleLineText,
			SystemAttributeCode.OrganizationAddressCommune,
			"OrganizationAddressCommune",
			"Gmina",
			"Municipality",
			"Gemeinde",
			"Municipio",
			"Commune",
			"Xã",
			"Gemeente",
			false,
			false,
			false,
			false
		),

		AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Organization,
			AttributeDataType.String,
			AttributeControlType.SingleLineText,
			SystemAttributeCode.OrganizationAddressProvince,
			"OrganizationAddressProvince",
			"Województwo",
			"Province",
			"Provinz",
			"Provincia",
			"Province",
			"Tỉnh",
			"Provincie",
			false,
			false,
			false,
			false
		),

		AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Organization,
			AttributeDataType.String,
			AttributeControlType.SingleLineText,
			SystemAttributeCode.OrganizationAddressCounty,
			"OrganizationAddressCounty",
			"Powiat",
			"County",
			"Landkreis",
			"Condado",
			"Comté",
			"Huyện",
			"District",
			false,
			false,
			false,
			false

		)];

		foreach (var element in attributes)
		{
			// Checked per element, so a partly seeded database gets completed. For example, if
			// property number and commune already exist, only apartment number, province and
			// county are added.
			if (!await context.AttributeDefinitionDAORepository.ExistsBySystemCode(element.SystemAttributeCode!.Value))
			{
				await context.AttributeDefinitionDAORepository.AddAsync(element);
			}
		}
		// Sits outside the loop, so it runs once per call, including when all five codes already
		// exist and nothing was added.
		await context.CommitAsync();
	}
}
