/*
 * Builds a person protocol report and stores it as a file. BuidAsync prepares the report, loads
 * the selected persons together with their assets and access permissions, and registers them as
 * the "Person" data source. SaveAsync renders the report and stores the file. It can also link the
 * file to each person through a protocol relation, then commits. BuidAsync must run before
 * SaveAsync, because the relation parameters serialize the loaded persons.
 */
using FastReport;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common.Protocols;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.BusinessLogic.Services.Core.Persons;

public class PersonProtocolBuilder : ProtocolBuilder
{
    private readonly UserConditionalGroupService conditionalGroupService;
    /// <summary>
    /// Not readonly, because GetReportToDesigner replaces the list.
    /// </summary>
    private List<Guid> personIds;
    /// <summary>
    /// When false, SaveAsync stores the file but creates no protocol relations.
    /// </summary>
    private readonly bool assignToPerson;

    /// <summary>
    /// Stays null until GetData runs.
    /// </summary>
    private List<PersonProtocolDto> persons;

    public PersonProtocolBuilder(DAOContext context,
        ICallingUserService callingUserService, IServiceProvider serviceProvider,
        UserConditionalGroupService conditionalGroupService,
        ILogger<PersonProtocolBuilder> logger,
        Guid protcolDefinitionId, LanguageCode lang, List<Guid> personIds, bool assignToPerson = true) : base(
        context, callingUserService, serviceProvider, logger, protcolDefinitionId, lang)
    {
        this.conditionalGroupService = conditionalGroupService;
        this.personIds = personIds;
        this.assignToPerson = assignToPerson;
    }

    public override async Task BuidAsync()
    {
        await InitializeReport();
        // This must come before RegisterData, because GetData is what fills persons.
        await GetData();

        RegisterData(persons, "Person", 4);
    }

    public override async Task<Guid> SaveAsync()
    {
        string fileName;
        // When no mask is defined, the file name is the definition name prefixed with date
        // placeholders.
        if (string.IsNullOrEmpty(ProtocolDefinition.Mask))
        {
            fileName = "%YYYY%_%MM%_%DD%_" + ProtocolDefinition.Name;
        }
        else
        {
            fileName = await CreateFileNameFromMask();
        }

        byte[] protocolFileContent = PrepareReport(ProtocolDefinition.Name);
        var file = await AddFile(protocolFileContent, fileName);

        // Creates one relation per person id, all pointing to the same stored file.
        if (assignToPerson)
        {
            foreach (var personId in personIds)
            {
                await AssignProtocol(file.Id, ProtocolDefinition.Id, personId);
            }
        }

        // Commits once, after the relations have been added.
        await context.CommitAsync();
        return file.Id;
    }

    private async Task<string> CreateFileNameFromMask()
    {
        string fileName = ProtocolDefinition.Mask;
        // The auto number counts protocols of this definition for the first person id only. For
        // example, a count of 3 becomes "4". An empty id list passes Guid.Empty.
        if (fileName.Contains("%PersonProtocolAutoNumber%"))
        {
            var count = await context.ProtocolRepository.GetProtocolCountPerPerson(personIds.FirstOrDefault(), ProtocolDefinition.Id);
            fileName = fileName.Replace("%PersonProtocolAutoNumber%", (count + 1).ToString());
        }

        return fileName;
    }

    public override async Task<Report> GetReportToDesigner()
    {
        // Uses the first person id if one exists, otherwise an empty list. The designer therefore
        // gets data for at most one person.
        personIds = (await context.PersonDAORepository.GetFirstId()) is { } cId ? new() { cId } : new();
        await this.BuidAsync();

        return GetReport();
    }

    protected override async Task AssignProtocol(Guid fileId, Guid definitionId, Guid personId)
    {
        var relation = new Domain.Entities.AssetManagement.Protocols.ProtocolRelation
        {
            FileId = fileId,
            ProtocolDefinitionId = definitionId,
            PersonId = personId,
            CreatedDate = DateTime.UtcNow,
            LanguageCode = lang,
            Parameters = JsonConvert.SerializeObject(new { PersonIds = persons?.Select(x => x.Id), AutoNumber = protocolDetails?.FirstOrDefault()?.AutoNumber, Number = protocolDetails?.FirstOrDefault()?.Number })
        };
        await context.ProtocolRepository.AddAsync(relation);
    }

    public override async Task GetData()
    {
        // Fetched once and reused for every person in the loop.
        var accessLevels = await conditionalGroupService.GetConfigurationItemRelationDataAccessLevel();

        persons = await context.PersonDAORepository.GetPersonProtocolList(personIds);
        // Each person costs two further repository queries.
        foreach (var person in persons)
        {
            person.Assets = await context.AssetRepository.GetAssetProtocolList(assignedToPersonId: person.Id);
            person.AccessPermissions = await context.CIRelationRepository.GetAccessPermissionProtocolListForPerson(person.Id, accessLevels);
        }
    }

    public List<PersonProtocolDto> GetPersons()
    {
        // Returns an empty list rather than null when GetData has not run.
        return persons ?? new List<PersonProtocolDto>();
    }
}
