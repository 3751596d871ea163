/*
 * Imports location structures, each a node of a tree that belongs to an organization, from a data
 * file. InitObjects loads the existing structures, with their attribute values, and all
 * organizations into memory, and puts the structures into the base models list. A mapped
 * "FullPathName" column is added as an extra destination attribute. It is split on " \ ", and the
 * first segment sets OrganizationId while the middle segments are walked down the existing tree to
 * set ParentId. Other known columns are written straight to their properties. Before each save,
 * FullPathName is rebuilt from the parent chain and the organization, and new nodes are added to
 * the in-memory list so that later parent lookups can find them.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
using Organization = Pelbefen.Domain.Entities.Organizations.Organization;
	public class LocationStructureDataFileImportService : DataFileImportService
	{
		/// <summary>
		/// These in-memory lists are what the path helpers search; they are never read back from
		/// the database during the import.
		/// </summary>
		protected List<LocationStructure> locationStructures { get; set; }
		protected List<Organization> organizations { get; set; }

		private readonly IStringLocalizer<SharedResource> sharedLocalizer;

		public LocationStructureDataFileImportService(DAOContext context, IStringLocalizer<SharedResource> sharedLocalizer, ILogger<DataFileImportService> logger, IServiceScopeFactory scopeFactory) : base(context, logger, scopeFactory)
		{
			this.sharedLocalizer = sharedLocalizer;
		}

		protected override async Task<bool> InitObjects()
		{
			// Attribute values are loaded with the structures.
			locationStructures = (await context.LocationStructureRepository.GetAllAsync(new Utilities.DataQueries.DataQuery().AddWith("AttributeValues"))).Data;
			organizations = (await context.OrganizationsRepository.GetAllAsync()).Data;

			locationStructures.ForEach(x => { models.Add(x); });

			return true;
		}

		protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
		{
			var result = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.LocationStructure, new Utilities.DataQueries.DataQuery())).Data;
			// A synthetic attribute with a fixed Id that lets a file column hold the whole path.
			// MapValue recognises it by its Name, not by its SystemAttributeCode.
			result.Add(new AttributeDefinition()
			{
				Id = new Guid("DED4E3F2-2AD7-422B-A2C8-1F388A0BE39E"),
				Name = "FullPathName",
				Label = Translation.Create("Location structure - full path", "Location structure - full path", sharedLocalizer["Location structure - full path"].Value),
				SystemAttributeCode = Pelbefen.Shared.SystemAttributeCode.AssetLocationStructure
			});

			return result;
		}

		protected override async Task<BaseModel> GetNewObject(string[] sourceObject, List<DataSourceAttributePair> mappings)
		{
			LocationStructure result = new();
			result.Id = Guid.NewGuid();
			if (!await MapFields(sourceObject, result, mappings)) return null;
			return result;
		}

		/// <summary>
		/// Builds the path by following ParentId through locationStructures up to the root,
		/// stopping when a parent is not in the list, and then puts the organization name in front.
		/// For example, an organization "Org", a root "Building" and a child "Floor 2" give "Org \
		/// Building \ Floor 2".
		/// </summary>
		private void GenerateFullPathLocationStructure(LocationStructure LocationStructure)
		{
			if (LocationStructure != null)
			{
				Guid? actLocationStructureId = LocationStructure.ParentId;
				var result = LocationStructure.Name;
				while (actLocationStructureId != null)
				{
					LocationStructure? actLS = locationStructures.Where(x => x.Id == actLocationStructureId).FirstOrDefault();
					if (actLS != null)
					{
						result = actLS.Name + " \\ " + result;
						actLocationStructureId = actLS.ParentId;
					}
					else actLocationStructureId = null;
				}

				var actOrganization = organizations.Where(x => x.Id == LocationStructure.OrganizationId).FirstOrDefault();
				if (actOrganization != null)
				{
					result = actOrganization.Name + " \\ " + result;
				}

				LocationStructure.FullPathName = result;
			}
		}

		private Organization GetOrganizationByFullPath(string strPath)
		{
			// The separator includes the spaces, and empty segments are dropped, so an empty
			// string gives no segments and the result is null.
			var paths = strPath.Split(" \\ ", StringSplitOptions.RemoveEmptyEntries).ToList();
			if (paths.Count > 0)
			{
				return organizations.Where(x => x.Name == paths[0]).FirstOrDefault();
			}

			return null;
		}

		/// <summary>
		/// The last segment is the node's own name and is never searched. "Org \ Building \ Floor
		/// 2" returns the root "Building" of Org, while "Org \ Building" has only two segments and
		/// returns null, so that node is a root.
		/// </summary>
		private LocationStructure GetParentLocationStructureByFullPath(string strPath)
		{
			LocationStructure Parent = null;
			var actOrganization = GetOrganizationByFullPath(strPath);

			if (actOrganization != null)
			{
				var paths = strPath.Split(" \\ ", StringSplitOptions.RemoveEmptyEntries).ToList();

				if (paths.Count > 2)
				{
					// The first level must be a root node, one with no parent, in the same
					// organization.
					Parent = locationStructures.Where(x => x.Name == paths[1] && x.ParentId == null && x.OrganizationId == actOrganization.Id).FirstOrDefault();
					if (Parent != null)
					{

						for (int i = 2; i < paths.Count - 1; i++)
						{
							// Each step has to match the name, the previous node as parent, and
							// the organization. Any miss returns null for the whole path.
							Parent = locationStructures.Where(x => x.Name == paths[i] && x.ParentId == Parent.Id && x.OrganizationId == actOrganization.Id).FirstOrDefault();
							if (Parent == null)
							{
								return null;
							}
						}
					}
				}
			}

			return Parent;
		}

		protected override async Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue)
		{
			var strValue = (propertyValue?.ToString() ?? "").Trim();
			propertyValue = strValue;

			// This only sets OrganizationId and ParentId. FullPathName itself is rebuilt on save,
			// and a path segment that is not found leaves the matching property as it was.
			if (destinationAttribute.Name == "FullPathName")
			{
				var actOrganization = GetOrganizationByFullPath(strValue);
				if (actOrganization != null)
				{
					(destinationObject as LocationStructure).OrganizationId = actOrganization.Id;
				}

				var parentLocationStructure = GetParentLocationStructureByFullPath(strValue);
				if (parentLocationStructure != null)
				{
					(destinationObject as LocationStructure).ParentId = parentLocationStructure.Id;
				}
			}
			else
			{
				if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LocationStructureName)
				{
					(destinationObject as LocationStructure).Name = strValue;
				}
				else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LocationStructureDescription)
				{
					(destinationObject as LocationStructure).Description = strValue;
				}
				else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LocationStructureAddressCity)
				{
					(destinationObject as LocationStructure).AddressCity = strValue;
				}
				else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LocationStructureAddressStreet)
				{
					(destinationObject as LocationStructure).AddressStreet = strValue;
				}
				else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LocationStructureAddressZipCode)
				{
					(destinationObject as LocationStructure).AddressZipCode = strValue;
				}
				else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LocationStructureAddressPhoneNumbers)
				{
					(destinationObject as LocationStructure).PhoneNumbers = strValue;
				}
				else if (destinationAttribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.LocationStructureTerritorialCode)
				{
					(destinationObject as LocationStructure).TerritorialCode = strValue;
				}
				else
				{
					// Uniqueness is checked only for attributes without a dedicated branch above.
					if (destinationAttribute.Unique)
						if (!await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue))
							return false;

					TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);
				}
			}


			return true;
		}

		protected override async Task<bool> SaveNewObject(BaseModel model)
		{
			var newLS = model as LocationStructure;

			// The path is built from the ParentId and OrganizationId set during mapping.
			GenerateFullPathLocationStructure(newLS);

			await context.LocationStructureRepository.AddAsync(newLS);
			// Adding the new node to the list lets later paths in the same import resolve it as a
			// parent.
			locationStructures.Add(newLS);
			return true;
		}

		protected override async Task<bool> SaveUpdateObject(BaseModel model)
		{
			var updateLS = model as LocationStructure;

			// The path is rebuilt on update too, because the mapping may have changed the name,
			// the parent or the organization.
			GenerateFullPathLocationStructure(updateLS);

			await context.LocationStructureRepository.EditAsync(updateLS);
			return true;
		}

		/// <summary>
		/// Always true, so no limit applies to the number of new location structures.
		/// </summary>
		protected override async Task<bool> CheckLicense(int numberOfNewItems)
		{
			return true;
		}
	}
}
