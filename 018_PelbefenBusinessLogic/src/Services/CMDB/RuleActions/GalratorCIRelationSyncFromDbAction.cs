/*
 * Copies person-to-role relations from a SQL Server view into CI relations. DoActionAsync reads
 * and filters the view's rows, then makes sure every access-right dictionary value and every role
 * CI named in the rows exists, committing them first. It then reloads those lookups to turn the
 * rows into mapped relations, and finally creates, updates or disables relations against the ones
 * already stored. The steps share the inherited context and logger and the _params given at
 * construction, and they must run in this order, because mapping only finds the CIs and values
 * created earlier once they are committed.
 */
using Dapper;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions
{
  /// <summary>
  /// Settings for one run; AddToQueueAsync serializes them to JSON, so each property must survive a
  /// JSON round trip.
  /// </summary>
  public class GalratorCIRelationSyncFromDbParams
  {
    public string NameOfView { get; set; }
    public Guid? DatabaseConnectionId { get; set; }
    public Guid TargetCITypeId { get; set; }
    public Guid CIRelationTypeId { get; set; }
    public Guid CIRelationDictionaryAttributeId { get; set; }
  }

  public class GalratorCIRelationSyncFromDbAction : BaseAssetAction, IRuleAction<string>
  {
    public bool IsQueuable { get; set; } = true;
    private GalratorCIRelationSyncFromDbParams _params;
    /// <summary>
    /// Written as CreatedBy on new relations and passed as the acting name when relations are
    /// disabled.
    /// </summary>
    private string _createdUpdateDisableByName = "Synchronization";
    public GalratorCIRelationSyncFromDbAction(GalratorCIRelationSyncFromDbParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId)
        : base(context, serviceProvider, ruleActionId, ruleId)
    {
      this._params = _params;
    }

    public Task AddToQueueAsync()
    {
      return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
    }

    /// <summary>
    /// Converts the outcome into a status string: any exception from the run is logged and becomes
    /// "NOT SUCCEED" instead of propagating.
    /// </summary>
    public async Task<string> DoActionWithResultAsync()
    {
      try
      {
        await DoActionAsync();
        return "SUCCEED";
      }
      catch (Exception ex)
      {
        logger.LogError(ex, WithLogPrefix("Synchronization error."));
        return "NOT SUCCEED";
      }
    }

    public async Task DoActionAsync()
    {
      logger.LogInformation(WithLogPrefix("Synchronization started."));

      // The name is checked here because GetViewDataAsync splices it into the SQL text without
      // parameters.
      if (!ConnectionToDatabaseHelper.IsValidNameofView(_params.NameOfView))
      {
        throw new GalratorCIRelationSyncFromDbException($"Wrong View name '{_params.NameOfView}'.");
      }

      // A null DatabaseConnectionId becomes Guid.Empty; if no connection is returned, d is null
      // and the engine check throws, which DoActionWithResultAsync reports as "NOT SUCCEED".
      var d = (await context.DatabaseConnectionRepository.GetAsync(_params.DatabaseConnectionId.GetValueOrDefault())).Data.FirstOrDefault();
      if (d.DatabaseEngine != DatabaseConnectionEngine.MSSQL)
      {
        throw new GalratorCIRelationSyncFromDbException($"Wrong DatabaseEngine selected.");
      }

      List<GalratorRelationRow> data = new();
      try
      {
        // Any failure while connecting or querying is rethrown as the sync exception, with the
        // cause kept as the inner exception.
        data = await GetViewDataAsync(d, _params.NameOfView);
      }
      catch (Exception ex)
      {
        throw new GalratorCIRelationSyncFromDbException("Error on retrieving database.", ex);
      }

      logger.LogDebug(WithLogPrefix($"Fetched {data.Count} rows from data base."));

      // Must come before MapRelations, which reloads the role CIs and dictionary values and
      // silently drops rows whose role or right is not found.
      await EnsureReferenceDataExists(data);

      var mappedData = await MapRelations(data);
      logger.LogDebug(WithLogPrefix($"Mapped data to {mappedData.Count} elements."));

      // Only relations of the configured type whose child CI has the target type are loaded, so
      // relations outside that scope are never updated or disabled.
      var existingRelations = await context.CIRelationRepository
          .GetByChildCITypeAndRelationType(_params.TargetCITypeId, _params.CIRelationTypeId);
      logger.LogDebug(WithLogPrefix($"Loaded {existingRelations.Count} existing relations."));

      await ProcessRelations(mappedData, existingRelations);

      logger.LogInformation(WithLogPrefix("Synchronization completed."));
    }

    private async Task<List<GalratorRelationRow>> GetViewDataAsync(DatabaseConnection d, string viewName)
    {
      // The using declaration disposes the connection when the method returns, including on
      // exceptions.
      using var connection = new ConnectionToMSSQLDatabase().ConnectionToMSSQLDb(d);
      await connection.OpenAsync();

      string viewNameForQuery = FormatTableName(viewName);

      string query = $@"SELECT * FROM {viewNameForQuery}";

      // Dapper fills GalratorRelationRow properties from view columns with matching names; rows
      // with any blank name, login, role or right are dropped and the rest are trimmed.
      var results = await connection.QueryAsync<GalratorRelationRow>(query);
      return results.Where(x => x.IsValid).Select(x => GalratorRelationRow.Normalize(x)).ToList();
    }

    /// <summary>
    /// Examples: " Roles " becomes "[Roles]", while "dbo.Roles" and "[Roles]" are returned trimmed
    /// but otherwise unchanged; null or blank input is returned as given.
    /// </summary>
    string FormatTableName(string rawName)
    {
      if (string.IsNullOrWhiteSpace(rawName))
        return rawName;

      // Trim dodatkowych spacji
      var name = rawName.Trim();

      // Jeżeli już ma nawiasy kwadratowe lub schemat, zostaw jak jest
      if (name.StartsWith("[") || name.Contains("."))
        return name;

      return $"[{name}]";
    }

    private async Task EnsureReferenceDataExists(List<GalratorRelationRow> data)
    {
      // 1. Ensure Rights (Rodzaj Dostępu) exist
      var allDictValuFromData = data
          .Select(x => x.Uprawnienie)
          .Where(x => !string.IsNullOrWhiteSpace(x))
          .Distinct(StringComparer.OrdinalIgnoreCase);

      // A null dictionary id becomes Guid.Empty for the value lookup and for AddIfNotExists.
      var attributeDictionaryId = await context.AttributeDefinitionDAORepository.GetAttributeDictionaryId(_params.CIRelationDictionaryAttributeId);

      var dbValues = await context.DictionaryValueRepository.GetByDictionaryDefinitionId(attributeDictionaryId.GetValueOrDefault());
      // Matching ignores case, so "read" in the view and "Read" in the dictionary count as
      // existing; Except is deferred and is re-run at each Any, Count and foreach below.
      var missingDictValues = allDictValuFromData.Except(dbValues.Select(x => x.Value), StringComparer.OrdinalIgnoreCase);

      if (missingDictValues.Any())
      {
        logger.LogDebug(WithLogPrefix($"Found {missingDictValues.Count()} missing dictionary values of {attributeDictionaryId} dictionary."));
        foreach (var missing in missingDictValues)
        {
          await context.DictionaryValueRepository.AddIfNotExists(attributeDictionaryId.GetValueOrDefault(), missing);
        }
      }

      // 2. Ensure Roles (Rola) exist as CIs
      var allTargetCIsFromData = data
          .Select(x => x.Rola)
          .Where(x => !string.IsNullOrWhiteSpace(x))
          .Distinct(StringComparer.OrdinalIgnoreCase);

      var cILookup = await context.ConfigurationItemRepository.GetAllConfigurationItemIdsForCITypeId(_params.TargetCITypeId);
      // The lookup's keys are treated as CI names, so roles are matched against existing names
      // case-insensitively.
      var existingNames = cILookup.Select(x => x.Key);

      var missingTargetCIs = allTargetCIsFromData.Except(existingNames, StringComparer.OrdinalIgnoreCase);
      if (missingTargetCIs.Any())
      {
        logger.LogDebug(WithLogPrefix($"Found {missingTargetCIs.Count()} missing CIs of {_params.TargetCITypeId} type."));
        foreach (var missingName in missingTargetCIs)
        {
          // New role CIs get only an id, the role text as name and display value, and the target
          // type.
          var newCI = new Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem
          {
            Id = Guid.NewGuid(),
            Name = missingName,
            DisplayValue = missingName,
            CITypeId = _params.TargetCITypeId,
          };
          await context.ConfigurationItemRepository.AddAsync(newCI);
        }
      }

      // One commit covers both kinds of additions and is skipped when nothing was missing.
      if (missingDictValues.Any() || missingTargetCIs.Any())
      {
        await context.CommitAsync();
      }
    }

    private async Task<List<GalratorMappedCIRelation>> MapRelations(List<GalratorRelationRow> data)
    {
      var targetCIsMap = await context.ConfigurationItemRepository.GetAllConfigurationItemIdsForCITypeId(_params.TargetCITypeId);

      var dictDefAttribute = await context.AttributeDefinitionDAORepository.GetAttributeDictionaryId(_params.CIRelationDictionaryAttributeId);
      var dictValuesMap = await context.DictionaryValueRepository.GetByDictionaryDefinitionId(dictDefAttribute.GetValueOrDefault());

      // Dictionary values differing only by case collapse into one key, keeping the id of the
      // first value met.
      var rightsDict = dictValuesMap
          .Where(v => !string.IsNullOrEmpty(v.Value))
          .GroupBy(v => v.Value, StringComparer.OrdinalIgnoreCase)
          .ToDictionary(g => g.Key, g => g.First().Id, StringComparer.OrdinalIgnoreCase);

      // Logins are de-duplicated with exact case here, unlike the upper-cased grouping below.
      var distinctLogins = data.Select(x => x.Login).Distinct()?.ToList();
      var personIdsByLogin = await context.ConfigurationItemRepository.GetPersonIdsByListAsync(distinctLogins);

      // Rows are grouped by upper-cased role and login plus Enabled, so "Admin"/"ADMIN" rows
      // merge, while an enabled and a disabled row for one pair form two groups, settled later in
      // ProcessRelations.
      return data
          .GroupBy(x => new { Role = x.Rola.ToUpper(), Login = x.Login.ToUpper(), Enabled = x.Enabled })
          .Select(group =>
          {
            // Lookups use the upper-cased keys, so they match only if these dictionaries hold
            // upper-case keys or compare ignoring case.
            if (!targetCIsMap.TryGetValue(group.Key.Role, out Guid rolaCIId))
              return null; // Role CI not found even after creation

            if (!personIdsByLogin.TryGetValue(group.Key.Login, out Guid loginCIId))
              return null;

            var mapped = new GalratorMappedCIRelation
            {
              Enabled = group.Key.Enabled,
              TargetCIId = rolaCIId,
              PersonCIId = loginCIId,
              AttributeValues = new List<AttributeValueForManipulationDto>
                          {
                              new AttributeValueForManipulationDto
                              {
                                  // Collects the right ids from every row in the group; rights not
                                  // in the dictionary are skipped and repeats removed, e.g. rows
                                  // "Read", "read", "Write" yield two ids.
                                  AttributeId = _params.CIRelationDictionaryAttributeId,
                                  DictionaryValueIds = group.Select(g => rightsDict.TryGetValue(g.Uprawnienie, out Guid id) ? id : (Guid?)null)
                                                            .Where(id => id.HasValue)
                                                            .Select(id => id.Value)
                                                            .Distinct()
                                                            .ToList(),
                                  DataType = (int)Pelbefen.Shared.AttributeDataType.DictionaryValue
                              }
                          }
            };
            return mapped;
          })
          .Where(x => x != null)
          .ToList();
    }

    private async Task ProcessRelations(List<GalratorMappedCIRelation> mappedData, List<Pelbefen.Domain.Entities.CMDB.Relations.CIRelation> existingRelations)
    {
      var addedCount = 0;
      var updatedCount = 0;
      var disabledCount = 0;

      // Deduplicate mapped data by Target and Person CI
      var dedupedMapped = mappedData
              .GroupBy(x => new { x.TargetCIId, x.PersonCIId })
              .Select(g => g.OrderByDescending(x => x.Enabled).First()) // Prefer enabled
              .ToList();

      // Stored duplicates for one child, parent and type collapse to the first one met, which is
      // the only one touched.
      var relationLookup = existingRelations
          .GroupBy(x => new { x.ChildCIId, x.ParentCIId, x.RelationTypeId })
          .ToDictionary(
              g => (g.Key.ChildCIId, g.Key.ParentCIId, g.Key.RelationTypeId),
              g => g.First());

      foreach (var mapped in dedupedMapped)
      {
        // The role CI is the child and the person CI the parent, matching how
        // CreateCIRelationCommand is filled below.
        relationLookup.TryGetValue((mapped.TargetCIId, mapped.PersonCIId, _params.CIRelationTypeId), out var existing);
        if (mapped.Enabled)
        {
          // Counted as updated whenever a stored relation exists, whether or not Map changes any
          // value.
          if (existing != null)
          {
            await new AttributeService(this.context, MHModule.CMDB, BusinessObjectType.CIRelation)
              .Map(existing, mapped.AttributeValues);
            await context.CIRelationRepository.EditAsync(existing);
            updatedCount++;
          }
          else
          {
            var createCommand = new Pelbefen.Web.DTO.CMDB.CIRelation.Commands.CreateCIRelationCommand
            {
              ChildCIId = mapped.TargetCIId,
              ParentCIId = mapped.PersonCIId,
              RelationTypeId = _params.CIRelationTypeId,
              AttributeValues = mapped.AttributeValues,
              CreatedBy = _createdUpdateDisableByName,
              CreatedDate = DateTime.UtcNow,
            };
            // A failed creation is logged with the command and skipped so the other relations
            // still get processed; failures while updating or disabling are not caught and end the
            // run.
            try
            {
              await new Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRelations
                .ConfigurationItemRelationService(this.context, this.serviceProvider)
                .CreateCIRelationsAsync(createCommand);
              addedCount++;
            }
            catch(Exception ex)
            {
              logger.LogWarning(ex, WithLogPrefix($"Failed to create CI relation. Processing will continue. Relation={System.Text.Json.JsonSerializer.Serialize(createCommand)}"));
            }
          }
        }
        else
        {
          // A disabled row with no stored relation needs no action, so no relation is created for
          // it.
          if (existing != null)
          {
            await context.CIRelationRepository.DisableManyAsync([existing.Id], _createdUpdateDisableByName);
            disabledCount++;
          }
        }
      }

      // Edits and disables made through the repositories are saved in this single commit after the
      // loop.
      await context.CommitAsync();

      logger.LogDebug(WithLogPrefix($"Added {addedCount} relations."));
      logger.LogDebug(WithLogPrefix($"Updated {updatedCount} relations."));
      logger.LogDebug(WithLogPrefix($"Disabled {disabledCount} relations."));
    }

    private string WithLogPrefix(string message)
    {
      return $"[GalratorCIRelationSyncFromDbAction] {message}";
    }
    /// <summary>
    /// Property names must equal the view's column names for Dapper to fill them; unmatched columns
    /// are left at their defaults.
    /// </summary>
    public class GalratorRelationRow
    {
      public int UserID { get; set; }
      public bool Enabled { get; set; }
      public string? Surname { get; set; }
      public string? Name { get; set; }
      public string? Login { get; set; }
      public string? Rola { get; set; }
      public string? Uprawnienie { get; set; }
      /// <summary>
      /// Returns a new trimmed copy; null text fields stay null.
      /// </summary>
      public static GalratorRelationRow Normalize(GalratorRelationRow data)
      {
        return new GalratorRelationRow
        {
          UserID = data.UserID,
          Enabled = data.Enabled,
          Surname = data.Surname?.Trim(),
          Name = data.Name?.Trim(),
          Login = data.Login?.Trim(),
          Rola = data.Rola?.Trim(),
          Uprawnienie = data.Uprawnienie?.Trim()
        };
      }

      /// <summary>
      /// Checked before Normalize, which is enough since whitespace-only values already count as
      /// blank here.
      /// </summary>
      public bool IsValid => !string.IsNullOrWhiteSpace(Surname) &&
                           !string.IsNullOrWhiteSpace(Name) &&
                           !string.IsNullOrWhiteSpace(Login) &&
                           !string.IsNullOrWhiteSpace(Rola) &&
                           !string.IsNullOrWhiteSpace(Uprawnienie);
    }
    /// <summary>
    /// One relation to write: role CI as child, person CI as parent, and the dictionary attribute
    /// value holding the collected rights.
    /// </summary>
    public class GalratorMappedCIRelation
    {
      public bool Enabled { get; set; }
      public Guid TargetCIId { get; set; }
      public Guid PersonCIId { get; set; }
      public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
    }

    /// <summary>
    /// Custom exception class to handle errors during synchronization
    /// </summary>
    public class GalratorCIRelationSyncFromDbException : Exception
    {
      /// <summary>
      /// The inner exception is optional, so validation failures can be thrown with a message
      /// alone.
      /// </summary>
      public GalratorCIRelationSyncFromDbException(string message, Exception innerException = null)
          : base(message, innerException) { }
    }
  }
}
