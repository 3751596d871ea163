/*
 * Declares the asynchronous agreement operations: publishing, withdrawing, and fetching a single
 * agreement by id.
 */
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements.Requests;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements.Response;

namespace Pelbefen.ExternalCommunication.CRU.Domain;

public interface IAgreementsClient
{
    /// <summary>
    /// Takes the whole collection in one call and returns a single response for it.
    /// </summary>
    Task<PublishAgreementsResponse> PublishAsync(
        IReadOnlyCollection<Agreement> agreements,
        CancellationToken              cancellationToken = default);

    /// <summary>
    /// Withdrawal uses the same response type as publishing; each entry carries an agreement id and
    /// a komentarz.
    /// </summary>
    Task<PublishAgreementsResponse> WithdrawAsync(
        IReadOnlyCollection<WithdrawAgreementRequest> agreements,
        CancellationToken                            cancellationToken = default);
    
    /// <summary>
    /// Looks up one agreement by its Guid.
    /// </summary>
    Task<AgreementResponse> GetAsync(Guid      id,
                                     CancellationToken cancellationToken = default);
}
