/*
 * Seeds a per-language default rule that reacts to the event looked up by code
 * RegisterNewAndroidAgent by assigning a localization profile. SeedDataAsync builds a profile, an
 * action whose JSON parameters embed that profile's Id, and a rule, then links the rule to the
 * event and to the action through two relation rows. Every Id is generated in memory with
 * Guid.NewGuid, so the relations can be built before anything is saved. A single CommitAsync at
 * the end persists all five rows together.
 */
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Each language case repeats the same steps and differs only in the display names passed to the
/// factory methods.
/// </summary>
public class InitMobileRulesDataSeeder : IDataSeeder
{
    /// <summary>
    /// Creates rules and actions for mobile agents registration, so the default location profile will be assigned.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // A language with no matching case adds nothing, but CommitAsync below still runs.
        switch (context.UserLanguage)
        {
            case Pelbefen.Shared.LanguageCode.EN_US:
                {
                    // If no event definition matches the code, eventID!.Value at the relation step
                    // throws InvalidOperationException before CommitAsync is reached.
                    var eventID = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RegisterNewAndroidAgent);
                    // Fixes the profile's parameters as JSON: a sync interval of 0 minutes, a
                    // displacement of 100 meters and a null schedule definition id.
                    var defaultPeriodicProfileParameters = "{\"syncIntervalInMinutes\":0,\"syncBasedOnDisplacementInMeters\":100,\"scheduleDefinitionId\":null}";
                    var defaultLocationProfile = CreateDefaultLocationProfile("The default location profile", defaultPeriodicProfileParameters, context);
                    // Uses Replace instead of string.Format because Format would treat the JSON
                    // braces as format items and throw. For an Id of 1111…, the result is
                    // {"ProfileId":"1111…"}. The profile must therefore be created before this
                    // line.
                    var defaultParameters = "{\"ProfileId\":\"{0}\"}".Replace("{0}", defaultLocationProfile.Id.ToString() ?? "");
                    var action = CreateAction("Assign default location profile", (int)Pelbefen.Shared.RuleActionTypeEnum.MDAssignProfile, defaultParameters, context);
                    // Gives the rule OrderIndex 1. Its only action relation below uses OrderIndex
                    // 0.
                    var defaultRule = CreateDefaultRule("Default rule for registering a new mobile agent", 1, context);
                    // The profile, action and rule are added before the two relation rows that
                    // point at their Ids.
                    await context.MobileDeviceProfileRepository.AddAsync(defaultLocationProfile);
                    await context.RuleActionDefinitionRepository.AddAsync(action);
                    await context.RuleDefinitionRepository.AddAsync(defaultRule);
                    // Links the rule to the registration event, so the rule runs when that event
                    // occurs.
                    await context!.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(defaultRule!.Id, eventID!.Value, context)!);
                    // Links the rule to its single action at position 0.
                    await context!.RuleActionRelationRepository.AddAsync(CreateRuleActionRelation(defaultRule!.Id, action!.Id, 0, context)!);
                    break;
                }
            case Pelbefen.Shared.LanguageCode.PL_PL:
                {
                    var eventID = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RegisterNewAndroidAgent);
                    var defaultPeriodicProfileParameters = "{\"syncIntervalInMinutes\":0,\"syncBasedOnDisplacementInMeters\":100,\"scheduleDefinitionId\":null}";
                    var defaultLocationProfile = CreateDefaultLocationProfile("Domyślny profil lokalizacji", defaultPeriodicProfileParameters, context);
                    var defaultParameters = "{\"ProfileId\":\"{0}\"}".Replace("{0}", defaultLocationProfile.Id.ToString() ?? "");
                    var action = CreateAction("Przypisz domyślny profil lokalizacji", (int)Pelbefen.Shared.RuleActionTypeEnum.MDAssignProfile, defaultParameters, context);
                    var defaultRule = CreateDefaultRule("Domyślna reguła rejestracji nowego agenta mobilnego", 1, context);
                    await context.MobileDeviceProfileRepository.AddAsync(defaultLocationProfile);
                    await context.RuleActionDefinitionRepository.AddAsync(action);
                    await context.RuleDefinitionRepository.AddAsync(defaultRule);
                    await context!.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(defaultRule!.Id, eventID!.Value, context)!);
                    await context!.RuleActionRelationRepository.AddAsync(CreateRuleActionRelation(defaultRule!.Id, action!.Id, 0, context)!);
                    break;
                }
            case Pelbefen.Shared.LanguageCode.DE_DE:
                {
                    var eventID = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RegisterNewAndroidAgent);
                    var defaultPeriodicProfileParameters = "{\"syncIntervalInMinutes\":0,\"syncBasedOnDisplacementInMeters\":100,\"scheduleDefinitionId\":null}";
                    var defaultLocationProfile = CreateDefaultLocationProfile("Das Standardstandortprofil", defaultPeriodicProfileParameters, context);
                    var defaultParameters = "{\"ProfileId\":\"{0}\"}".Replace("{0}", defaultLocationProfile.Id.ToString() ?? "");
                    var action = CreateAction("Weisen Sie ein Standardstandortprofil zu", (int)Pelbefen.Shared.RuleActionTypeEnum.MDAssignProfile, defaultParameters, context);
                    var defaultRule = CreateDefaultRule("Standardregel für die Registrierung eines neuen mobilen Agenten", 1, context);
                    await context.MobileDeviceProfileRepository.AddAsync(defaultLocationProfile);
                    await context.RuleActionDefinitionRepository.AddAsync(action);
                    await context.RuleDefinitionRepository.AddAsync(defaultRule);
                    await context!.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(defaultRule!.Id, eventID!.Value, context)!);
                    await context!.RuleActionRelationRepository.AddAsync(CreateRuleActionRelation(defaultRule!.Id, action!.Id, 0, context)!);
                    break;
                } 
        }
        // Persists everything added in the chosen case in one commit.
        await context.CommitAsync();
    }

    /// <summary>
    /// Every entity created here carries the context's DralaDexId, which ties the seeded rows
    /// to the current tenant.
    /// </summary>
    private static MobileDeviceProfile CreateDefaultLocationProfile(string name, string parameters, DAOContext context)
    {
        // Creates a profile of type Localization with a fresh Id, which the caller reads back to
        // fill the action's ProfileId parameter.
        return new MobileDeviceProfile
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            ProfileType = (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.Localization,
            Parameters = parameters,
        };
    }

    /// <summary>
    /// Builds an action in the MobileDeviceManagement module. It holds the caller's action code and
    /// JSON parameters, plus the fixed SystemActionCode Guid assigned below.
    /// </summary>
    private static RuleActionDefinition CreateAction(string name, int actionCode, string parameters, DAOContext context)
    {
        return new RuleActionDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ActionCode = actionCode,
            Name = name,
            Parameters = parameters,
            Module = (int)Pelbefen.Shared.Common.MHModule.MobileDeviceManagement,
            SystemActionCode = new Guid("1bdbcf9a-6508-4470-b781-66b5119bb071")
        };
}

    /// <summary>
    /// Builds an active rule in the MobileDeviceManagement module whose business object is Agent.
    /// Its Id is generated here so that both relation rows can reference it before commit.
    /// </summary>
    private static RuleDefinition CreateDefaultRule(string name, int orderIndex, DAOContext context)
    {
        var tmpGuid = Guid.NewGuid();
        return new RuleDefinition
        {
            Id = tmpGuid,
            DralaDexId = context.DralaDexId,
            IsActive = true,
            Name = name,
            Module = (int)Pelbefen.Shared.Common.MHModule.MobileDeviceManagement,
            BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Agent,
            OrderIndex = orderIndex
        };
    }

    /// <summary>
    /// Builds the join row that places an action at orderIndex within a rule's action list.
    /// </summary>
    private static RuleActionRelation CreateRuleActionRelation(Guid ruleId, Guid actionId, int orderIndex, DAOContext context)
    {
        return new RuleActionRelation
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RuleId = ruleId,
            ActionId = actionId,
            OrderIndex = orderIndex
        };
    }

    /// <summary>
    /// Builds the join row that subscribes a rule to an event definition by Id.
    /// </summary>
    private static RuleEventRelation CreateRuleEventRelation(Guid ruleId, Guid eventId, DAOContext context)
    {
        return new RuleEventRelation
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RuleId = ruleId,
            EventId = eventId
        };
    }
}
