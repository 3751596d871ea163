/*
 * Turns condition settings into UserConditionDefinition records, each of which pairs a fixed
 * left-operand path string with an operator and the JSON text of a typed parameter object.
 * CreateFromString reads the common header fields from a JSON string and branches on its numeric
 * ConditionType. Each branch builds the matching parameter class from that same full string and
 * passes it to the explicit-id builder for that kind. Every kind also has a command overload,
 * which mints a fresh Guid and copies the command's fields into the same builder. The class holds
 * no state, so its methods can be called in any order.
 */
using Newtonsoft.Json;
using System;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.BusinessLogic.Services.Core
{
    /// <summary>
    /// Each public builder comes as an overload pair: one takes a
    /// CreateUserConditionDefinitionCommand and generates the Id, the other takes every field
    /// explicitly and is the one CreateFromString calls, so that a stored Id is kept.
    /// </summary>
    public class UserConditionDefinitionService
    {
        /// <summary>
        /// The constructor is empty and the class has no fields, so results depend only on the
        /// arguments passed to each call.
        /// </summary>
        public UserConditionDefinitionService() { }

        /// <summary>
        /// Rebuilds a definition from its JSON form. The header values come from the top-level
        /// properties ConditionType, Id, Name, Description and Operator. The declared return type
        /// is non-nullable, but the value comes from GetConditionDefinitionModel, which yields null
        /// for an unrecognised ConditionType.
        /// </summary>
        public UserConditionDefinition CreateFromString(string conditionString, Guid? userConditionalGroupId)
        {
            // Without a target type, the JSON is parsed into Json.NET's dynamic token model, so
            // each property below is looked up by name at runtime and not checked at compile time.
            dynamic conditionObject = JsonConvert.DeserializeObject(conditionString);
            // A missing ConditionType gives a null dynamic value, and converting null to int
            // throws at runtime. A record without a type therefore fails here instead of falling
            // through to the default branch.
            int conditionType = (int)conditionObject.ConditionType;
            // The same runtime conversion applies to Id. The value must be present and readable as
            // a Guid, or the call throws before any parameter class is built.
            Guid id = (Guid)conditionObject.Id;
            // Name, Description and Operator are reference-type casts, so a missing property
            // yields null and the method continues. For example, JSON lacking Description produces
            // a definition whose Description is null.
            string conditionName = (string)conditionObject.Name;
            string conditionDescription = (string)conditionObject.Description;
            string conditionOperator = (string)conditionObject.Operator;

            // The whole original string is passed on, not just the header values, because each
            // parameter class parses its own fields from the same JSON object.
            return GetConditionDefinitionModel(conditionType, id, conditionName, conditionDescription, conditionOperator, userConditionalGroupId, conditionString);
        }

        /// <summary>
        /// Selects the parameter class and builder from conditionType. The result is always a new
        /// definition or null; nothing is cached or stored between calls.
        /// </summary>
        private UserConditionDefinition? GetConditionDefinitionModel(int conditionType, Guid id, string conditionName, string conditionDescription, string conditionOperator, Guid? userConditionalGroupId, string conditionString)
        {
            // The variable starts as null and stays null when no case matches, and that null is
            // what reaches the caller.
            UserConditionDefinition? conditionDefinition = null;

            // The enum members are cast to int for the case labels because the type arrives as a
            // raw number from JSON. For example, a ConditionType equal to
            // (int)UserConditionType.UserHasGroup takes the second branch.
            switch (conditionType)
            {
                case (int)UserConditionType.UserHasRole:
                    // The role parameter object is built from the full condition JSON, then
                    // serialized again by the builder into RightOperandValue.
                    var userHasSubordinatesConditionParamsConvertedToClass = new UserHasRoleConditionParams(conditionString);
                    conditionDefinition = GetUserHasRoleCondition(id, conditionName, conditionDescription, conditionOperator, userHasSubordinatesConditionParamsConvertedToClass, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserHasGroup:
                    // Group, user and job-title branches follow the same two steps: parse the
                    // parameters from the JSON, then pass them along with the header values and
                    // the group id.
                    var userHasGroupConditionParams = new UserHasGroupConditionParams(conditionString);
                    conditionDefinition = GetUserHasGroupCondition(id, conditionName, conditionDescription, conditionOperator, userHasGroupConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.IsUser:
                    var hasUserConditionConditionParams = new HasUserConditionParams(conditionString);
                    conditionDefinition = GetHasUserCondition(id, conditionName, conditionDescription, conditionOperator, hasUserConditionConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserHasJobTitle:
                    var userHasJobTitleConditionParams = new UserHasJobTitleConditionParams(conditionString);
                    conditionDefinition = GetUserHasJobTitleCondition(id, conditionName, conditionDescription, conditionOperator, userHasJobTitleConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserFromOrganization:
                    var userFromOrganizationConditionParams = new UserFromOrganizationConditionParams(conditionString);
                    conditionDefinition = GetUserFromOrganizationCondition(id, conditionName, conditionDescription, conditionOperator, userFromOrganizationConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserIsAgent:
                    // The agent, department, location, structure and company branches differ only
                    // in the parameter class and the builder they use.
                    var userIsAgentConditionParams = new UserIsAgentConditionParams(conditionString);
                    conditionDefinition = GetUserIsAgentCondition(id, conditionName, conditionDescription, conditionOperator, userIsAgentConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserFromDepartment:
                    var userFromDepartmentConditionParams = new UserFromDepartmentConditionParams(conditionString);
                    conditionDefinition = GetUserFromDepartmentCondition(id, conditionName, conditionDescription, conditionOperator, userFromDepartmentConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserFromLocation:
                    var userFromLocationConditionParams = new UserFromLocationConditionParams(conditionString);
                    conditionDefinition = GetUserFromLocationCondition(id, conditionName, conditionDescription, conditionOperator, userFromLocationConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserFromOrganizationalStructure:
                    var userFromOrganizationalStructureConditionParams = new UserFromOrganizationalStructureConditionParams(conditionString);
                    conditionDefinition = GetUserFromOrganizationalStructureCondition(id, conditionName, conditionDescription, conditionOperator, userFromOrganizationalStructureConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserFromCompany:
                    var userFromCompanyConditionParams = new UserFromCompanyConditionParams(conditionString);
                    conditionDefinition = GetUserFromCompanyCondition(id, conditionName, conditionDescription, conditionOperator, userFromCompanyConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserHasSubordinates:
                    var userHasSubordinatesConditionParams = new UserHasSubordinatesConditionParams(conditionString);
                    conditionDefinition = GetUserHasSubordinatesCondition(id, conditionName, conditionDescription, conditionOperator, userHasSubordinatesConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserWithBitAttributeValue:
                    var userWithBitAttributeValueConditionParams = new UserWithBitAttributeValueConditionParams(conditionString);
                    conditionDefinition = GetUserWithBitAttributeValueCondition(id, conditionName, conditionDescription, conditionOperator, userWithBitAttributeValueConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserIsManagerOfAnyLocationStructure:
                    var userIsManagerOfAnyLocationStructureConditionParams = new UserIsManagerOfAnyLocationStructureConditionParams(conditionString);
                    conditionDefinition = GetUserIsManagerOfAnyLocationStructureCondition(id, conditionName, conditionDescription, conditionOperator, userIsManagerOfAnyLocationStructureConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserIsManagerOfAnyOrganizationalStructure:
                    var userIsManagerOfAnyOrganizationalStructureConditionParams = new UserIsManagerOfAnyOrganizationalStructureConditionParams(conditionString);
                    conditionDefinition = GetUserIsManagerOfAnyOrganizationalStructureCondition(id, conditionName, conditionDescription, conditionOperator, userIsManagerOfAnyOrganizationalStructureConditionParams, userConditionalGroupId);
                    break;
                // This branch passes no operator. Its builder always stores "IS", so an Operator
                // property in the JSON, such as "NOT", has no effect on a record of this type.
                case (int)UserConditionType.UserFromOrganizationBitAttribute:
                    var userOrganizationWithBitAttributeValueConditionParams = new UserOrganizationWithBitAttributeValueConditionParams(conditionString);
                    conditionDefinition = GetUserFromOrganizationBitAttributeCondition(id, conditionName, conditionDescription, userOrganizationWithBitAttributeValueConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserFromOrganizationNumericAttribute:
                    // The numeric and dictionary attribute branches, unlike the bit-attribute
                    // branch above them, forward the Operator read from the JSON.
                    var userOrganizationWithNumericAttributeValueConditionParams = new UserOrganizationWithNumericAttributeValueConditionParams(conditionString);
                    conditionDefinition = GetUserFromOrganizationNumericAttributeCondition(id, conditionName, conditionDescription, conditionOperator, userOrganizationWithNumericAttributeValueConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserFromOrganizationDictionaryAttribute:
                    var userOrganizationWithDictionaryAttributeValueConditionParams = new UserOrganizationWithDictionaryAttributeValueConditionParams(conditionString);
                    conditionDefinition = GetUserFromOrganizationDictionaryAttributeCondition(id, conditionName, conditionDescription, conditionOperator, userOrganizationWithDictionaryAttributeValueConditionParams, userConditionalGroupId);
                    break;
                case (int)UserConditionType.UserEmailAddress:
                    // The email branch is the last recognised type. Any ConditionType that matches
                    // none of the labels above goes to default.
                    var emailAddressConditionParams = new UserEmailAddressConditionParams(conditionString);
                    conditionDefinition = GetUserEmailAddressCondition(id, conditionName, conditionDescription, conditionOperator, emailAddressConditionParams, userConditionalGroupId);
                    break;
                // An unknown type is not an error here. The switch simply exits and the method
                // returns the initial null.
                default:
                    break;
            }
            return conditionDefinition;
        }
        /// <summary>
        /// Generates a new Guid on every call, so two calls with the same command produce two
        /// definitions with different Ids. Name, Description, Operator and UserConditionalGroupId
        /// are copied from the command as they are.
        /// </summary>
        public UserConditionDefinition? GetUserHasRoleCondition(CreateUserConditionDefinitionCommand command, UserHasRoleConditionParams _params)
        {
            return GetUserHasRoleCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The left operand is the fixed path "User.AssignedRoles.Any.Id". RightOperandValue holds
        /// what the parameter object serializes to, not the original input string, so JSON fields
        /// that the class does not expose are not kept. UserConditionalGroupId may be null and is
        /// stored unchanged.
        /// </summary>
        public UserConditionDefinition? GetUserHasRoleCondition(Guid id, string name, string description, string _operator, UserHasRoleConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.AssignedRoles.Any.Id",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Same pattern as the role builder: a fresh Guid is generated, and the other fields are
        /// taken from the command.
        /// </summary>
        public UserConditionDefinition? GetUserHasGroupCondition(CreateUserConditionDefinitionCommand command, UserHasGroupConditionParams _params)
        {
            return GetUserHasGroupCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// Identical to the role builder except for the left operand path
        /// "User.AssignedUserGroups.Any.Id". The operator string is copied without any validation.
        /// </summary>
        public UserConditionDefinition? GetUserHasGroupCondition(Guid id, string name, string description, string _operator, UserHasGroupConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.AssignedUserGroups.Any.Id",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }
        /// <summary>
        /// Creates an is-user condition with a newly generated Id, for callers that hold a command
        /// and not a stored record.
        /// </summary>
        public UserConditionDefinition? GetHasUserCondition(CreateUserConditionDefinitionCommand command, HasUserConditionParams _params)
        {
            return GetHasUserCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The left operand is "User.Id", a single value and not an ".Any" collection path like the
        /// role and group builders. The serialized HasUserConditionParams becomes the right
        /// operand.
        /// </summary>
        public UserConditionDefinition? GetHasUserCondition(Guid id, string name, string description, string _operator, HasUserConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.Id",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Delegates to the explicit overload with a new Guid and the command's name, description,
        /// operator and group.
        /// </summary>
        public UserConditionDefinition? GetUserHasJobTitleCondition(CreateUserConditionDefinitionCommand command, UserHasJobTitleConditionParams _params)
        {
            return GetUserHasJobTitleCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params,command.UserConditionalGroupId);
        }

        /// <summary>
        /// Unlike the role, group and user builders, this path starts with "LoggedUser" and ends in
        /// ".Any" with no ".Id" segment. The department, location, organizational-structure and
        /// company builders use the same form.
        /// </summary>
        public UserConditionDefinition? GetUserHasJobTitleCondition(Guid id, string name, string description, string _operator, UserHasJobTitleConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "LoggedUser.JobTitle.Any",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Builds an organization-membership condition from a command, and a fresh Id is assigned
        /// on each call.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationCondition(CreateUserConditionDefinitionCommand command, UserFromOrganizationConditionParams _params)
        {
            return GetUserFromOrganizationCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The left operand "User.Organizations.Any.Id" keeps the "User" prefix and the ".Id"
        /// ending, matching the role and group builders rather than the "LoggedUser" family.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationCondition(Guid id, string name, string description, string _operator, UserFromOrganizationConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.Organizations.Any.Id",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Command overload for the agent condition; it generates the Guid and forwards the
        /// remaining values.
        /// </summary>
        public UserConditionDefinition? GetUserIsAgentCondition(CreateUserConditionDefinitionCommand command, UserIsAgentConditionParams _params)
        {
            return GetUserIsAgentCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The left operand is "User.IsAgent". The operator and the serialized
        /// UserIsAgentConditionParams are stored as given, with nothing fixed by this method.
        /// </summary>
        public UserConditionDefinition? GetUserIsAgentCondition(Guid id, string name, string description, string _operator, UserIsAgentConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.IsAgent",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Forwards a command to the department builder with a newly generated Id.
        /// </summary>
        public UserConditionDefinition? GetUserFromDepartmentCondition(CreateUserConditionDefinitionCommand command, UserFromDepartmentConditionParams _params)
        {
            return GetUserFromDepartmentCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "LoggedUser.Department.Any". The department criteria live only in the
        /// serialized parameter object.
        /// </summary>
        public UserConditionDefinition? GetUserFromDepartmentCondition(Guid id, string name, string description, string _operator, UserFromDepartmentConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "LoggedUser.Department.Any",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Command overload for the location condition; the Id comes from Guid.NewGuid and the
        /// other values from the command.
        /// </summary>
        public UserConditionDefinition? GetUserFromLocationCondition(CreateUserConditionDefinitionCommand command, UserFromLocationConditionParams _params)
        {
            return GetUserFromLocationCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "LoggedUser.Location.Any". As in the other builders, the object is
        /// constructed fresh and returned, never null, despite the nullable return type.
        /// </summary>
        public UserConditionDefinition? GetUserFromLocationCondition(Guid id, string name, string description, string _operator, UserFromLocationConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "LoggedUser.Location.Any",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Forwards a command to the organizational-structure builder with a fresh Guid.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationalStructureCondition(CreateUserConditionDefinitionCommand command, UserFromOrganizationalStructureConditionParams _params)
        {
            return GetUserFromOrganizationalStructureCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "LoggedUser.OrganizationalStructure.Any". This is distinct from the
        /// "User.IsManagerOfAnyOrganizationalStructure" path built further down.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationalStructureCondition(Guid id, string name, string description, string _operator, UserFromOrganizationalStructureConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "LoggedUser.OrganizationalStructure.Any",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Command overload for the company condition, with a newly generated Id.
        /// </summary>
        public UserConditionDefinition? GetUserFromCompanyCondition(CreateUserConditionDefinitionCommand command, UserFromCompanyConditionParams _params)
        {
            return GetUserFromCompanyCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "LoggedUser.Company.Any". The chosen companies are carried only in the
        /// serialized UserFromCompanyConditionParams.
        /// </summary>
        public UserConditionDefinition? GetUserFromCompanyCondition(Guid id, string name, string description, string _operator, UserFromCompanyConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "LoggedUser.Company.Any",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Forwards a command to the subordinates builder with a fresh Guid and the command's
        /// operator.
        /// </summary>
        public UserConditionDefinition? GetUserHasSubordinatesCondition(CreateUserConditionDefinitionCommand command, UserHasSubordinatesConditionParams _params)
        {
            return GetUserHasSubordinatesCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "User.HasSubordinates". It is a user-level flag path, so the operator and
        /// parameters together decide what is tested.
        /// </summary>
        public UserConditionDefinition? GetUserHasSubordinatesCondition(Guid id, string name, string description, string _operator, UserHasSubordinatesConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.HasSubordinates",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Command overload for the user bit-attribute condition; the Id is generated here.
        /// </summary>
        public UserConditionDefinition? GetUserWithBitAttributeValueCondition(CreateUserConditionDefinitionCommand command, UserWithBitAttributeValueConditionParams _params)
        {
            return GetUserWithBitAttributeValueCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "User.WithBitAttributeValue". It refers to the user's own attributes, unlike
        /// the "User.Organizations.WithBitAttributeValue" path used below.
        /// </summary>
        public UserConditionDefinition? GetUserWithBitAttributeValueCondition(Guid id, string name, string description, string _operator, UserWithBitAttributeValueConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.WithBitAttributeValue",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Forwards a command to the location-structure manager builder with a new Guid.
        /// </summary>
        public UserConditionDefinition? GetUserIsManagerOfAnyLocationStructureCondition(CreateUserConditionDefinitionCommand command, UserIsManagerOfAnyLocationStructureConditionParams _params)
        {
            return GetUserIsManagerOfAnyLocationStructureCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "User.IsManagerOfAnyLocationStructure". The operator is stored as passed,
        /// and the serialized parameters form the right operand.
        /// </summary>
        public UserConditionDefinition? GetUserIsManagerOfAnyLocationStructureCondition(Guid id, string name, string description, string _operator, UserIsManagerOfAnyLocationStructureConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.IsManagerOfAnyLocationStructure",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Command overload for the organizational-structure manager condition, with a freshly
        /// generated Id.
        /// </summary>
        public UserConditionDefinition? GetUserIsManagerOfAnyOrganizationalStructureCondition(CreateUserConditionDefinitionCommand command, UserIsManagerOfAnyOrganizationalStructureConditionParams _params)
        {
            return GetUserIsManagerOfAnyOrganizationalStructureCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "User.IsManagerOfAnyOrganizationalStructure". This method follows the same
        /// field mapping as the location-structure manager builder.
        /// </summary>
        public UserConditionDefinition? GetUserIsManagerOfAnyOrganizationalStructureCondition(Guid id, string name,
            string description, string _operator, UserIsManagerOfAnyOrganizationalStructureConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.IsManagerOfAnyOrganizationalStructure",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// This command overload reads no operator from the command, because the explicit overload
        /// has no operator parameter. Only Name, Description and the group id are passed on.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationBitAttributeCondition(CreateUserConditionDefinitionCommand command, UserOrganizationWithBitAttributeValueConditionParams _params)
        {
            return GetUserFromOrganizationBitAttributeCondition(Guid.NewGuid(), command.Name, command.Description, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The operator is fixed to "IS" whatever the caller or the JSON supplies. The left operand
        /// "User.Organizations.WithBitAttributeValue" tests the user's organizations rather than
        /// the user.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationBitAttributeCondition(Guid id, string name,
            string description, UserOrganizationWithBitAttributeValueConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.Organizations.WithBitAttributeValue",
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Forwards a command to the organization numeric-attribute builder, and unlike the
        /// bit-attribute case it passes command.Operator through.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationNumericAttributeCondition(CreateUserConditionDefinitionCommand command, UserOrganizationWithNumericAttributeValueConditionParams _params)
        {
            return GetUserFromOrganizationNumericAttributeCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "User.Organizations.WithNumericAttributeValue". The caller's operator is
        /// kept, so the comparison used for the attribute value comes from outside this method.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationNumericAttributeCondition(Guid id, string name,
            string description, string _operator, UserOrganizationWithNumericAttributeValueConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.Organizations.WithNumericAttributeValue",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Command overload for the organization dictionary-attribute condition, with a new Guid
        /// and the command's operator.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationDictionaryAttributeCondition(CreateUserConditionDefinitionCommand command, UserOrganizationWithDictionaryAttributeValueConditionParams _params)
        {
            return GetUserFromOrganizationDictionaryAttributeCondition(Guid.NewGuid(), command.Name, command.Description,
                command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "User.Organizations.WithDictionaryAttributeValue". The chosen dictionary
        /// values travel inside the serialized
        /// UserOrganizationWithDictionaryAttributeValueConditionParams.
        /// </summary>
        public UserConditionDefinition? GetUserFromOrganizationDictionaryAttributeCondition(Guid id, string name,
            string description, string _operator, UserOrganizationWithDictionaryAttributeValueConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.Organizations.WithDictionaryAttributeValue",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }

        /// <summary>
        /// Command overload for the email-address condition; the Id is generated and the other
        /// values are copied from the command.
        /// </summary>
        public UserConditionDefinition? GetUserEmailAddressCondition(CreateUserConditionDefinitionCommand command, UserEmailAddressConditionParams _params)
        {
            return GetUserEmailAddressCondition(Guid.NewGuid(), command.Name, command.Description, command.Operator, _params, command.UserConditionalGroupId);
        }

        /// <summary>
        /// The path is "User.EmailAddress", a single user property, and the operator is stored
        /// exactly as given.
        /// </summary>
        public UserConditionDefinition? GetUserEmailAddressCondition(Guid id, string name, string description, string _operator, UserEmailAddressConditionParams _params, Guid? userConditionalGroupId)
        {
            return new UserConditionDefinition()
            {
                Id = id,
                Name = name,
                Description = description,
                LeftOperandValue = "User.EmailAddress",
                Operator = _operator,
                RightOperandValue = JsonConvert.SerializeObject(_params),
                UserConditionalGroupId = userConditionalGroupId
            };
        }
    }
}
