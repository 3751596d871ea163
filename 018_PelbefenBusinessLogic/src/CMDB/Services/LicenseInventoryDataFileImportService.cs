/*
 * Imports license inventory rows from a data file into the database through the hooks of the
 * DataFileImportService base class. InitObjects puts the existing license inventories into the
 * shared models list. It also builds lookup tables that map names to Ids for license types,
 * software products and organizations, and full paths to Ids for organizational and location
 * structures. MapValue turns each trimmed cell into the value its attribute needs, using those
 * tables, and its lookups only find matches once InitObjects has filled them.
 * GetDestinationAttributes supplies the property names that MapValue passes to
 * TrySetPropertyValue. New and changed records are stored through InventoryLicensesService.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
	public class LicenseInventoryDataFileImportService : DataFileImportService
	{
		/// <summary>
		/// Existing license inventories, loaded in InitObjects and also added to the base class's
		/// models list.
		/// </summary>
		private List<LicenseInventory> licenseinventories;
		/// <summary>
		/// These five tables are filled in InitObjects and read by the Get* lookup helpers; the two
		/// structure tables are keyed by FullPathName, the others by Name.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, System.Guid> licenseTypes;
		private System.Collections.Generic.Dictionary<string, System.Guid> softwareProducts;
		private System.Collections.Generic.Dictionary<string, System.Guid> organizations;
		private System.Collections.Generic.Dictionary<string, System.Guid> organizationalStructures;
		private System.Collections.Generic.Dictionary<string, System.Guid> locationStructures;
		private readonly IServiceProvider serviceProvider;
		private readonly AssetHistoryService assetHistoryService;

		public LicenseInventoryDataFileImportService(DAOContext context, IServiceProvider serviceProvider, ILogger<DataFileImportService> logger, IServiceScopeFactory scopeFactory) : base(context, logger, scopeFactory)
		{
			this.serviceProvider = serviceProvider;
			// Resolved once here and passed to every Edit call in SaveUpdateObject.
			this.assetHistoryService = (AssetHistoryService)serviceProvider.GetService(typeof(AssetHistoryService));
		}

		/// <summary>
		/// Always true, so numberOfNewItems never limits how many license inventories an import may
		/// add.
		/// </summary>
		protected override async Task<bool> CheckLicense(int numberOfNewItems)
		{
			return true;
		}


		protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
		{
			// Loads the attribute definitions for the AssetManagement module and the
			// LicenseInventory object type.
			var result = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.AssetManagement, (int)BusinessObjectType.LicenseInventory, new Utilities.DataQueries.DataQuery())).Data;
			foreach (AttributeDefinition ad in result)
			{
				// Every "LicenseInventory" in the name is removed, and reference attributes are
				// then renamed to their Id properties. For example, "LicenseInventoryLicenseType"
				// becomes "LicenseType", then "LicenseTypeId". Names outside the switch keep the
				// stripped form.
				ad.Name = ad.Name.Replace("LicenseInventory", "");

				switch (ad.Name)
				{
					case "LicenseType":
						ad.Name = "LicenseTypeId";
						break;
					case "SoftwareProduct":
						ad.Name = "SoftwareProductId";
						break;
					case "OrganizationalStructure":
						ad.Name = "OrganizationalStructureId";
						break;
					case "LocationStructure":
						ad.Name = "LocationStructureId";
						break;
					case "Organization":
						ad.Name = "OrganizationId";
						break;
					case "DistributorOrganization":
						ad.Name = "DistributorOrganizationId";
						break;
				}
			}

			return result;
		}

		protected override async Task<BaseModel> GetNewObject(string[] sourceObject, List<DataSourceAttributePair> mappings)
		{
			// The Id is set before mapping, so the uniqueness check in MapValue already sees an
			// object with an Id. When MapFields returns false, null is returned instead of the
			// object.
			LicenseInventory lic = new();
			lic.Id = Guid.NewGuid();
			if (!await MapFields(sourceObject, lic, mappings)) return null;
			return lic;
		}

		protected override async Task<bool> InitObjects()
		{
			// Existing records go into models as well, which is what the base class works with.
			licenseinventories = (await context.LicenseInventoryRepository.GetAllAsync()).Data;
			licenseinventories.ForEach(x => { models.Add(x); });

			// When two records share a name, only the first one returned is kept, so later
			// duplicates can never be matched by the import.
			licenseTypes = new Dictionary<string, Guid>();
			(await context.LicenseTypeRepository.GetAllAsNoTrackingAsync()).Data.ForEach(x => { if (!licenseTypes.ContainsKey(x.Name)) licenseTypes.Add(x.Name, x.Id); });

			softwareProducts = new Dictionary<string, Guid>();
			(await context.SoftwareProductRepository.GetAllAsNoTrackingAsync()).Data.ForEach(x => { if (!softwareProducts.ContainsKey(x.Name)) softwareProducts.Add(x.Name, x.Id); });

			organizations = new Dictionary<string, Guid>();
			(await context.OrganizationsRepository.GetAllAsNoTrackingAsync()).Data.ForEach(x => { if (!organizations.ContainsKey(x.Name)) organizations.Add(x.Name, x.Id); });

			// Structures are keyed by FullPathName, so the file has to give the whole path, not
			// just the node's name.
			organizationalStructures = new Dictionary<string, Guid>();
			(await context.OrganizationalStructuresRepository.GetAllAsNoTracking()).Data.ToList().ForEach(x => { if (!organizationalStructures.ContainsKey(x.FullPathName)) organizationalStructures.Add(x.FullPathName, x.Id); });

			locationStructures = new Dictionary<string, Guid>();
			(await context.LocationStructureRepository.GetAllAsNoTracking()).Data.ToList().ForEach(x => { if (!locationStructures.ContainsKey(x.FullPathName)) locationStructures.Add(x.FullPathName, x.Id); });

			return true;
		}

		protected override async Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue)
		{
			// A null cell becomes an empty string, and all lookups and conversions below use the
			// trimmed text.
			var strValue = (propertyValue?.ToString() ?? "").Trim();

			if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryLicenseType)
			{
				// An unknown name gives null from GetLicenseType, so the reference property is set
				// to null.
				propertyValue = GetLicenseType(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryLicenseKind)
			{
				// Passing through float truncates toward zero, so "2.9" becomes 2. A null from
				// GetNumeric leaves the kind unset, unlike the quantity fields.
				var kindValue = GetNumeric(strValue);
				if (kindValue == null) return true;
				propertyValue = (int)(float)kindValue;
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventorySoftwareProduct)
			{
				propertyValue = GetSoftwareProduct(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryOrganization)
			{
				propertyValue = GetOrganization(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryOrganizationalStructure)
			{
				propertyValue = GetOrganizationalStructure(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryLocationStructure)
			{
				propertyValue = GetLocationStructure(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryDistributorOrganization)
			{
				// The distributor is resolved from the same organizations table as the owning
				// organization.
				propertyValue = GetOrganization(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryExpiryDate ||
									destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventorySupportDate ||
									destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryPurchaseDate)
			{
				propertyValue = GetDateTime(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryNetUnitPrice ||
									destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryPurchaseVAT ||
									destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryGrossUnitPrice)
			{
				propertyValue = GetNumeric(strValue);
			}
			else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryQuantityPerUsers ||
									destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LicenseInventoryQuantityPerComputers)
			{
				// A null from GetNumeric becomes 0 here, and a fraction is truncated, so "7.8"
				// gives 7.
				propertyValue = (int)(float)(GetNumeric(strValue) ?? 0);
			}
			else
			{
				propertyValue = strValue;
			}

			// Uniqueness is checked on the converted value, so reference attributes are compared
			// by Id, not by name. A false result stops the mapping of this object.
			if (destinationAttribute.Unique)
				if (!await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue))
					return false;

			// destinationAttribute.Name is the property name produced by GetDestinationAttributes,
			// for example "SoftwareProductId".
			TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);

			return true;
		}

		/// <summary>
		/// An unknown key makes the dictionary indexer throw KeyNotFoundException. The exception is
		/// logged and null is returned instead, so one bad cell does not stop the import.
		/// </summary>
		private object GetLicenseType(string propertyValue)
		{
			object result = null;
			try
			{
				result = licenseTypes[propertyValue];
			}
			catch (Exception ex)
			{
				logger.LogError("LicenseInventoryDataFileImportService GetLicenseType" + ex.ToString(), ex);
			}
			return result;
		}

		/// <summary>
		/// Same lookup pattern as GetLicenseType, over the software product table.
		/// </summary>
		private object GetSoftwareProduct(string propertyValue)
		{
			object result = null;
			try
			{
				result = softwareProducts[propertyValue];
			}
			catch (Exception ex)
			{
				logger.LogError("LicenseInventoryDataFileImportService GetSoftwareProduct" + ex.ToString(), ex);
			}
			return result;
		}

		/// <summary>
		/// Serves both the Organization and the DistributorOrganization attributes.
		/// </summary>
		private object GetOrganization(string propertyValue)
		{
			object result = null;
			try
			{
				result = organizations[propertyValue];
			}
			catch (Exception ex)
			{
				logger.LogError("LicenseInventoryDataFileImportService GetOrganization" + ex.ToString(), ex);
			}
			return result;
		}

		/// <summary>
		/// The key must match an organizational structure's FullPathName exactly, after trimming.
		/// </summary>
		private object GetOrganizationalStructure(string propertyValue)
		{
			object result = null;
			try
			{
				result = organizationalStructures[propertyValue];
			}
			catch (Exception ex)
			{
				logger.LogError("LicenseInventoryDataFileImportService GetOrganizationalStructure" + ex.ToString(), ex);
			}
			return result;
		}

		/// <summary>
		/// The key must match a location structure's FullPathName exactly, after trimming.
		/// </summary>
		private object GetLocationStructure(string propertyValue)
		{
			object result = null;
			try
			{
				result = locationStructures[propertyValue];
			}
			catch (Exception ex)
			{
				logger.LogError("LicenseInventoryDataFileImportService GetLocationStructure" + ex.ToString(), ex);
			}
			return result;
		}

		protected override async Task<bool> SaveNewObject(BaseModel model)
		{
			var newLI = model as LicenseInventory;
			// A new InventoryLicensesService is built for each save and shares this import's
			// context.
			var lic = new InventoryLicensesService(context, serviceProvider);
			await lic.Inventory(newLI);
			return true;
		}

		protected override async Task<bool> SaveUpdateObject(BaseModel model)
		{
			var updateLi = model as LicenseInventory;
			var lic = new InventoryLicensesService(context, serviceProvider);
			// The edit goes through InventoryLicensesService together with the asset history
			// service resolved in the constructor.
			await lic.Edit(updateLi, this.assetHistoryService);
			return true;
		}
	}
}
