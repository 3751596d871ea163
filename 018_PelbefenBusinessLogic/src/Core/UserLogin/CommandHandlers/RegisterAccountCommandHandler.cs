using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.CMDB.Person.CommandHandlers;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Account.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;

/// <summary>
/// Self-registration: the person (with the form's attribute values) in the organization of the
/// tenant named in the request, then its login, each made as the console's person and login forms
/// make them.
/// </summary>
public class RegisterAccountCommandHandler : IRequestHandler<RegisterAccountCommand, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    private readonly IMapper mapper;
    private readonly IServiceProvider serviceProvider;
    private readonly IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer;

    public RegisterAccountCommandHandler(DAOContextFactory contextFactory, IMapper mapper, IServiceProvider serviceProvider, IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer)
    {
        this.contextFactory = contextFactory;
        this.mapper = mapper;
        this.serviceProvider = serviceProvider;
        this.localizer = localizer;
    }

    public async Task<ICommandResult> Handle(RegisterAccountCommand request, CancellationToken cancellationToken)
    {
        // The caller has no account yet, so the context is made for the tenant the request names.
        using var context = contextFactory.CreateContextForHorizon(request.TenantId);

        if (await context.UserLoginRepository.ExistsLogin(request.UserName))
        {
            return new CommandResult(ResultStatus.Conflict).AddErrorMessage(nameof(request.UserName), "Given username is already taken!");
        }

        // Checked before the person is stored, so a refused password leaves nothing behind.
        var validationError = await new UserLoginPasswordPolicyValidator(context, localizer).Validate(request.Password, nameof(request.Password), false);
        if (validationError != null)
        {
            return validationError;
        }

        // The registration form's name fields are the CMDB person attributes (as seeded), which the
        // person handler does not map, so the names are read from them here; without them the
        // user name stands as the last name.
        var attributeValues = request.AttributeValueList ?? new();
        var named = new Domain.Entities.Users.Person();
        await new AttributeService(context, MHModule.CMDB, BusinessObjectType.Person).Map(named, attributeValues);

        var person = await new CreatePersonCommandHandler(context, mapper, serviceProvider).Handle(new CreatePersonCommand
        {
            FirstName = named.FirstName ?? "",
            LastName = string.IsNullOrEmpty(named.LastName) ? request.UserName : named.LastName,
            AttributeValueList = attributeValues,
            OrganizationId = request.OrganizationId
        }, cancellationToken);
        if (person.CommandStatus != ResultStatus.OK)
        {
            return person;
        }

        var login = await new CreateUserLoginCommandHandler(context, mapper, serviceProvider, localizer).Handle(new CreateUserLoginCommand
        {
            ProviderName = "Database",
            Username = request.UserName,
            Password = request.Password,
            UserIdentitiesIds = new List<Guid>(),
            DefaultUserIdentity = new UserIdentityForCreationDto { Name = "#Default", PersonId = person.Id }
        }, cancellationToken);
        if (login.CommandStatus != ResultStatus.OK)
        {
            return login;
        }

        return new CommandResult(login.Id.Value) { CommandStatus = (ResultStatus)StatusCodes.Status201Created };
    }
}
