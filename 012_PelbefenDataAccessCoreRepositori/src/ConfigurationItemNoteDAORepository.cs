using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for notes attached to a configuration item, read by the note widget.
/// </summary>
public class ConfigurationItemNoteDAORepository(EntityContext context, IMapper mapper)
	: CRUDDAORepository<ConfigurationItemNote, ConfigurationItemNoteEF>(context, mapper)
{
	protected override DbSet<ConfigurationItemNoteEF> GetEntityRepository()
	{
		return _context.ConfigurationItemNotes;
	}

	/// <summary>
	/// Returns every note of the item, including when none exist (empty list), with no ordering
	/// applied here.
	/// </summary>
	private IQueryable<ConfigurationItemNoteEF> CreateBaseQueryForGetAll(
		Guid ciId)
	{
		return GetEntityRepository()
			.Where(x => x.ConfigurationItemId == ciId);
	}

	/// <summary>
	///     Gets the CI notes (data for the CI note widget) by ci id.
	/// </summary>
	/// <param name="ciId">The CI id.</param>
	/// <param name="lang">The language which is used for this request.</param>
	/// <param name="isAgent">Flag that indicates if the current user is an Agent.</param>
	/// <returns> A list of CINote widget data dto. </returns>
	public async Task<List<CINoteWidgetDataDto>> GetCINoteWidgetDataList(
		Guid ciId,
		LanguageCode lang,
		bool isAgent = false
	)
	{
		// The whole projection runs in the database; author and editor names, dates and images
		// come back null when the matching user id is null, so rows without a creator or editor
		// still appear.
		var result = await CreateBaseQueryForGetAll(ciId)
			.Select(x => new CINoteWidgetDataDto
			{
				Id = x.Id,
				ConfigurationItemId = x.ConfigurationItemId,
				Content = x.Content,
				ContentPlainText = x.ContentPlainText,
				OrderIndex = x.OrderIndex,
				CreatedByUserId = x.CreatedByUserId,
				CreatedByFullName = x.CreatedByUserId.HasValue ? x.CreatedByUser.Person.FullName : null,
				CreatedDate = x.CreatedByUserId.HasValue ? x.CreatedDate : null,
				UpdatedByUserId = x.UpdatedByUserId,
				UpdatedByFullName = x.UpdatedByUserId.HasValue ? x.UpdatedByUser.Person.FullName : null,
				UpdatedDate = x.UpdatedByUserId.HasValue ? x.UpdatedDate : null,
				UserIdentityLogoFileResourceId = x.CreatedByUserId.HasValue ? x.CreatedByUser.LogoFileResourceId : null,
				PersonPhotoFileResourceId = x.CreatedByUserId.HasValue ? x.CreatedByUser.Person.PhotoFileResourceId : null
			})
			.ToListAsync();

		return result;
	}
}
