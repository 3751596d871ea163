/*
 * Read-only Guid ids for the three roles a person can hold on a knowledge base post.
 */
namespace Pelbefen.Shared
{
    public static class KnowledgeBasePostPersonRelationContextCode
    {
        public static readonly Guid Contributor = Guid.Parse("6E7B730D-E5B1-4D63-B000-6144FC3CDF5E");

        public static readonly Guid Reviewer = Guid.Parse("B14DFF61-8AF7-49A4-BC41-5022EA0563F0");

        public static readonly Guid Editor = Guid.Parse("32783C9E-BA40-4C1B-9186-C0379488C0F2");
    }
}
