/*
 * Each handler turns one kind of SLA condition update command into a new SLACondition entity that
 * carries the request's Id and Name. It then passes that entity to the base class's Handle(entity,
 * cancellationToken) overload and returns that call's command result. Condition-specific settings
 * are serialized with Newtonsoft.Json into the string column RightOperandValue. The date
 * difference handler also stores JSON in LeftOperandValue. Handlers that work on an attribute
 * first read its definition through the inherited _context and use its name to build a readable
 * left operand label. The two dictionary handlers also swap incoming value identifiers for the
 * values themselves before serializing.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    /// <summary>
    /// Handles a condition that compares the gap between two dates against a threshold.
    /// </summary>
    public class UpdateIssueDateDifferenceSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueDateDifferenceSLAConditionCommand>
    {
        public UpdateIssueDateDifferenceSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Both operands are JSON here, unlike most handlers, which leave LeftOperandValue as plain
        /// text or unset.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssueDateDifferenceSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // The left JSON names the two dates being subtracted. Each one is either an attribute
            // id or a flag that selects the current time. The right JSON holds the threshold and
            // its time unit, so the whole comparison can be rebuilt from the stored row alone.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams()
                {
                    LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
                    LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                    RightSubstractionAttributeId = request.RightSubstractionAttributeId,
                    RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
                }),
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams()
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                })
            };

            // Only the generic base path continues from here. This handler builds the entity and
            // does nothing more.
            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition on an issue attribute whose value is checked against a chosen set of
    /// dictionary entries.
    /// </summary>
    public class UpdateIssueDictionarySLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueDictionarySLAConditionCommand>
    {
        public UpdateIssueDictionarySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueDictionarySLAConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must have a value, because Nullable.Value throws
            // InvalidOperationException when it is null. The attribute definition is the first row
            // of the repository result's Data.
            var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            // Only attributes of type DictionaryValue have their ids translated. For any other
            // data type, request.DictionaryValues is serialized exactly as it was received.
            if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
            {
                // The "Values" entry in DataQuery.With asks for the dictionary's values to be
                // loaded with the definition, since the filter below reads dict.Values.
                var dict = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId.Value, new DataQuery() { With = new List<string>() { "Values" } })).Data.FirstOrDefault();
                // Matching compares each dictionary value's Id.ToString() with the request
                // strings. Suppose the dictionary holds values with ids X and Y and the request
                // lists only X's id. The result is then X's Value alone. Ids not in this
                // dictionary are dropped. A repeated id adds no duplicate, because the loop runs
                // over the dictionary's values and not the request. Output order follows
                // dict.Values.
                var checkedValues = dict.Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()));
                // The request is changed in place, so the JSON built below stores value texts and
                // not ids.
                request.DictionaryValues = checkedValues.Select(v => v.Value).ToList();
            }
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = operandAttribute.Name + "(Dictionary)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams()
                {
                    DictionaryValues = request.DictionaryValues
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition on whether the issue's last comment is an internal entry.
    /// </summary>
    public class UpdateIssueLastCommentIsInternalEntrySLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueLastCommentIsInternalEntrySLAConditionCommand>
    {
        public UpdateIssueLastCommentIsInternalEntrySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueLastCommentIsInternalEntrySLAConditionCommand request, CancellationToken cancellationToken)
        {
            // No LeftOperandValue or LeftOperandAttributeId is set, so both keep the entity's
            // defaults. The single Value goes only into the right operand JSON.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentIsInternalEntryConditionParams()
                {
                    Value = request.Value
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition that searches the issue's last comment for text.
    /// </summary>
    public class UpdateIssueLastCommentSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueLastCommentSLAConditionCommand>
    {
        public UpdateIssueLastCommentSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueLastCommentSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // FieldName is stored as the plain left operand. The right JSON holds the searched
            // phrase and the semicolon-separated values exactly as received.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentConditionParams()
                {
                    SearchedPhrase = request.SearchedPhrase,
                    ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition that matches the issue's priority against a set of priority ids.
    /// </summary>
    public class UpdateIssuePrioritySLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssuePrioritySLAConditionCommand>
    {
        public UpdateIssuePrioritySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssuePrioritySLAConditionCommand request, CancellationToken cancellationToken)
        {
            // The id list is serialized unchanged. No lookup checks that the ids exist.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams()
                {
                    IssuePriorityIds = request.IssuePriorityIds
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition that matches configuration items related to the issue.
    /// </summary>
    public class UpdateIssueRelatedCIsSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueRelatedCIsSLAConditionCommand>
    {
        public UpdateIssueRelatedCIsSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueRelatedCIsSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // ConfigurationItemIds is stored as received in the right operand JSON, and no left
            // operand is set.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueRelatedCIsConditionParams()
                {
                    ConfigurationItemIds = request.ConfigurationItemIds
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a yes/no condition on an attribute of the reporter's organization.
    /// </summary>
    public class UpdateIssueReporterOrganizationBitSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueReporterOrganizationBitSLAConditionCommand>
    {
        public UpdateIssueReporterOrganizationBitSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationBitSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // As in the other attribute handlers, LeftOperandAttributeId must be non-null before
            // .Value is read.
            var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            // Operator ignores the request and is fixed to "IS". ConditionType is set to 34 no
            // matter what the request holds. No other handler here sets ConditionType.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = operandAttribute.Name + "(Boolean)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams()
                {
                    Value = request.Value
                }),
                ConditionType = 34
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a dictionary-based condition on an attribute of the reporter's organization.
    /// </summary>
    public class UpdateIssueReporterOrganizationDictionarySLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueReporterOrganizationDictionarySLAConditionCommand>
    {
        public UpdateIssueReporterOrganizationDictionarySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationDictionarySLAConditionCommand request, CancellationToken cancellationToken)
        {
            var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            // As in the issue dictionary handler, ids are translated only for attributes of type
            // DictionaryValue.
            if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
            {
                // Each request string is parsed with new Guid(x), which throws FormatException for
                // text that is not in Guid format. The list is then replaced with what
                // DictionaryValueRepository.GetValues returns for those Guids. Unlike the issue
                // dictionary handler, this lookup is not limited to the attribute's own
                // dictionary.
                request.DictionaryValues = await _context.DictionaryValueRepository.GetValues(request.DictionaryValues.Select(x => new Guid(x)));
            }
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = operandAttribute.Name + "(Dictionary)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams()
                {
                    DictionaryValues = request.DictionaryValues
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a numeric threshold condition on an attribute of the reporter's organization.
    /// </summary>
    public class UpdateIssueReporterOrganizationNumericSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueReporterOrganizationNumericSLAConditionCommand>
    {
        public UpdateIssueReporterOrganizationNumericSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationNumericSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            // The left label uses the "(Numeric)" suffix, and only the threshold goes into the
            // right JSON. The comparison itself comes from request.Operator.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = operandAttribute.Name + "(Numeric)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams()
                {
                    ThresholdValue = request.ThresholdValue
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition that matches the reporter's organization against a set of organization
    /// ids.
    /// </summary>
    public class UpdateIssueReporterOrganizationSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueReporterOrganizationSLAConditionCommand>
    {
        public UpdateIssueReporterOrganizationSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // OrganizationIds is serialized as received, and no left operand is set.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueReporterOrganizationConditionParams()
                {
                    OrganizationIds = request.OrganizationIds
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition on reporter parameters, naming the checked field in FieldName.
    /// </summary>
    public class UpdateIssueReporterParamsSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueReporterParamsSLAConditionCommand>
    {
        public UpdateIssueReporterParamsSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueReporterParamsSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // FieldName becomes the plain-text left operand, and the expected Values list goes
            // into the right JSON.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueReporterParamsConditionParams()
                {
                    Values = request.Values
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition on the service company assigned to the issue.
    /// </summary>
    public class UpdateIssueServiceCompanySLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueServiceCompanySLAConditionCommand>
    {
        public UpdateIssueServiceCompanySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueServiceCompanySLAConditionCommand request, CancellationToken cancellationToken)
        {
            // The right JSON holds both the organization id list and the IsNotAssigned flag, so a
            // stored condition can refer to listed companies, to a missing assignment, or to both.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueServiceCompanyConditionParams()
                {
                    OrganizationIds = request.OrganizationIds,
                    IsNotAssigned = request.IsNotAssigned
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition that matches the issue's status against a set of status ids.
    /// </summary>
    public class UpdateIssueStatusSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueStatusSLAConditionCommand>
    {
        public UpdateIssueStatusSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        public override async Task<ICommandResult> Handle(UpdateIssueStatusSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // IssueStatusIds is stored unchanged in the right JSON. Like the priority handler, it
            // has no left operand.
            var entity = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams()
                {
                    IssueStatusIds = request.IssueStatusIds
                })
            };

            return await base.Handle(entity, cancellationToken);
        }
    }
}
