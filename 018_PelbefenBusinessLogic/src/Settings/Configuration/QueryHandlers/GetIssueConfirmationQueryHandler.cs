/*
 * Builds the issue confirmation settings from two configuration entries, IssueConfirmationIsOn and
 * IssueConfirmationDays, read from the injected context. It returns them in a one-item list with
 * status OK.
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
    public class GetIssueConfirmationQueryHandler : IRequestHandler<GetIssueConfirmationQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueConfirmationQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetIssueConfirmationQuery request, CancellationToken cancellationToken)
        {
            var isOn = (await this.context.Configuration.GetByKey(ConfigurationKey.IssueConfirmationIsOn)).Data;
            var days = (await this.context.Configuration.GetByKey(ConfigurationKey.IssueConfirmationDays)).Data;
            return new CommandResult()
            {
                CommandStatus = Utilities.ResultStatus.OK,
                Data = new List<IssueConfirmationConfigurationDto> {
                    new IssueConfirmationConfigurationDto {
                        // Defaults apply per entry: a missing IsOn gives true and a missing Days
                        // gives 5. A stored "True" gives IsOn true and any other text gives false.
                        // A stored "7" gives Days 7, while non-numeric text makes int.Parse throw.
                        IsOn = isOn.Any() ? isOn[0].Value == bool.TrueString : true,
                        Days = days.Any() ? int.Parse(days[0].Value) : 5
                    }
                }
            };
        }
    }
}
