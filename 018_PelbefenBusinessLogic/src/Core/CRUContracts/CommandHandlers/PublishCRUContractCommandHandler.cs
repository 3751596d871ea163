/*
 * Publishes a stored contract to the CRU registry over HTTP and records the outcome on the entity.
 * Handle loads the contract with its changes and parties and refuses statuses outside the
 * publishable set. It then reads the API key and environment from configuration and turns the
 * entity into an Agreement through the Build and Map helpers. The Agreement is sent as a one-item
 * batch. Registry errors and thrown exceptions both come back as a result DTO with Success false,
 * not as a failed status. On success the agreement id, Published status, dates, user and ordinal
 * number are written back and committed together.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.Utilities;
using Pelbefen.BusinessLogic.Common.Commands;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.ExternalCommunication.MicrosoftGraph;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;
using Pelbefen.ExternalCommunication.CRU;

using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements.Response;
using Pelbefen.ExternalCommunication.CRU.Domain;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

/// <summary>
/// Handles PublishCRUContractCommand. The same context serves the repository reads, the edit and
/// the final commit, so every entity change made in Handle is saved by the single CommitAsync at
/// the end of the success path.
/// </summary>
public class PublishCRUContractCommandHandler : IRequestHandler<PublishCRUContractCommand, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ILogger<PublishCRUContractCommandHandler> logger;
    public PublishCRUContractCommandHandler(DAOContext context, IHttpClientFactory httpClientFactory, ILogger<PublishCRUContractCommandHandler> logger)
    {
        this.context = context;
        this.httpClientFactory = httpClientFactory;
        this.logger = logger;
    }

    public async Task<ICommandResult> Handle(PublishCRUContractCommand request, CancellationToken cancellationToken)
    {
        // Asks the repository to include the Changes and Parties collections, which BuildChanges
        // and BuildStronyUmowy enumerate while the agreement is built.
        request.AddWith("Changes");
        request.AddWith("Parties");
        string environment;
        HttpClient httpClient;
        var result = await context.CRUContractRepository.GetAsync(request.Id, request);
        // FirstOrDefault yields null when no contract matches the id; that case is answered with
        // NotFound further down.
        var contract = result.Data.FirstOrDefault();

        // Only Draft, Published, PublishedAndChanged, WithdrawnFromPublication and
        // TransferredForUpdate may be published or republished. A null contract passes this check
        // and is handled after the client is built.
        if (contract != null
            && contract.OxStatus != CRUContractPelbefenStatus.Draft
            && contract.OxStatus != CRUContractPelbefenStatus.Published
            && contract.OxStatus != CRUContractPelbefenStatus.PublishedAndChanged
            && contract.OxStatus != CRUContractPelbefenStatus.WithdrawnFromPublication
            && contract.OxStatus != CRUContractPelbefenStatus.TransferredForUpdate)
        {
            var existResult = new PublishCRUContractDto
            {
                Success = false,
                Message = "Nie można opublikować umowy"
            };
            // The refusal is wrapped as data with Success false, so the caller gets the message
            // rather than an error status.
            return new CommandResult(new DataAccessResult<PublishCRUContractDto>([existResult]));
        }

        logger.LogInformation("Rozpoczęto publikację umowy CRU. ContractId={ContractId}", request.Id);

        var key = await context.Configuration.GetValueByKey(ConfigurationKey.CRUApiKey);
        // Falls back to "Development" when the key is absent from configuration.
        environment = await context.Configuration.GetValueByKey(ConfigurationKey.CRUEnvironment, "Development");

        // A missing or empty key returns BadRequest before any HTTP request is made.
        if (string.IsNullOrEmpty(key))
        {
            logger.LogWarning("Brak klucza API CRU. ContractId={ContractId}", request.Id);
            return new CommandResult(ResultStatus.BadRequest);
        }

        httpClient = httpClientFactory.CreateClient();
        // Only the exact, case-sensitive string "Development" selects the test registry; any other
        // value goes to the production registry.
        httpClient.BaseAddress = new Uri(environment == "Development"
            ? "https://jsfp-cru-test.mf.gov.pl/v1/api/"
            : "https://jsfp.rejestrumow.gov.pl/v1/api/");
        // The key is set as a default header, so every request made through this client, including
        // the later GetAsync, carries it.
        httpClient.DefaultRequestHeaders.Add("X-API-KEY", key);

        var client = new CruClient(httpClient, logger);

        if (contract == null)
        {
            logger.LogWarning("Nie znaleziono umowy do publikacji. ContractId={ContractId}", request.Id);
            return new CommandResult(ResultStatus.NotFound);
        }

        try
        {
            logger.LogInformation(
                "Przygotowywanie danych umowy do wysłania. ContractId={ContractId}, Number={ContractNumber}",
                contract.Id,
                contract.Number);

            var podstawoweDane = BuildPodstawoweDane(contract);

            var okresObowiazywania = BuildOkresObowiazywania(contract);

            var szczegoly = BuildSzczegolyUmowy(contract);

            var agreement = new Agreement(
                1,
                AgreementId: contract.AgreementId,
                KomorkaWewnetrznaJsfp: contract.JSFPDepartment,
                FinansowanaZeSrodkow: contract.IsFinancedFromFunds,
                PodstawoweDane: podstawoweDane,
                OkresObowiazywania: okresObowiazywania,
                SzczegolyUmowy: szczegoly,
                StronyUmowy: BuildStronyUmowy(contract),
                ZmianyUmowy: BuildChanges(contract)
            );

            // The contracting organisation is always added first, so a count below two means there
            // is no counterparty. The outer catch turns the exception into an unsuccessful DTO
            // carrying its message.
            if (agreement.StronyUmowy.Count < 2)
            {
                logger.LogError(
                    "Umowa nie posiada wymaganej liczby stron. ContractId={ContractId}, PartiesCount={PartiesCount}",
                    contract.Id,
                    agreement.StronyUmowy.Count);

                throw new InvalidOperationException("Umowa musi posiadać co najmniej jedną stronę.");
            }

            logger.LogInformation(
                "Wysyłanie umowy do CRU. ContractId={ContractId}, Environment={Environment}",
                contract.Id,
                environment);

            // A single-element array is sent, and the response entries are then read under the key
            // "1".
            var response = await client.Agreements.PublishAsync([agreement], cancellationToken);

            var resultDto = new PublishCRUContractDto();
            // On registry errors the entity is left untouched and nothing is committed.
            if (response.ErrorCount > 0)
            {
                resultDto.Success = false;
                resultDto.Message = response.Errors["1"].Message;
                resultDto.Fields = response.Errors["1"].Fields;
                // Fields keeps every entry; ValidationMessages keeps only the values whose key is
                // not empty.
                resultDto.ValidationMessages = response.Errors["1"].Fields.Where(x => x.Key != string.Empty).Select(x => x.Value).ToList();

                logger.LogError(
                    "Wystąpiły publikacji umowy w CRU. ContractId={ContractId}",
                    request.Id);

                return new CommandResult(new DataAccessResult<PublishCRUContractDto>([resultDto]));
            }

            resultDto.Success = true;

            resultDto.Message = response.Success["1"].Message;

            // Only the creation phrase is reworded; any other success text is passed through
            // unchanged.
            if (resultDto.Message.Contains("Umowa została utworzona"))
            {
				resultDto.Message = resultDto.Message.Replace("Umowa została utworzona", "Umowa przekazana do CRU");
			}

			logger.LogInformation("Pomyślnie wysyłano umowe do CRU. ContractId={ContractId}", contract.Id);

            // The id returned by the registry overwrites any AgreementId that was sent, so a
            // republished contract keeps whatever the registry reports.
            contract.AgreementId = response.Success["1"].AgreementId;
            contract.OxStatus = CRUContractPelbefenStatus.Published;
            contract.OxStatusChangeDate = DateTime.Now;
            contract.PublishedByUserId = this.context.UserIdentityId;
            // A second call fetches the agreement to read its system number, so a failure here
            // happens after the registry has already accepted the contract, and the rest is still saved.
            try
            {
                // If AgreementId is null, .Value throws here. Like a failed fetch, this is only
                // logged as a warning, and CRUSystemNumber keeps its previous value.
                contract.CRUSystemNumber = (await client.Agreements.GetAsync(contract.AgreementId.Value, cancellationToken)).NumerSystemowy.ToString();
            }
            catch (Exception ex)
            {
                logger.LogWarning(
                    ex,
                    "Nie udało się pobrać numeru systemowego umowy z CRU. ContractId={ContractId}",
                    contract.Id);
            }
            // The ordinal number and publish date are assigned only on first publication and are
            // kept on republishing. A new ordinal is the latest stored one plus one: a latest of
            // 41 gives 42.
            contract.OxOrdinalNumber = contract.OxOrdinalNumber ?? (await context.CRUContractRepository.GetLatestOrdinalNumber() + 1);
            contract.PublishDate = contract.PublishDate ?? DateTime.Now;
            // Clears any reason left from an earlier withdrawal, since the contract is now
            // Published again.
            contract.WithdrawReason = string.Empty;

            await this.context.CRUContractRepository.EditAsync(contract);
            await this.context.CommitAsync();
            return new CommandResult(new DataAccessResult<PublishCRUContractDto>([resultDto]));
        }
        catch (Exception ex)
        {
            // Catches failures from the builders (unmapped enum values, Single on parties), the
            // HTTP call and the save. Each one is reported as a DTO with Success false and the
            // exception text.
            logger.LogError(
                ex,
                "Błąd podczas publikacji umowy w CRU. ContractId={ContractId}",
                request.Id);
            return new CommandResult(new DataAccessResult<PublishCRUContractDto>([new PublishCRUContractDto { Success = false, Message = ex.Message }]));
        }
    }

    /// <summary>
    /// A blank or whitespace Number is sent as null with BrakNumeruUmowy set to true. Dates use a
    /// two-digit day, two-digit month and four-digit year separated by dots. The end date is left
    /// out for Active contracts, and otherwise sent only when EndDate has a value.
    /// </summary>
    private PodstawoweDane BuildPodstawoweDane(CRUContract contract)
    {
        var hasTemporaryNumber = string.IsNullOrWhiteSpace(contract.Number);
        return new PodstawoweDane(
            StatusUmowy: MapStatus(contract.Status),
            NumerUmowy: hasTemporaryNumber ? null : contract.Number,
            BrakNumeruUmowy: hasTemporaryNumber,
            DataZawarciaUmowy: contract.DateOfConclusion.ToString("dd.MM.yyyy"),
            DataZakonczeniaUmowy: contract.Status == CRUContractStatus.Active ? null : (contract.EndDate?.ToString("dd.MM.yyyy"))
        );
    }

    /// <summary>
    /// Subject and value are hidden independently of each other. When a confidentiality legal basis
    /// is set for one of them, its plain fields go as null and a confidentiality block with the
    /// mapped basis, authority and other-basis text is sent instead. The value uses two decimals
    /// and the invariant culture, so 1234.5 becomes "1234.50" with a dot whatever the server
    /// culture.
    /// </summary>
    private SzczegolyUmowy BuildSzczegolyUmowy(CRUContract contract)
    {
        var szczegoly = new SzczegolyUmowy(
            PrzedmiotUmowy: contract.SubjectConfidentialityExclusionLegalBasis.HasValue
                ? null
                : contract.Subject,

            WartoscPrzedmiotu: contract.SubjectValueConfidentialityExclusionLegalBasis.HasValue
                ? null
                : contract.SubjectValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),

            OpisWartosciPrzedmiotu: contract.SubjectValueConfidentialityExclusionLegalBasis.HasValue
                ? null
                : contract.SubjectValueDescription,

            NiejawnoscPrzedmiotu: contract.SubjectConfidentialityExclusionLegalBasis.HasValue
                ? new NiejawnoscPrzedmiotu(
                    MapLegalBasis(contract.SubjectConfidentialityExclusionLegalBasis.Value),
                    contract.SubjectConfidentialityExclusionAuthority,
                    contract.SubjectConfidentialityExclusionLegalBasisOther)
                : null,

            NiejawnoscWartosciPrzedmiotu: contract.SubjectValueConfidentialityExclusionLegalBasis.HasValue
                ? new NiejawnoscWartosciPrzedmiotu(
                    MapLegalBasis(contract.SubjectValueConfidentialityExclusionLegalBasis.Value),
                    contract.SubjectValueConfidentialityExclusionAuthority,
                    contract.SubjectValueConfidentialityExclusionLegalBasisOther)
                : null);

        return szczegoly;
    }

    /// <summary>
    /// No period number and no dates means an indefinite period; both start and end dates give a
    /// date range. Everything else is treated as a count with a unit, including a single date
    /// without the other, which sends PeriodNumber as it stands.
    /// </summary>
    private OkresObowiazywania BuildOkresObowiazywania(CRUContract contract)
    {
        if (contract.PeriodNumber is null && contract.ConclusionDateStart is null && contract.ConclusionDateEnd is null)
        {
            var czyNieokreslony = true;
            int? okresObowiazywaniaLiczba = null;
            return new OkresObowiazywania(czyNieokreslony, okresObowiazywaniaLiczba, null, null, null);
        }
        else if (contract.ConclusionDateStart is not null && contract.ConclusionDateEnd is not null)
        {
            var czyNieokreslony = false;
            int? okresObowiazywaniaLiczba = null;
            string terminOd = contract.ConclusionDateStart.Value.ToString("dd.MM.yyyy");
            string terminDo = contract.ConclusionDateEnd.Value.ToString("dd.MM.yyyy");
            return new OkresObowiazywania(czyNieokreslony, okresObowiazywaniaLiczba, null, terminOd, terminDo);
        }
        else
        {
            int? okresObowiazywaniaLiczba = contract.PeriodNumber;
            string jednostkaOkresuObowiazywania;

            // Any unit other than day, month or year throws; Handle's catch turns this into an
            // unsuccessful result.
            jednostkaOkresuObowiazywania = contract.PeriodUnitTime switch
            {
                CRUContractPeriodUnitType.Day => "dzień",
                CRUContractPeriodUnitType.Month => "miesiąc",
                CRUContractPeriodUnitType.Year => "rok",
                _ => throw new ArgumentOutOfRangeException()
            };

            return new OkresObowiazywania(false, okresObowiazywaniaLiczba, jednostkaOkresuObowiazywania, null, null);
        }
    }

    /// <summary>
    /// The contracting organisation comes first and is identified by REGON alone. Single throws
    /// when none or more than one party carries that flag. The remaining parties follow in Index
    /// order.
    /// </summary>
    private List<StronaUmowy> BuildStronyUmowy(CRUContract contract)
    {
        var parties = new List<StronaUmowy>();
        var jsfp = contract.Parties.Single(x => x.IsContractingOrganization);

        parties.Add(new StronaJsfp(jsfp.REGON));
        parties.AddRange(contract.Parties
            .Where(x => !x.IsContractingOrganization)
            .OrderBy(x => x.Index)
            .Select(MapParty));

        return parties;
    }

    /// <summary>
    /// Changes are sent in Index order. An Inactive contract with no changes throws, and Handle
    /// returns that message to the caller.
    /// </summary>
    private List<ZmianyUmowy> BuildChanges(CRUContract contract)
    {
        var changes = contract.Changes
            .OrderBy(x => x.Index)
            .Select(MapChange)
            .ToList();

        if (contract.Status == CRUContractStatus.Inactive
            && changes.Count == 0)
        {
            throw new InvalidOperationException("Nieaktywna umowa musi zawierać przynajmniej jedną zmianę.");
        }

        return changes;
    }

    /// <summary>
    /// Converts the confidentiality legal basis into the registry's code string; an unlisted value
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private static string MapLegalBasis(CRUContractDislocureType basis)
    {
        return basis switch
        {
            CRUContractDislocureType.Art5ust1 => "ART_5_UST_1",
            CRUContractDislocureType.Art5ust2 => "ART_5_UST_2",
            CRUContractDislocureType.Art5ust2a => "ART_5_UST_2A",
            CRUContractDislocureType.Art5ust2b => "ART_5_UST_2B",
            CRUContractDislocureType.INNA => "INNA",
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    private static string MapStatus(CRUContractStatus status)
    {
        return status switch
        {
            CRUContractStatus.Active => "Aktywna",
            CRUContractStatus.Inactive => "Nieaktywna",
            _ => throw new ArgumentOutOfRangeException(nameof(status))
        };
    }

    private static DaneAdresowe BuildAddress(CRUContractParty party)
    {
        return new DaneAdresowe(
            party.AddressStreet,
            party.AddressPropertyNumber,
            party.AddressApartmentNumber,
            party.AddressProvince,
            party.AddressCounty,
            party.AddressCommune,
            party.AddressCity,
            party.AddressZipCode);
    }

    /// <summary>
    /// Returns null when the party has no legal basis, so the party is sent without a
    /// confidentiality block.
    /// </summary>
    private static NiejawnoscStrony BuildPartyConfidentiality(CRUContractParty party)
    {
        if (party.InformationConfidentialityExclusionLegalBasis is null)
            return null;

        return new NiejawnoscStrony(
            MapLegalBasis(party.InformationConfidentialityExclusionLegalBasis.Value),
            party.InformationConfidentialityExclusionAuthority,
            party.InformationConfidentialityExclusionLegalBasisOther);
    }

    /// <summary>
    /// Only a country code of exactly "PL" counts as Polish. For such parties the name and address
    /// are omitted. Entrepreneurs and JSFP parties are identified by REGON, or by NIP only when
    /// REGON is blank. A 14-character REGON is cut to its first nine characters, and other lengths
    /// are sent as stored. Natural persons send only their names.
    /// </summary>
    private StronaUmowy MapParty(CRUContractParty party)
    {
        var isPolish = party.AddressCountry == "PL";
        var regon = party.REGON?.Length == 14 ? party.REGON.Substring(0, 9) : party.REGON;

        StronaUmowy result = party.PartyType switch
        {
            CRUTypeOfContractParty.Entrepreneur =>
                new Przedsiebiorca(
                    party.AddressCountry,
                    party.IsConsortium,
                    isPolish ? null : party.Name,
                    !string.IsNullOrWhiteSpace(party.REGON) ? regon : null,
                    string.IsNullOrWhiteSpace(party.REGON) ? party.NIP : null,
                    isPolish ? null : BuildAddress(party),
                    BuildPartyConfidentiality(party)),

            CRUTypeOfContractParty.NaturalPerson =>
                new OsobaFizyczna(
                    party.AddressCountry,
                    party.IsConsortium,
                    party.PersonFirstName,
                    party.PersonLastName,
                    BuildPartyConfidentiality(party)),

            CRUTypeOfContractParty.JSFP =>
                new Jsfp(
                    party.AddressCountry,
                    party.IsConsortium,
                    isPolish ? null : party.Name,
                    !string.IsNullOrWhiteSpace(party.REGON) ? regon : null,
                    string.IsNullOrWhiteSpace(party.REGON) ? party.NIP : null,
                    isPolish ? null : BuildAddress(party),
                    BuildPartyConfidentiality(party)),

            _ => throw new ArgumentOutOfRangeException(nameof(party.PartyType), party.PartyType, null)
        };
        return result;
    }

    /// <summary>
    /// The change date uses the same dotted day.month.year format as the other dates, and the
    /// reason becomes a registry change-type code.
    /// </summary>
    private ZmianyUmowy MapChange(CRUContractChange change)
    {
        return new ZmianyUmowy(
            MapChangeReason(change.ChangeReason),
            change.ChangeDate.ToString("dd.MM.yyyy"),
            change.Description);
    }

    /// <summary>
    /// Each listed reason maps to a fixed registry code, and unlisted values throw. No member maps
    /// to TSU08 or TSU09.
    /// </summary>
    private static string MapChangeReason(CRUChangeReason reason)
    {
        return reason switch
        {
            CRUChangeReason.ZmianaDanychStronyUmowy => "TSU01",
            CRUChangeReason.ChangeOfValue => "TSU02",
            CRUChangeReason.ChangeOfDueDate => "TSU03",
            CRUChangeReason.ChangeOfDebtor => "TSU04",
            CRUChangeReason.ChangeOfLocation => "TSU05",
            CRUChangeReason.ChangeOfInstrumentCurrency => "TSU06",
            CRUChangeReason.ChangeOfRateLevelOrRateMargin => "TSU07",
            CRUChangeReason.ChangeOfParametricIndexesOrRateComponents => "TSU10",
            CRUChangeReason.ChangeOfConditionsPerformanceCommitment => "TSU11",
            CRUChangeReason.Inne => "inne",
            _ => throw new ArgumentOutOfRangeException(nameof(reason))
        };
	}
}
