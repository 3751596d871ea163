/*
 * Returns the document custom menu category name and list name. It reads them as two configuration
 * keys and packs them into a single DocumentUIConfigurationDto inside a list with status OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;


namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{

	/// <summary>
	/// Handler for Get DocumentUI Configuration Query
	/// </summary>
	public class GetDocumentUIConfigurationQueryHandler : IRequestHandler<GetDocumentUIConfigurationQuery, ICommandResult>
	{
		private readonly DAOContext context;
		public GetDocumentUIConfigurationQueryHandler(DAOContext context)
		{
			this.context = context;
		}

		/// <summary>
		/// Get DocumentUI Configuration
		/// </summary>
		public async Task<ICommandResult> Handle(GetDocumentUIConfigurationQuery request, CancellationToken cancellationToken)
		{
			// The two keys are read one after the other on the same context, and each lookup
			// returns a list of rows rather than a single value.
			var documentCustomMenuCategoryName = (await context.Configuration.GetByKey(ConfigurationKey.DocumentCustomMenuCategoryName)).Data;
			var documentCustomMenuListName = (await context.Configuration.GetByKey(ConfigurationKey.DocumentCustomMenuListName)).Data;

			return new CommandResult
			{
				Data = new List<DocumentUIConfigurationDto>
				{
					new()
						{
						// A key with no row leaves its property null; when a key has several rows,
						// only the first row's value is used.
						CustomMenuCategoryName = documentCustomMenuCategoryName.Any() ? documentCustomMenuCategoryName[0].Value : null,
						CustomMenuListName = documentCustomMenuListName.Any() ? documentCustomMenuListName[0].Value : null
					}
				},
				CommandStatus = Utilities.ResultStatus.OK

			};
		}
	}
}
