/*
 * Registers a network device asset CI type and builds what it needs to be used: a form holding
 * four existing asset attributes, a condition tying that form to the type, and three system grid
 * views filtered to the type. The type's new Guid flows into the form condition and every view,
 * and the form's Guid flows into each form attribute and the condition, so the type and form are
 * created before those rows. Three local functions build the views from the captured context, and
 * a single commit ends the method.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddAssetCITypeNetworkDeviceDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The type has no parent and is not user-defined. Its name and full path name are both
		// translation entries, each with eight language texts under a resource key.
		AssetCIType networkDevice = new()
		{
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			SystemTypeCode = SystemAssetCITypeCode.NetworkDevice,
			Name = Translation.Create("AssetCIType_NetworkDevice_Name", "Network device", "Urządzenie sieciowe", "Netzwerkgerät", "Dispositivo de red", "périphérique réseau", "Thiết bị mạng", "Netværksenhed"),
			FullPathName = Translation.Create("AssetCIType_NetworkDevice_FullPathName", "Network device", "Urządzenie sieciowe", "Netzwerkgerät", "Dispositivo de red", "périphérique réseau", "Thiết bị mạng", "Netværksenhed"),
			ParentId = null,
			UserDefined = false,
			AwailableForAssetCI = (int)Pelbefen.Shared.AssetCIType.Asset,
			Icon = "fad fa-network-wired"
		};
		await context.AssetCITypesRepository.AddAsync(networkDevice);

		// Attribute ids are looked up by system code, and the four results feed the form
		// attributes below through .Value.
		var name = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName);
		var dns = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDNSName);
		var ipv4 = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetIPv4Address);
		var mac = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetMacAddress);

		// Picks the form name pattern by user language, with an English fallback. For EN_US the
		// form name becomes "Form for " followed by the type's name text from GetText.
		var cformat = context.UserLanguage switch
		{
			LanguageCode.EN_US => "Form for {0}",
			LanguageCode.PL_PL => "Formularz dla {0}",
			LanguageCode.DE_DE => "Formular für {0}",
			LanguageCode.ES_ES => "Formulario para {0}",
			LanguageCode.FR_FR => "Formulaire pour {0}",
			LanguageCode.VI_VN => "Biểu mẫu cho {0}",
			LanguageCode.NL_NL => "Formulier voor {0}",
			_ => "Form for {0}"
		};
		// The form is neither the default nor a workflow form, and it is marked for both agents
		// and users.
		var form = new FormDefinition()
		{
			Id = Guid.NewGuid(),
			Name = string.Format(cformat, networkDevice.Name.GetText(context.UserLanguage)) ?? "unknown",
			Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement,
			BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.AssetCIType,
			Default = false,
			IsWorkflowForm = false,
			Agent = true,
			User = true,
			Type = 16
		};
		await context.FormDefinitionRepository.AddAsync(form);
		// Each attribute is bound to the new form through form.Id. The numbers 0 to 3 follow the
		// list order, from name down to MAC address.
		var attributes = new List<FormAttribute>(4)
			{
				FormAttribute.Create
				(context.DralaDexId,"AttributeDefinition_Asset_AssetName_Label", form.Id, name.Value, 0, 1, false),
				FormAttribute.Create(context.DralaDexId,"AttributeDefinition_Asset_AssetDNSName_Label", form.Id, dns!.Value, 1, 1, false),
				FormAttribute.Create(context.DralaDexId,"AttributeDefinition_Asset_AssetIPvFourAddress_Label", form.Id, ipv4!.Value, 2, 1, false),
				FormAttribute.Create(context.DralaDexId,"AttributeDefinition_Asset_AssetMacAddress_Label", form.Id, mac!.Value, 3, 1, false)
			};

		foreach (var att in attributes)
		{
			await context.FormAttributeRepository.AddAsync(att);
		}

		// The condition links the new type id with the form id, built with the user's language.
		var formCondition = FormDefinitionCondition.CreateAssetCiType(context.UserLanguage, networkDevice.Id, form.Id);
		await context.FormDefinitionCondition.AddAsync(formCondition);

		// Each view is named from the type name in the user's language. The same networkDevice.Id
		// filters the first two views by asset type and the third by CI type.
		await context.UIViewDefinition.AddAsync(GetSystemNetworkDeviceAssetGridView(networkDevice.Name.GetText(context.UserLanguage), networkDevice.Id));
		await context.UIViewDefinition.AddAsync(GetSystemNetworkDeviceClientAssetGridView(networkDevice.Name.GetText(context.UserLanguage), networkDevice.Id));
		await context.UIViewDefinition.AddAsync(GetSystemNetworkDeviceAssetCIConfigurationGridView(networkDevice.Name.GetText(context.UserLanguage), networkDevice.Id));

		// The local functions below are declared after this commit but are still callable above,
		// as C# allows. They read context.DralaDexId from the enclosing method.
		await context.CommitAsync();


		// Asset grid view for agents and users, named with a " template" suffix. It uses the asset
		// type configuration and an AssetDataFilter that lists only the given type id.
		UIViewDefinition GetSystemNetworkDeviceAssetGridView(string name, Guid assetTypeId)
		{
			return new UIViewDefinition
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name + " template",
				ViewType = UIViewType.System,
				ViewCode = HorizonGridKey.GridAssets,
				DefaultCode = assetTypeId,
				IsDefault = false,
				IsUserDefined = false,
				IsPredefined = true,
				IsAgent = true,
				IsUser = true,
				UIConfigurations = [new UIConfiguration
							{
								Id = Guid.NewGuid(),
								DralaDexId = context.DralaDexId,
								Key = HorizonGridKey.GridAssets,
								Value = BaseUIViewData.UIViewConfigurationAssetType
							}],
				UIViewDataFilters =
					[
						new UIViewDataFilter
						{
							Id = Guid.NewGuid(),
							DralaDexId = context.DralaDexId,
							Key = "AssetDataFilter",
							Value = new AssetDataFilter
							{
								AssetTypeIds = [assetTypeId]
							}.GetFormattedString()
						}
					]
			};
		}


		// Client variant of the asset grid view: shown to users but not agents, named with "
		// client template", and using the client asset configuration. Its filter is the same
		// single-type AssetDataFilter.
		UIViewDefinition GetSystemNetworkDeviceClientAssetGridView(string name, Guid assetTypeId)
		{
			return new UIViewDefinition
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name + " client template",
				ViewType = UIViewType.System,
				ViewCode = HorizonGridKey.GridAssets,
				DefaultCode = assetTypeId,
				IsDefault = false,
				IsUserDefined = false,
				IsPredefined = true,
				IsAgent = false,
				IsUser = true,
				UIConfigurations = [new UIConfiguration
							{
								Id = Guid.NewGuid(),
								DralaDexId = context.DralaDexId,
								Key = HorizonGridKey.GridAssets,
								Value = BaseUIViewData.UIViwConfigurationAssetClient
							}],
				UIViewDataFilters =
					[
						new UIViewDataFilter
						{
							Id = Guid.NewGuid(),
							DralaDexId = context.DralaDexId,
							Key = "AssetDataFilter",
							Value = new AssetDataFilter
							{
								AssetTypeIds = [assetTypeId]
							}.GetFormattedString()
						}
					]
			};
		}

		// Agent-only configuration item grid view named with the plain type name. It uses the
		// default CI type configuration and a CIDataFilter holding just the given CI type id.
		UIViewDefinition GetSystemNetworkDeviceAssetCIConfigurationGridView(string name, Guid ciTypeId)
		{
			return new UIViewDefinition
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name,
				ViewType = UIViewType.System,
				ViewCode = HorizonGridKey.GridConfigurationItems,
				DefaultCode = ciTypeId,
				IsDefault = false,
				IsUserDefined = false,
				IsPredefined = true,
				IsAgent = true,
				IsUser = false,
				UIConfigurations = [new UIConfiguration
							{
								Id = Guid.NewGuid(),
								DralaDexId = context.DralaDexId,
								Key = HorizonGridKey.GridConfigurationItems,
								Value = BaseUIViewData.UIViewConfigurationCITypeDefault
							}],
				UIViewDataFilters =
					[
						new UIViewDataFilter
						{
							Id = Guid.NewGuid(),
							DralaDexId = context.DralaDexId,
							Key = "CIDataFilter",
							Value = new CIDataFilter
							{
								CiTypeIds = [ciTypeId]
							}.GetFormattedString()
						}
					]
			};
		}
	}
}
