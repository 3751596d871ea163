/*
 * Fills in missing translated names for existing asset CI types and CI relation types from their
 * older plain-string fields. All asset CI types are loaded without tracking, together with the
 * entries of their Name, Description and FullPathName translations. All relation types are loaded
 * with the entries of Name and InverseName. Each entity whose translation is null while its old
 * text is present gets a new translation built from that text. Every loaded entity is passed to
 * EditAsync, and a single commit at the end saves both loops.
 */
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetCiTypeTranslationDataSeeder : IDataSeeder {

	public async Task SeedDataAsync(DAOContext context) {
		// The translation entries are loaded so that the null checks below test whether a
		// translation exists, and not just whether it was loaded.
		var assetCiTypes = (await context.AssetCITypesRepository.GetAllAsNoTrackingAsync(new DataQuery()
				.AddWith(nameof(AssetCITypeDto.Name) + ".Entries")
				.AddWith(nameof(AssetCITypeDto.Description) + ".Entries")
				.AddWith(nameof(AssetCITypeDto.FullPathName) + ".Entries")))
			.Data;

		foreach (var assetCiType in assetCiTypes) {
			// The key joins a prefix, the old text and a suffix. For example, NameOld "Server"
			// gives "AssetCIType_Server_Name", and "Server" is passed as both text values. A type
			// that already has a Name keeps it.
			if (assetCiType.Name == null && assetCiType.NameOld != null)
				assetCiType.Name = Translation.Create("AssetCIType_" + assetCiType.NameOld + "_Name",
					assetCiType.NameOld, assetCiType.NameOld);

			if (assetCiType.Description == null && assetCiType.DescriptionOld != null)
				assetCiType.Description = Translation.Create("AssetCIType_" + assetCiType.DescriptionOld + "_Description",
					assetCiType.DescriptionOld, assetCiType.DescriptionOld);

			if (assetCiType.FullPathName == null && assetCiType.FullPathNameOld != null)
				assetCiType.FullPathName = Translation.Create("AssetCIType_" + assetCiType.FullPathNameOld + "_FullPathName",
					assetCiType.FullPathNameOld, assetCiType.FullPathNameOld);

			// EditAsync is called for every type, including those whose three checks changed
			// nothing.
			await context.AssetCITypesRepository.EditAsync(assetCiType);
		}


		// #########################################################
		// CIRelationType
		var assetCiRelationTypes = (await context.CIRelationTypesRepository.GetAllAsync(new DataQuery()
			.AddWith(nameof(CIRelationType.Name) + ".Entries")
			.AddWith(nameof(CIRelationType.InverseName) + ".Entries"))).Data;

		// The same null checks apply to relation types. Here the keys start with "CIRelationType_"
		// and end with "_Name" or "_InverseName".
		foreach (var assetCiRelationType in assetCiRelationTypes) {
			if (assetCiRelationType.Name == null && assetCiRelationType.NameOld != null)
				assetCiRelationType.Name = Translation.Create("CIRelationType_" + assetCiRelationType.NameOld + "_Name",
					assetCiRelationType.NameOld, assetCiRelationType.NameOld);

			if (assetCiRelationType.InverseName == null && assetCiRelationType.InverseNameOld != null)
				assetCiRelationType.InverseName = Translation.Create($"CIRelationType_{assetCiRelationType.InverseNameOld}_InverseName",
					assetCiRelationType.InverseNameOld, assetCiRelationType.InverseNameOld);

			await context.CIRelationTypesRepository.EditAsync(assetCiRelationType);
		}

		// Only this commit saves the edits from both loops, so nothing is written if an earlier
		// step throws.
		await context.CommitAsync();
	}
}
