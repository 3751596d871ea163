/*
 * Seeds the Reservation issue type, its default agent and client dashboards, and its default form.
 * SeedDataAsync picks localized names from the user's language and reuses or creates the
 * Reservation type. It then builds two dashboards whose widgets are resolved from issue-details
 * panel definitions through AddWidget and GetDefinitionIdByPanelType. Next it creates a form bound
 * to the reservation type by a condition and places ten system attributes on it. Three conditions
 * tie the date and time fields to the all-day attribute's value, and every add comes before the
 * single CommitAsync at the end.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReservationDashboardAndFormDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The three names are filled per user language: transl1 names the form, transl2 names the
        // form's type condition and transl3 names both dashboards. Any language not listed in the
        // switch keeps the initial values.
        string transl1 = "";
        string transl2 = "";
        string transl3 = "";

        switch (context.UserLanguage)
        {
            case LanguageCode.EN_US:
                transl1 = "Default reservation form";
                transl2 = "Reservation";
                transl3 = "Default Client Template";
                break;
            case LanguageCode.PL_PL:
                transl1 = "Domyślny formularz rezerwacji";
                transl2 = "Rezerwacja";
                transl3 = "Domyślny szablon klienta";
                break;
            case LanguageCode.DE_DE:
                transl1 = "Standardreservierungsformular";
                transl2 = "Reservierung";
                transl3 = "Standard-Client-Vorlage";
                break;
            case LanguageCode.ES_ES:
                transl1 = "Formulario de reserva predeterminado";
                transl2 = "Reserva";
                transl3 = "Plantilla de cliente predeterminada";
                break;
            default:
                break;
        }

        var issuesTypes = (await context.IssueTypeRepository.GetAllAsync()).Data;
        // An existing Reservation issue type is reused, so a rerun does not add a second type; a
        // new one is created only when no type has the Reservation system code.
        IssueType? reservation = issuesTypes.FirstOrDefault(x => x.SystemTypeCode == IssueTypeCode.Reservation);

        if (reservation is null)
        {
            reservation = new IssueType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Mask = "R/%yyyy%/%Auto%",
                Name = Translation.CreateSystem("IssueType_Reservation", "Reservation", "Rezerwacja", "Reservierung",
                    "Reserva"),
                OrderIndex = 3,
                SystemTypeCode = IssueTypeCode.Reservation
            };

            await context.IssueTypeRepository.AddAsync(reservation);
        }

        // Only definitions of the IssueDetailsPanelWidget type are loaded; each carries JSON
        // parameters whose PanelType is matched against the requested panel.
        var panelDefinitions = await context.WidgetDefinitionRepository.GetAllWithWidgetTypesAsync(
            widgetTypes: new List<string>
            {
                "IssueDetailsPanelWidget"
            },
            new DataQuery());
        List<WidgetDefinition> definitions = panelDefinitions.Data;

        #region Dash

        // Agent default
        Dashboard defaultDash = CreateDefaultDashboard2(reservation.Id, context, transl3);

        List<DashboardWidget> widgetsDef = new List<DashboardWidget>();

        // Widgets sit on an eight-column grid. Row 0 holds Description (columns 0-1), Properties
        // (2-5) and Dates (6-7). Attributes fills columns 2-5 from row 1 to 6, Comments fills
        // columns 0-1 from row 3 to 6, and Links fills columns 6-7 from row 4 to 6. Every column
        // therefore ends at row 6, where History spans all eight columns. Resizing one widget
        // means moving its neighbours to avoid overlap.
        AddWidget(
            widgets: widgetsDef,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.DescriptionIssueWidget,
            x: 0,
            y: 0,
            width: 2,
            height: 3,
            context);

        AddWidget(
            widgets: widgetsDef,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.PropertiesIssueWidget,
            x: 2,
            y: 0,
            width: 4,
            height: 1,
            context);

        AddWidget(
            widgets: widgetsDef,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.DatesIssueWidget,
            x: 6,
            y: 0,
            width: 2,
            height: 4,
            context);

        AddWidget(
            widgets: widgetsDef,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.CommentsIssueWidget,
            x: 0,
            y: 3,
            width: 2,
            height: 3,
            context);

        AddWidget(
            widgets: widgetsDef,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.AttributesIssueWidget,
            x: 2,
            y: 1,
            width: 4,
            height: 5,
            context);

        AddWidget(
            widgets: widgetsDef,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.LinksIssueWidget,
            x: 6,
            y: 4,
            width: 2,
            height: 2,
            context);

        AddWidget(
            widgets: widgetsDef,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.HistoryIssueWidget,
            x: 0,
            y: 6,
            width: 8,
            height: 4,
            context);

        // AddWidget skips panel types with no matching definition, so the list may hold fewer than
        // seven widgets or none at all.
        if (widgetsDef.Count > 0)
            defaultDash.Widgets.AddRange(widgetsDef);

        await context.DashboardRepository.AddAsync(defaultDash);

        // Client default
        Dashboard defaultDash2 = CreateDefaultDashboard(reservation.Id, context, transl3);

        List<DashboardWidget> widgetsDef2 = new List<DashboardWidget>();

        // The client dashboard repeats the agent layout exactly; the two dashboards differ only in
        // the fields set by CreateDefaultDashboard and CreateDefaultDashboard2.
        AddWidget(
            widgets: widgetsDef2,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.DescriptionIssueWidget,
            x: 0,
            y: 0,
            width: 2,
            height: 3,
            context);

        AddWidget(
            widgets: widgetsDef2,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.PropertiesIssueWidget,
            x: 2,
            y: 0,
            width: 4,
            height: 1,
            context);

        AddWidget(
            widgets: widgetsDef2,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.DatesIssueWidget,
            x: 6,
            y: 0,
            width: 2,
            height: 4,
            context);

        AddWidget(
            widgets: widgetsDef2,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.CommentsIssueWidget,
            x: 0,
            y: 3,
            width: 2,
            height: 3,
            context);

        AddWidget(
            widgets: widgetsDef2,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.AttributesIssueWidget,
            x: 2,
            y: 1,
            width: 4,
            height: 5,
            context);

        AddWidget(
            widgets: widgetsDef2,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.LinksIssueWidget,
            x: 6,
            y: 4,
            width: 2,
            height: 2,
            context);

        AddWidget(
            widgets: widgetsDef2,
            definitionsList: definitions,
            issuePanelType: IssuePanelType.HistoryIssueWidget,
            x: 0,
            y: 6,
            width: 8,
            height: 4,
            context);

        if (widgetsDef2.Count > 0)
            defaultDash2.Widgets.AddRange(widgetsDef2);

        await context.DashboardRepository.AddAsync(defaultDash2);

        #endregion

        #region Forms

        // The form's Id is assigned at creation, so the condition can reference it before the form
        // itself is added.
        var formReservation = CreateDefaultForm(transl1, 0, 0, 0, context);
        await context.FormDefinitionCondition.AddAsync(CreateCondition(transl2, reservation.Id, formReservation.Id, context));

        await context.FormDefinitionRepository.AddAsync(formReservation);

        // Attribute definitions are looked up by system code. The four reservation codes match
        // those ReservationDataSeeder creates, and CreateFormAttribute reads Id and Label from
        // each result.
        var issueReporter =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueReporter);

        var issueAssets =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAssets);

        var issueAllDayReservation =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAllDayReservation);

        var issueReservationDate =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueReservationDate);

        var issueReservationFrom =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueReservationFrom);

        var issueReservationTo =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueReservationTo);

        var issueDescription =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueDescription);

        var issueAssigneeGroup =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAssigneeGroup);

        var issueAssigneePerson =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAssigneePerson);
        
        var issueAttachments =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAttachments);

        // All attributes go in section 1 with order indexes 0 to 9: reporter, assets, all-day,
        // date, from, to, description, assignee group, assignee person, attachments.
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formReservation.Id, issueReporter, 0, 1, null, context));
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formReservation.Id, issueAssets, 1, 1, null, context));
        // The all-day, date, from and to form attributes are kept in variables because the
        // conditions below need their Ids, which CreateFormAttribute has already assigned.
        FormAttribute attrAllDay = CreateFormAttribute(formReservation.Id, issueAllDayReservation, 2, 1, null, context);
        FormAttribute attrReservationDate =
            CreateFormAttribute(formReservation.Id, issueReservationDate, 3, 1, null, context);
        FormAttribute attrReservationFrom = CreateFormAttribute(formReservation.Id, issueReservationFrom, 4, 1, null, context);
        FormAttribute attrReservationTo = CreateFormAttribute(formReservation.Id, issueReservationTo, 5, 1, null, context);
        await context.FormAttributeRepository.AddAsync(attrAllDay);
        await context.FormAttributeRepository.AddAsync(attrReservationDate);
        await context.FormAttributeRepository.AddAsync(attrReservationFrom);
        await context.FormAttributeRepository.AddAsync(attrReservationTo);
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formReservation.Id, issueDescription, 6, 1, null, context));
        await context.FormAttributeRepository.AddAsync(
            CreateFormAttribute(formReservation.Id, issueAssigneeGroup, 7, 1, null, context));
        await context.FormAttributeRepository.AddAsync(
            CreateFormAttribute(formReservation.Id, issueAssigneePerson, 8, 1, null, context));
        await context.FormAttributeRepository.AddAsync(
            CreateFormAttribute(formReservation.Id, issueAttachments, 9, 1, null, context));

        // The date field is tied to the all-day attribute being true, and the from and to fields
        // are tied to it being false. Each condition names the all-day attribute definition as its
        // left operand and the governed form attribute as its target.
        await context.FormAttributeConditionRepository.AddAsync(
            CreateFormAttributeCondition("AllDay", "IssueAllDayReservation", issueAllDayReservation.Id, attrReservationDate.Id, true, context));

        await context.FormAttributeConditionRepository.AddAsync(CreateFormAttributeCondition("NotAllDay", "IssueAllDayReservation", issueAllDayReservation.Id, attrReservationFrom.Id, false, context));
        await context.FormAttributeConditionRepository.AddAsync(CreateFormAttributeCondition("NotAllDay","IssueAllDayReservation", issueAllDayReservation.Id, attrReservationTo.Id, false, context));
        #endregion

        // This is the only commit in the method and runs after every add above.
        await context.CommitAsync();
    }

    #region Forms

    /// <summary>
    /// Builds a default form usable by both agents and users. Its Id is generated here so that
    /// callers can link conditions and attributes to it before it is saved.
    /// </summary>
    private FormDefinition CreateDefaultForm(string name, int module, int businessObject, int type, DAOContext context)
    {
        return new FormDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            Default = true,
            Module = module, //business object type -  routine/issue/reservation/request,
            BusinessObject = businessObject, // view type -  detail/listview
            Type = type, //definition type - 0 create , 1 update, 2 semi create
            Agent = true,
            User = true,
        };
    }

    /// <summary>
    /// The right operand is IssueTypeConditionParams holding one issue type id, serialized to JSON.
    /// It is compared with IssueType.Id through the IN operator, and the condition is linked to the
    /// given form.
    /// </summary>
    private FormDefinitionCondition CreateCondition(string name, Guid typeId, Guid formId, DAOContext context)
    {
        return new FormDefinitionCondition()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            LeftOperandValue = "IssueType.Id",
            Operator = "IN",
            RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams()
            {
                IssueTypeIds = new List<Guid>() { typeId }
            }),
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType,
            FormDefinitionId = formId
        };
    }
    
    /// <summary>
    /// Places one attribute on a form. The label wraps the attribute's translation key as #{key},
    /// so a key K becomes "#{K}". AttributeRequired is 0 only when the definition's Required is
    /// false and 1 otherwise.
    /// </summary>
    private FormAttribute CreateFormAttribute(Guid formId, AttributeDefinition attribute, int layoutOrderIndex, 
        int layoutSectionNumber, string? defaultValue, DAOContext context)
    {
        return new FormAttribute()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            FormId = formId,
            AttributeId = attribute.Id,
            LayoutOrderIndex = layoutOrderIndex,
            LayoutSectionNumber = layoutSectionNumber,
            Label = $"#{{{attribute.Label.Key}}}",
            AttributeRequired = attribute.Required != false ? 1 : 0,
            DefaultValue = defaultValue,
        };
    }

    #endregion

    #region Dashboard

    /// <summary>
    /// Builds the client dashboard: for users and not agents, marked default, with an empty widget
    /// list that SeedDataAsync fills. The reservation type's Id is stored as SystemTypeCode.
    /// </summary>
    private Dashboard CreateDefaultDashboard(Guid typeCode, DAOContext context, string name)
    {
        return new Dashboard()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            Description = $"Default Client",
            IsDefault = true,
            IsAgent = false,
            IsUser = true,
            Widgets = new List<DashboardWidget>(),
            Module = MHModule.HelpDesk, // modure - business object type -  routine/issue/reservation/request,
            SystemTypeCode = typeCode
        };
    }

    /// <summary>
    /// Builds the agent counterpart of CreateDefaultDashboard; only the description and the swapped
    /// agent and user flags differ.
    /// </summary>
    private Dashboard CreateDefaultDashboard2(Guid typeCode, DAOContext context, string name)
    {
        return new Dashboard()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            Description = $"Default Agent",
            IsDefault = true,
            IsAgent = true,
            IsUser = false,
            Widgets = new List<DashboardWidget>(),
            Module = MHModule.HelpDesk, // modure - business object type -  routine/issue/reservation/request,
            SystemTypeCode = typeCode
        };
    }

    /// <summary>
    /// Positions one widget by column, row, width and height, pointing at the given widget
    /// definition.
    /// </summary>
    private DashboardWidget CreateDashboardWidget(Guid definitionId, int x, int y, int width, int height,
        DAOContext context)
    {
        return new DashboardWidget
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            DefinitionId = definitionId,
            X = x,
            Y = y,
            Width = width,
            Height = height,
        };
    }

    /// <summary>
    /// Scans in list order and returns the Id of the first definition whose JSON Parameters carry
    /// the requested PanelType. It returns null when none matches, including for an empty list.
    /// Each call deserializes every definition up to the match.
    /// </summary>
    internal static Guid? GetDefinitionIdByPanelType(
        IssuePanelType issuePanelType,
        List<WidgetDefinition> definitionsList)
    {
        foreach (var def in definitionsList)
        {
            var param =
                JsonConvert.DeserializeObject<WidgetIssueDetailsPanelParameters>(def.Parameters);

            if (param!.PanelType == issuePanelType)
            {
                return def.Id;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds a widget only when a definition exists for the panel type. Otherwise nothing is added
    /// and no error is raised, so a missing definition leaves a gap in the layout.
    /// </summary>
    private void AddWidget(
        List<DashboardWidget> widgets,
        List<WidgetDefinition> definitionsList,
        IssuePanelType issuePanelType,
        int x,
        int y,
        int width,
        int height,
        DAOContext context)
    {
        var definitionId = GetDefinitionIdByPanelType(issuePanelType, definitionsList);

        if (definitionId.HasValue)
        {
            widgets.Add(CreateDashboardWidget(definitionId.Value, x, y, width, height, context));
        }
    }

    #endregion
    
    /// <summary>
    /// Builds an AttributeIsTrue condition with the IS operator. The left operand is the attribute
    /// name plus "(Boolean)", as in "IssueAllDayReservation(Boolean)". The right operand is JSON
    /// built by hand: bool.ToString gives True or False and ToLower turns it into a JSON literal,
    /// so true yields {"Value":true}.
    /// </summary>
    private FormAttributeCondition CreateFormAttributeCondition(
        string name, string logicAttributeName, Guid logicAttributeId, Guid formAttributeId, bool value, DAOContext context)
    {
        return new FormAttributeCondition()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            ConditionType  = (int)Pelbefen.Shared.FormAttributeConditionType.AttributeIsTrue,
            Operator = "IS",
            LeftOperandValue = logicAttributeName + "(Boolean)",
            RightOperandValue = "{\"Value\":" + value.ToString().ToLower() + "}",
            FormAttributeId = formAttributeId,
            LeftOperandAttributeId = logicAttributeId
        };
    }
}
