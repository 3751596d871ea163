namespace Pelbefen.BusinessLogic.Common.Services
{
    public interface IBearerSigningKeyRegistry
    {
        /// <summary>
        /// Stores one signing secret under the given dralaDexId.
        /// </summary>
        void Register(Guid dralaDexId, string secret);
    }
}
