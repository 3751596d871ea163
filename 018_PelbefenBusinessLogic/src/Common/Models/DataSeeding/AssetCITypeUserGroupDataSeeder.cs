/*
 * Seeds the user group asset CI type and what it needs to work in the CMDB. It first ensures that
 * the has-access and manages relation types and the Person, IT system and data set types exist.
 * Each lookup by system code is followed by a create-and-commit only when nothing is found. It
 * then adds the user group type, its required form attribute and a predefined listing view
 * filtered to that type. It ends with the is-member-of relation type and four relation permits
 * that link the user group to Person, IT system and data set.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities.DataQueries;
using System.Text.Json;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
/// <summary>
/// Each missing prerequisite is committed on its own before the next step, so the Ids read from it
/// are already saved when later rows point at them.
/// </summary>
public class AssetCITypeUserGroupDataSeeder : IDataSeeder {
	public async Task SeedDataAsync(DAOContext context) {
		//// ################ USER GROUP ############
		var languageCode = context.UserLanguage;
		// These three codes are the only languages compared with context.UserLanguage, and only to
		// pick the name of the predefined view created further down.
		var english = LanguageCode.EN_US;
		var polish = LanguageCode.PL_PL;
		var germany = LanguageCode.DE_DE;

		// A user language other than the three checked leaves the view name at this initial value.
		var transl1 = "";
		//// Language Switch
		if (languageCode == english) transl1 = "Template user group";
		else if (languageCode == polish) transl1 = "Grupa użytkowników template";
		else if (languageCode == germany) transl1 = "Vorlagenbenutzergruppe";

		// ########################################
		// Setup Relation Types
		// ########################################
		var hasAccessRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_HasAccess_IsUsedBy);
		// Get-or-create: the relation type is built only when no row carries this system code.
		// Afterwards the nullable Id is set either way, which is why the permits below can read
		// .Value from it.
		if (!hasAccessRelationTypeId.HasValue) {
			var hasAccessRelationType = new CIRelationType() {
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = Translation.Create("CIRelation_Name_Has_Access", "has access", "ma dostęp", "Zugriff hat", "tiene acceso"),
				InverseName = Translation.Create("CIRelation_InverseName_Has_Access", "is used by", "jest używany przez", "wird verwendet von", "es utilizado por"),
				AccessPermissionType = true,
				SystemRelationCode = SystemCIRelationCode.CIRelation_HasAccess_IsUsedBy
			};
			// Committing here, and not once at the end, stores the new relation type before
			// anything refers to its Id.
			await context.CIRelationTypesRepository.AddAsync(hasAccessRelationType);
			await context.CommitAsync();
			// The new Id is copied back into the nullable variable so that later code treats found
			// and created types the same.
			hasAccessRelationTypeId = hasAccessRelationType.Id;
		}

		// Same get-or-create steps for the manages relation. Its Id is used only by the second
		// Person-to-user-group permit.
		var managesRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Manages_IsManagedBy);
		if (!managesRelationTypeId.HasValue) {
			var managesRelationType = new CIRelationType() {
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = Translation.Create("CIRelation_Name_Manages", "manages ", "zarządza ", "verwaltet", "gestiona"),
				InverseName = Translation.Create("CIRelation_InverseName_Manages", "is managed by", "jest zarządzany przez", "wird verwaltet von", "es gestionado por"),
				AccessPermissionType = true,
				SystemRelationCode = SystemCIRelationCode.CIRelation_Manages_IsManagedBy
			};
			await context.CIRelationTypesRepository.AddAsync(managesRelationType);
			await context.CommitAsync();
			managesRelationTypeId = managesRelationType.Id;
		}
		
		
		// ########################################
		// PERSON Type
		var personTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Person);
		// The Person type Id is the parent of both permits that lead to the user group.
		if (!personTypeId.HasValue) {
			var personType = new AssetCIType() {
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				SystemTypeCode = SystemAssetCITypeCode.Person,
				Name = Translation.Create("AssetCIType_Person_Name", "Person", "Osoba", "Person", "Persona"),
				FullPathName = Translation.Create("AssetCIType_Person_FullPathName", "Person", "Osoba", "Person", "Persona"),
				Icon = "fad fa-user-alt",
				ParentId = null,
				UserDefined = false,
				AwailableForAssetCI = 1
			};

			await context.AssetCITypesRepository.AddAsync(personType);
			await context.CommitAsync();
			personTypeId = personType.Id;
		}
		// ########################################
		// IT SYSTEM Type
		var sytemITTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.ITSystem);
		// Same pattern for the IT system type, which becomes the child of a has-access permit from
		// the user group.
		if (!sytemITTypeId.HasValue) {
			var sytemITType = new AssetCIType() {
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				SystemTypeCode = SystemAssetCITypeCode.ITSystem,
				Name = Translation.Create("AssetCIType_ITSystem_Name", "IT system", "System informatyczny", "IT System", "Sistema de TI"),
				FullPathName = Translation.Create("AssetCIType_Workstation_FullPathName", "IT system", "System informatyczny", "IT System", "Sistema de TI"),
				Icon = "fad fa-keyboard",
				ParentId = null,
				UserDefined = false,
				AwailableForAssetCI = 1
			};

			await context.AssetCITypesRepository.AddAsync(sytemITType);
			await context.CommitAsync();
			sytemITTypeId = sytemITType.Id;
		}
		// ########################################
		// DATASET Type
		var dataSetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.DataSet);
		// Same pattern for the data set type, the child of the second has-access permit.
		if (!dataSetTypeId.HasValue) {
			var dataSetType = new AssetCIType() {
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				SystemTypeCode = SystemAssetCITypeCode.DataSet,
				Name = Translation.Create("AssetCIType_DataSet_Name", "Data set", "Zbiór danych", "Datensatz", "Conjunto de datos"),
				FullPathName = Translation.Create("AssetCIType_DataSet_FullPathName", "Data set", "Zbiór danych", "Datensatz", "Conjunto de datos"),
				Icon = "fad fa-database",
				ParentId = null,
				UserDefined = false,
				AwailableForAssetCI = 1,
			};

			await context.AssetCITypesRepository.AddAsync(dataSetType);
			await context.CommitAsync();
			dataSetTypeId = dataSetType.Id;
		}

		// ########################################
		// User Group Type Create
		var userGroupType = new AssetCIType() {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			SystemTypeCode = SystemAssetCITypeCode.UserGroup,
			Name = Translation.Create("AssetCIType_UserGroup_Name", "User group", "Grupa użytkowników", "Benutzergruppe", "Grupo de usuarios"),
			FullPathName = Translation.Create("AssetCIType_UserGroup_FullPathName", "User group", "Grupa użytkowników", "Benutzergruppe", "Grupo de usuarios"),
			Icon = "fa-duotone fa-user-group",
			ParentId = null,
			UserDefined = false,
			AwailableForAssetCI = 1
		};

		// Unlike the types above, this type is added without any lookup, so every run inserts
		// another UserGroup type with a fresh Id.
		await context.AssetCITypesRepository.AddAsync(userGroupType);
		await context.CommitAsync();
		// The attribute data type seeder runs after the user group type is committed and before
		// the lookup below. That lookup reads the CIUserGroup attribute by its system code.
		await new CIUserGroupAttributeDataTypeDataSeeder().SeedDataAsync(context);

		// Create AssetCITypeFormAttribute for UserGroup AssetCIType
		var attributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIUserGroup);
		// The attribute goes first (index 0) in layout section 1 and is required. The
		// null-forgiving .Value throws when the lookup above finds no attribute, which stops the
		// seeding at this point.
		var assetCITypeFormAttribute = new AssetCITypeFormAttribute() {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			AssetCITypeId = userGroupType.Id,
			AttributeId = attributeId!.Value,
			LayoutSectionNumber = 1,
			LayoutOrderIndex = 0,
			AttributeRequired = true,
			Label = "#{AttributeDefinition_CIUserGroup_Label}"
		};
		// This is committed separately, so the form attribute is saved even if a later step fails.
		await context.AssetCITypeFormAttributeRepository.AddAsync(assetCITypeFormAttribute);
		await context.CommitAsync();

		// Create UIViewDefinition for UserGroup AssetCIType
		var uiView = new UIViewDefinition {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			Name = transl1,
			ViewType = UIViewType.ConfigurationItemListings,
			ViewCode = HorizonGridKey.GridConfigurationItems,
			DefaultCode = userGroupType.Id,
			IsDefault = false,
			IsUserDefined = false,
			IsPredefined = true,
			IsAgent = true,
			IsUser = false,
			UIConfigurations = new() {
				new UIConfiguration() {
					// Each nested configuration and filter row gets its own Id and the same
					// DralaDexId as the view that owns it.
					Id = Guid.NewGuid(),
					DralaDexId = context.DralaDexId,
					Key = HorizonGridKey.GridConfigurationItems,
					Value = BaseUIViewData.UIViewConfigurationCITypeDefault
				}
			},
			UIViewDataFilters = new() {
				new UIViewDataFilter() {
					// The filter lists only the new user group type Id, so the view shows user
					// group CIs. It is stored as the string returned by GetFormattedString.
					Id = Guid.NewGuid(),
					DralaDexId = context.DralaDexId,
					Key = "CIDataFilter",
					Value = new CIDataFilter() {
						CiTypeIds = [userGroupType.Id]
					}.GetFormattedString()
				}
			}
		};

		// The view is linked to the type through DefaultCode and the filter. Both hold
		// userGroupType.Id, so they must be set after that type is created.
		await context.UIViewDefinition.AddAsync(uiView);
		await context.CommitAsync();




		// ########################################
		// User Group - Is Member Of Relation Type
		var isMemberOfRelationType = new CIRelationType() {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			Name = Translation.Create("CIRelation_Name_Contains_IsMemberOf", "is member of", "jest członkiem", "ist Mitglied von", "es miembro de"),
			InverseName = Translation.Create("CIRelation_InverseName_Contains_IsMemberOf", "contains", "zawiera", "enthält", "contiene"),
			SystemRelationCode = SystemCIRelationCode.CIRelation_Is_Member_Of_Contains
		};

		// ########################################
		// Create User Group Relation Permits
		var personToUserGroupPermit = new CIRelationPermit() {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			ParentCIType = new AssetCIType() { Id = personTypeId.Value },
			ChildCIType = new AssetCIType() { Id = userGroupType.Id },
			RelationType = new CIRelationType() { Id = isMemberOfRelationType.Id }
		};

		// Same parent and child types as the permit above, but allowed through the manages
		// relation instead of is-member-of.
		var personToUserGroupPermit2 = new CIRelationPermit() {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			ParentCIType = new AssetCIType() { Id = personTypeId.Value },
			ChildCIType = new AssetCIType { Id = userGroupType.Id },
			RelationType = new CIRelationType { Id = managesRelationTypeId.Value }
		};

		// The user group is the parent here and the IT system type the child, under the has-access
		// relation that was found or created at the start.
		var userGroupToITSystemPermit = new CIRelationPermit() {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			ParentCIType = new AssetCIType() { Id = userGroupType.Id },
			ChildCIType = new AssetCIType() { Id = sytemITTypeId.Value },
			RelationType = new CIRelationType() { Id = hasAccessRelationTypeId.Value }
		};

		// Like the IT system permit, but it points at the data set type.
		var userGroupToDataSetPermit = new CIRelationPermit() {
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			ParentCIType = new AssetCIType() { Id = userGroupType.Id },
			ChildCIType = new AssetCIType() { Id = dataSetTypeId.Value },
			RelationType = new CIRelationType() { Id = hasAccessRelationTypeId.Value }
		};

		// The is-member-of type is added in the same commit as the permits that use its Id. It is
		// not looked up first, so each run adds another one.
		await context.CIRelationTypesRepository.AddAsync(isMemberOfRelationType);
		await context.CIRelationPermitRepository.AddAsync(personToUserGroupPermit);
		await context.CIRelationPermitRepository.AddAsync(personToUserGroupPermit2);
		await context.CIRelationPermitRepository.AddAsync(userGroupToITSystemPermit);
		await context.CIRelationPermitRepository.AddAsync(userGroupToDataSetPermit);
		// One commit stores the new relation type and all four permits together.
		await context.CommitAsync();
	}
}
