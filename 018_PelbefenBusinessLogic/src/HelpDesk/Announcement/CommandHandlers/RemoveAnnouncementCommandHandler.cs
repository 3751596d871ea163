/*
 * Deletes an announcement by letting the generic DeleteCommandHandler do the work, with this class
 * supplying only the repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.CommandHandlers;

public class RemoveAnnouncementCommandHandler
	:
		DeleteCommandHandler
		<
			RemoveAnnouncementCommand,
			AnnouncementDO
		>
{
	public RemoveAnnouncementCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// The base handler runs its delete against the announcement repository returned here.
	/// </summary>
	protected override ICRUDDAORepository<AnnouncementDO> GetCRUDDAORepository()
	{
		return this._context.AnnouncementRepository;
	}
}
