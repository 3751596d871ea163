using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;
using Pelbefen.Domain.Entities.Organizations;

/// <summary>
/// Returns the form attributes whose conditions hold for an organization built from the submitted
/// values, repeating until the visible set stops changing.
/// </summary>
public class GetFormVisibleAttributeForOrganizationListQueryHandler : GetListQueryHandler<GetFormVisibleAttributeForOrganizationListQuery, Domain.Entities.Forms.FormAttribute>, IRequestHandler<GetFormVisibleAttributeForOrganizationListQuery, ICommandResult>
{
	private readonly ICallingUserService userService;

	public GetFormVisibleAttributeForOrganizationListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper) : base(context, mapper)
	{
		this.userService = userService;
	}

	protected override IReadDAORepository<Domain.Entities.Forms.FormAttribute> GetReadDAORepository()
	{
		return _context.FormAttributeRepository;
	}

	public override async Task<ICommandResult> Handle(GetFormVisibleAttributeForOrganizationListQuery request, CancellationToken cancellationToken)
	{
		// The condition list and the attribute are loaded with each form attribute because every
		// pass evaluates the conditions.
		request.AddWith(nameof(Domain.Entities.Forms.FormAttribute.FormAttributeCondition));
		request.AddWith("Attribute");
#pragma warning disable CA1308
		var conditionFactory = new SubjectConditionFactory();
#pragma warning restore CA1308
		//Prevent creating of infinite loops. 
		var checks = 10;
		//By recursion through conditions the count of attributes may never change.
		var previouslyVisibleFormAttributes = new List<Guid>();
		// At most ten passes run; the pre-decrement makes checks 9 on the first pass and stops
		// after it reaches 0.
		while (--checks >= 0)
		{
			// A fresh organization is built on every pass so that values removed in the previous
			// pass no longer influence the conditions.
			var subject = new Organization();
			// Without a given organization type the empty Guid is used, so conditions on the type
			// are checked against no type.
			subject.OrganizationTypeId = request.OrganizationTypeId ?? Guid.Empty;
			await MapAttributes(subject, request.AttributeValueList);

			List<Domain.Entities.Forms.FormAttribute> queryPreResult;
			if (request.FormId is not null)
			{
				queryPreResult = (await this._context.FormAttributeRepository.GetAllAsync(request.FormId.Value, null, request)).Data;
			}
			else
			{
				//If no form was given then take the attribute on all forms for organizations.
				queryPreResult = (await this._context.FormAttributeRepository.GetAllForType((int)FormDefinitionType.Organization, request)).Data;
			}
			
			// The query is deferred, so every later enumeration evaluates the conditions again
			// against the same subject.
			var visibleFormAttributes = queryPreResult.Where(x => CheckConditionsForSubject(subject, x, conditionFactory));

			// The identifiers are sorted before comparing, so only the set of visible attributes
			// matters and the order does not. On the first pass the list is empty, so any visible
			// attribute forces a second pass.
			var sequenceEqual = previouslyVisibleFormAttributes.SequenceEqual(visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x));
			previouslyVisibleFormAttributes = visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x).ToList();
			// Values of hidden attributes are dropped so that conditions depending on them are
			// evaluated again without them.
			if (!sequenceEqual)
			{
				//If the list differs recalc the conditions.
				request.AttributeValueList.RemoveAll(x => !visibleFormAttributes.Any(va => va.AttributeId == x.AttributeId));
			}
			else
			{
				//If nothing changed then return the actual fast accessed visible attribute list.
				return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Domain.Entities.Forms.FormAttribute>(visibleFormAttributes.ToList()));
			}
		}
		// Reached when the visible set is still changing after ten passes.
		return new CommandResult(ResultStatus.UnprocessableEntity, "Too many dependend attributes, validation takes to long.");

	}

	/// <summary>
	/// Check all conditions of the form attribute against the given organization.
	/// Returns true only if every condition is met, so the attribute should be displayed.
	/// </summary>
	/// <param name="subject">The organization the actual values are taken from.</param>
	/// <param name="attribute">The actual attribute which should be visible or hidden</param>
	/// <param name="conditionFactory">The factory creating the conditions.</param>
	/// <returns></returns>
	private bool CheckConditionsForSubject(Organization subject, Domain.Entities.Forms.FormAttribute attribute, SubjectConditionFactory conditionFactory)
	{
		// An attribute without conditions is always visible.
		return !attribute.FormAttributeCondition.Any(condition => !conditionFactory.Create(new List<BaseModel> { subject }, condition, _context, userService).CheckCondition());
	}
	private async Task MapAttributes(Organization organization, List<AttributeValueForManipulationDto> attributeValues)
	{
		var attributeDefinitionList = (await _context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.Structures, (int)BusinessObjectType.Organization, new DataQuery())).Data;
		foreach (var attributeValue in attributeValues)
		{
			// Values whose attribute is not a common organization attribute definition are
			// skipped.
			var attribute = attributeDefinitionList.Where(x => x.Id == attributeValue.AttributeId).FirstOrDefault();
			if (attribute != null)
			{
				organization.UpdateAttributeValue(attribute, attributeValue);
			}
		}
	}
}
