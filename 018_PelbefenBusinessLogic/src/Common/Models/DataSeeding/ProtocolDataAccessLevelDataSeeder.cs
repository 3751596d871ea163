/*
 * Adds protocol data access levels to three conditional data access groups found by their system
 * type codes. The agent-admin and agent groups each get an "all" level that grants AnyProtocol.
 * The read-only non-agent group gets a "my" level that grants MyProtocols. A group that is not
 * found is skipped without error, and all added levels are saved by one commit at the end.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ProtocolDataAccessLevelDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Only the first group with this system type code is used. The value is null when none
        // exists, and the check further down then skips that level.
        var adminCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new(),
                                Shared.SystemTypeCode
                                    .UserConditionalDataAccessGroup_AgentAdminReadWrite
                            ))
                            .Data.FirstOrDefault();
        var agentCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new(),
                                 Shared.SystemTypeCode
                                     .UserConditionalDataAccessGroup_AgentReadWrite
                             ))
                             .Data.FirstOrDefault();
        var clientCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new(),
                                  Shared.SystemTypeCode
                                      .UserConditionalDataAccessGroup_NotAgentReadOnly
                              ))
                              .Data.FirstOrDefault();

        // Only Polish and German have their own names; every other language gets the English pair.
        var (allName, myName) = context.UserLanguage switch
        {
            Shared.LanguageCode.PL_PL => ("Wszystkie elementy", "Moje elementy"),
            Shared.LanguageCode.DE_DE => ("Alle Elemente", "Mine Elemente"),
            _ => ("All objects", "My objects")
        };

        if (adminCondGroup is not null)
        {
            // The granted parameters are stored as serialized JSON, and the denied value is an
            // empty string.
            var adminLevel = new UserConditionalDataAccessLevel
            {
                UserConditionalDataAccessGroupId = adminCondGroup.Id,
                Name = allName,
                AccessLevelType = Shared.DataAccessLevelType.ProtocolDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new ProtocolDataAccessLevelParams()
                {
                    AnyProtocol = true
                })
            };
            await context.UserConditionalDataAccessLevelRepository.AddAsync(adminLevel);
        }

        if (agentCondGroup is not null)
        {
            var agentLevel = new UserConditionalDataAccessLevel
            {
                UserConditionalDataAccessGroupId = agentCondGroup.Id,
                Name = allName,
                AccessLevelType = Shared.DataAccessLevelType.ProtocolDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new ProtocolDataAccessLevelParams()
                {
                    AnyProtocol = true
                })
            };
            await context.UserConditionalDataAccessLevelRepository.AddAsync(agentLevel);
        }

        if (clientCondGroup is not null)
        {
            // The non-agent group gets a level limited to the user's own protocols instead of any
            // protocol.
            var clientLevel = new UserConditionalDataAccessLevel
            {
                UserConditionalDataAccessGroupId = clientCondGroup.Id,
                Name = myName,
                AccessLevelType = Shared.DataAccessLevelType.ProtocolDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new ProtocolDataAccessLevelParams()
                {
                    MyProtocols = true
                })
            };
            await context.UserConditionalDataAccessLevelRepository.AddAsync(clientLevel);
        }

        // One commit saves whichever of the three levels were added. If no group was found, it
        // saves nothing from this seeder.
        await context.CommitAsync();
    }
}
