/*
 * Abstract base for services that return lists of hosts and clusters. It holds only the
 * credentials its subclasses use, and both default to empty strings when none are given.
 */
namespace Pelbefen.ExternalCommunication.VMWare
{
    public abstract class VMInventoryServiceBase
    {
        protected String userName;
        protected String password;

        public abstract List<VMHost> TryGetHosts();
        public abstract List<Cluster> TryGetClusters();

        public VMInventoryServiceBase()
        {
            this.userName = string.Empty;
            this.password = string.Empty;
        }

        public VMInventoryServiceBase(String userName, String password)
        {
            this.userName = userName;
            this.password = password;
        }
    }
}
