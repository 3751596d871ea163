/*
 * Reads the SaveFileResourceOnDisk setting from the injected context and returns it, always with
 * status OK, as a one-item list holding a FileRepositoryConfigurationDto.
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
    public class GetFileRepositoryConfigurationQueryHandler : IRequestHandler<GetFileRepositoryConfigurationQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetFileRepositoryConfigurationQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetFileRepositoryConfigurationQuery request, CancellationToken cancellationToken)
        {
            var config = (await context.Configuration.GetByKey(ConfigurationKey.SaveFileResourceOnDisk)).Data;
            // No stored entry means the flag defaults to false.
            if (config.Count == 0)
            {
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<FileRepositoryConfigurationDto>() { new FileRepositoryConfigurationDto() { SaveFileResourceOnDisk = false } } };
            }
            // Only the first entry is read, and the string comparison is exact: "True" gives true,
            // while "true", "1" or any other text gives false.
            return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<FileRepositoryConfigurationDto>() { new FileRepositoryConfigurationDto() { SaveFileResourceOnDisk = config[0].Value == bool.TrueString } } };
        }
    }
}
