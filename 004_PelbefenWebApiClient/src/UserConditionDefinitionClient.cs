/*
 * Sends create and update requests for many kinds of user condition definitions to one web API
 * route, and reads the definitions linked to a conditional group. Each kind of condition has its
 * own command type and its own CreateAsync and UpdateAsync overload, so the compile-time type of
 * the command picks the sub-route. A create POSTs the command to '<route>/Create…', an update PUTs
 * it to '<route>/Update…/{id}', and both return the saved definition wrapped in an ApiResponse.
 * WithUserConditionalGroup and GetAllRelatedToGroup change state held by the base client (the
 * include list and _queryDto) before a list call, so on a given instance they must run before the
 * call they are meant to affect.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Queries;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// The four type arguments fix the DTO returned, the generic create and update commands and the
    /// list query type that the base client works with.
    /// </summary>
    public class UserConditionDefinitionClient : NewBaseClient<UserConditionDefinitionDto, CreateUserConditionDefinitionCommand, UpdateUserConditionDefinitionCommand, GetUserConditionDefinitionListQuery>
    {
        /// <summary>
        /// Every request below is built on this relative route; for example, a has-role create goes
        /// to 'api/core/UserConditionDefinitions/CreateUserHasRoleUserCondition'.
        /// </summary>
        public UserConditionDefinitionClient(WebApiClient apiClient) : base(apiClient, "api/core/UserConditionDefinitions")
        {
        }


        /// <summary>
        /// Passes 'UserConditionalGroup' to the base AddWith and returns this same instance so
        /// calls can chain, as in client.WithUserConditionalGroup().GetAllRelatedToGroup(groupId).
        /// </summary>
        public UserConditionDefinitionClient WithUserConditionalGroup()
        {
            AddWith("UserConditionalGroup");
            return this;
        }


        /// <summary>
        /// Each Create overload POSTs the command as the request body and hands back the response
        /// as received; this method does not check the command, so an incomplete command is left to
        /// the server to reject.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserWithBitAttributeValueConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserWithBitAttributeValueCondition", c);
        }
        /// <summary>
        /// Each Update overload formats the id into the path and sends the command as the body, so
        /// the request goes to '…/UpdateUserWithBitAttributeValueCondition/{id}' with the id in its
        /// default Guid string form.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserWithBitAttributeValueConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserWithBitAttributeValueCondition/{id}", c);
        }


        /// <summary>
        /// Overloads are chosen by compile-time type, so a command held in a variable of a less
        /// specific type will not bind to this overload; the caller must pass the concrete command
        /// type.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserHasRoleUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserHasRoleUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserHasRoleUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserHasRoleUserCondition/{id}", c);
        }

        /// <summary>
        /// The group-membership kind follows the same POST-create and PUT-update pattern as the
        /// role kind above.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserHasGroupUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserHasGroupUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserHasGroupUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserHasGroupUserCondition/{id}", c);
        }

        /// <summary>
        /// The organization-based kinds come in four variants (plain, bit attribute, numeric
        /// attribute and dictionary attribute). Each variant has its own create and update route,
        /// so a renamed server route means changing only the matching string here.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromOrganizationUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromOrganizationUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromOrganizationUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromOrganizationUserCondition/{id}", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromOrganizationBitAttributeUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromOrganizationBitAttributeUserCondition/{id}", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromOrganizationNumericAttributeUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromOrganizationNumericAttributeUserCondition/{id}", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromOrganizationDictionaryAttributeUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromOrganizationDictionaryAttributeUserCondition/{id}", c);
        }


        /// <summary>
        /// For the has-user kind, the create route is '…/CreateHasUserUserCondition' and the update
        /// route is '…/UpdateHasUserUserCondition/{id}'.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateHasUserUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateHasUserUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateHasUserUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateHasUserUserCondition/{id}", c);
        }

        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserHasJobTitleUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserHasJobTitleUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserHasJobTitleUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserHasJobTitleUserCondition/{id}", c);
        }


        /// <summary>
        /// The agent kind takes its own command types for create and update and cannot reuse the
        /// commands of any other kind.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserIsAgentUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserIsAgentUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserIsAgentUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserIsAgentUserCondition/{id}", c);
        }

        /// <summary>
        /// The position of a method in the class has no effect; the create methods for these two
        /// manager kinds appear after the has-subordinates create.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserIsManagerOfAnyLocationStructureUserCondition/{id}", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserIsManagerOfAnyOrganizationalStructureUserCondition/{id}", c);
        }
        /// <summary>
        /// Creating a has-subordinates condition POSTs to
        /// '…/CreateUserHasSubordinatesUserCondition'; its update method appears after the two
        /// manager creates.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserHasSubordinatesUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserHasSubordinatesUserCondition", c);
        }


        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserIsManagerOfAnyLocationStructureUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserIsManagerOfAnyOrganizationalStructureUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserHasSubordinatesUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserHasSubordinatesUserCondition/{id}", c);
        }


        /// <summary>
        /// Department, location, organizational-structure and company conditions each have a create
        /// and update pair on their own route segment.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromDepartmentUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromDepartmentUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromDepartmentUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromDepartmentUserCondition/{id}", c);
        }

        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromLocationUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromLocationUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromLocationUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromLocationUserCondition/{id}", c);
        }


        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromOrganizationalStructureUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromOrganizationalStructureUserCondition", c);
        }
        /// <summary>
        /// The route segment ends in 'UserCondition' as for the other kinds, while this update
        /// command's type name does not, so match this method to the server by route rather than by
        /// type name.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromOrganizationalStructureConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromOrganizationalStructureUserCondition/{id}", c);
        }


        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserFromCompanyUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserFromCompanyUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserFromCompanyUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserFromCompanyUserCondition/{id}", c);
        }


        /// <summary>
        /// For the email-address kind, creates POST to '…/CreateUserEmailAddressUserCondition' and
        /// updates PUT to '…/UpdateUserEmailAddressUserCondition/{id}'.
        /// </summary>
        public Task<ApiResponse<UserConditionDefinitionDto>> CreateAsync(CreateUserEmailAddressUserConditionDefinitionCommand c)
        {
            return _client.PostAsync<UserConditionDefinitionDto>(_routeUri + "/CreateUserEmailAddressUserCondition", c);
        }
        public Task<ApiResponse<UserConditionDefinitionDto>> UpdateAsync(UpdateUserEmailAddressUserConditionDefinitionCommand c, Guid id)
        {
            return _client.PutAsync<UserConditionDefinitionDto>($"{_routeUri}/UpdateUserEmailAddressUserCondition/{id}", c);
        }

        /// <summary>
        /// Writes the group id into the shared _queryDto and then runs the base list call, so the
        /// filter travels with that request. This method does not reset it afterwards, so later
        /// list calls on the same instance still carry it unless it is overwritten.
        /// </summary>
        public async Task<List<UserConditionDefinitionDto>> GetAllRelatedToGroup(Guid conditionalGroupId)
        {
            this._queryDto.ConditionalGroupId = conditionalGroupId;
            return await this.GetAllAsync();
        }
    }
}
