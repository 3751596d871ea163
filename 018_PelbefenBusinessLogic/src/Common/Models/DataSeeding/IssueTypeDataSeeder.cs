/*
 * Creates the built-in help-desk issue types Incident, Request, Task and Reservation for the
 * context's DralaDexId. Each type gets a numbering mask, a system translation for its name, a
 * display position and a system type code. The entities are handed to the issue type repository
 * one by one, and the shared context then writes them.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds our issue types.
/// </summary>
public class IssueTypeDataSeeder : IDataSeeder
{
    /// <summary>
    /// Builds the four standard issue types for the current DralaDexId and saves them in one
    /// commit. Running it twice adds a second set, since the Ids are fresh Guids each time.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        var incidentId = Guid.NewGuid();
        var serviceId = Guid.NewGuid();
        var toDoTaskId = Guid.NewGuid();
        var reservationId = Guid.NewGuid();

        // OrderIndex runs 0 to 3 in the order the types are declared here.
        // Translation.CreateSystem takes a key followed by four texts, here English, Polish,
        // German and Spanish judging by the Request entry.
        var incident = new IssueType()
        {
            Id = incidentId,
            DralaDexId = context.DralaDexId,
            Mask = "Incident/%Auto%/%yyyy%/%mm%/%dd%",
            Name = Translation.CreateSystem("IssueType_Incydent", "Incydent", "Incydent", "Vorfall", "Incidente"),
            OrderIndex = 0,
            SystemTypeCode = IssueTypeCode.Incident,
        };
        var service = new IssueType()
        {
            Id = serviceId,
            DralaDexId = context.DralaDexId,
            Mask = "%yyyy%/%Auto%",
            Name = Translation.CreateSystem("IssueType_Request", "Request", "Usługa", "Anfrage", "Solicitud"),
            OrderIndex = 1,
            SystemTypeCode = IssueTypeCode.Request,
        };
        var toDoTask = new IssueType()
        {
            Id = toDoTaskId,
            DralaDexId = context.DralaDexId,
            Mask = "%yyyy%/%Auto%",
            Name = Translation.CreateSystem("IssueType_Task", "Task", "Zadanie", "Aufgabe", "Tarea"),
            OrderIndex = 2,
            SystemTypeCode = IssueTypeCode.Task,
        };
        // The masks differ: Incident carries %mm% and %dd% segments after the year, Request and
        // Task use only %yyyy%/%Auto%, and Reservation adds an R/ prefix to that.
        var reservation = new IssueType()
        {
            Id = reservationId,
            DralaDexId = context.DralaDexId,
            Mask = "R/%yyyy%/%Auto%",
            Name = Translation.CreateSystem("IssueType_Reservation", "Reservation", "Rezerwacja", "Reservierung",
                "Reserva"),
            OrderIndex = 3,
            SystemTypeCode = IssueTypeCode.Reservation,
        };

        // Every entity references only its own fresh Guid and the tenant id, so the order of these
        // adds does not matter.
        await context.IssueTypeRepository.AddAsync(incident);
        await context.IssueTypeRepository.AddAsync(service);
        await context.IssueTypeRepository.AddAsync(toDoTask);
        await context.IssueTypeRepository.AddAsync(reservation);
        await context.CommitAsync();
    }
}
