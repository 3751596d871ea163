/*
 * Seeds the reservation permission and the four system attributes that reservation forms use, then
 * grants that permission to existing roles. The permission is parented under the first entry
 * returned by Permissions.GetAll(106), and CreateAttributeDefinition builds the attributes, which
 * are then committed. Only after that commit does MissingRolePermissionsService add the permission
 * for the admin role and for issue assignee persons.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReservationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var routinesModulePermission = (await context.Permissions.GetAll(106)).Data.FirstOrDefault();

        // The permission's code is the FullAccessToReservations value, and its name is that enum
        // member's name, obtained by casting to int and back before ToString.
        var routinesPermission = new Pelbefen.Domain.Entities.Permissions.Permission(((int)PermissionCode.FullAccessToReservations),
            ((PermissionCode)((int)PermissionCode.FullAccessToReservations)).ToString(), context.DralaDexId)
        {
            // This requires GetAll(106) to have returned at least one permission.
            ParentId = routinesModulePermission!.Id
        };
        await context.Permissions.AddAsync(routinesPermission);

        List<AttributeDefinition> attributeDefinitions = new List<AttributeDefinition>();

        // The all-day attribute is a Bit shown as a check box group, and the other three are
        // DateTime. The date uses a Date control while from and to use a Time control. The form
        // seeder looks these attributes up by their system codes.
        AttributeDefinition allDay = CreateAttributeDefinition(
            name: "IssueAllDayReservation",
            labelPL: "Cały dzień",
            labelEN: "All day",
            labelDE: "Den ganzen Tag",
            labelES: "Todo el día",
            dataType: AttributeDataType.Bit,
            code: SystemAttributeCode.IssueAllDayReservation,
            controlType: AttributeControlType.CheckBoxGroup,
            availableForForm: true,
            context);
        AttributeDefinition reservationDate = CreateAttributeDefinition(
            name: "IssueReservationDate",
            labelPL: "Data rezerwacji",
            labelEN: "Date of reservation",
            labelDE: "Datum der Reservierung",
            labelES: "Fecha de reserva",
            dataType: AttributeDataType.DateTime,
            code: SystemAttributeCode.IssueReservationDate,
            controlType: AttributeControlType.Date,
            availableForForm: true,
            context);
        AttributeDefinition reservationFrom = CreateAttributeDefinition(
            name: "IssueReservationFrom",
            labelPL: "Rezerwacja od",
            labelEN: "Reservation from",
            labelDE: "Reservierung ab",
            labelES: "Reserva desde",
            dataType: AttributeDataType.DateTime,
            code: SystemAttributeCode.IssueReservationFrom,
            controlType: AttributeControlType.Time,
            availableForForm: true,
            context);
        AttributeDefinition reservationTo = CreateAttributeDefinition(
            name: "IssueReservationTo",
            labelPL: "Rezerwacja do",
            labelEN: "Reservation to",
            labelDE: "Reservierung bis",
            labelES: "Reserva hasta",
            dataType: AttributeDataType.DateTime,
            code: SystemAttributeCode.IssueReservationTo,
            controlType: AttributeControlType.Time,
            availableForForm: true,
            context);

        #region Dash

        await context.AttributeDefinitionDAORepository.AddAsync(allDay);
        await context.AttributeDefinitionDAORepository.AddAsync(reservationDate);
        await context.AttributeDefinitionDAORepository.AddAsync(reservationFrom);
        await context.AttributeDefinitionDAORepository.AddAsync(reservationTo);
        
        // The permission and attributes are committed before the role updates below run.
        await context.CommitAsync();
        
        #endregion

        #region Update initial data

        // Update Admins
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
        {
            (int)PermissionCode.FullAccessToReservations
        });

        // Update issue assignees
        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new List<int>
        {
            (int)PermissionCode.FullAccessToReservations
        });
        #endregion
    }

    /// <summary>
    /// Builds a non-required, not user-defined attribute with module and business object 0. The
    /// label key comes from the name, so "IssueReservationFrom" gives
    /// "AttributeDefinition_Issue_IssueReservationFrom_Label". The labels are passed in English,
    /// Polish, German, Spanish order, unlike the parameter order.
    /// </summary>
    private AttributeDefinition CreateAttributeDefinition(string name, string labelPL, string labelEN, string labelDE, string labelES,
        AttributeDataType dataType, Guid? code, AttributeControlType controlType, bool availableForForm = true, DAOContext context = null)
    {
        return new AttributeDefinition()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            DataType = dataType,
            Name = name,
            Label = Translation.CreateSystem("AttributeDefinition_Issue_" + name + "_Label",
                labelEN, labelPL, labelDE, labelES),
            Required = false,
            UserDefined = false,
            Module = 0,
            BusinessObject = 0,
            SystemAttributeCode = code,
            ControlType = controlType,
            AvailableForForm = availableForForm,
        };
    }
}
