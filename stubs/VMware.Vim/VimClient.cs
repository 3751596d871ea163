// Stands in for VMware.Vim's VimClient / VimClientImpl (vSphere Web Services SDK client of VMware PowerCLI).
// Only the members Pelbefen.ExternalCommunication.VMWare calls. A vCenter server is not rebuilt and this
// stand-in speaks no vSphere SOAP, so no session can be opened: Login refuses, and the view calls need a session.
using System.Collections.Specialized;

namespace VMware.Vim;

public interface VimClient
{
    int ServiceTimeout { get; set; }

    void Connect(string serviceUrl);

    void Login(string username, string password);

    void Disconnect();

    List<EntityViewBase> FindEntityViews(Type viewType, ManagedObjectReference beginEntity, NameValueCollection filter, string[] properties);

    ViewBase GetView(ManagedObjectReference moRef, string[] properties);
}

public class VimClientImpl : VimClient
{
    private Uri? serviceUri;

    public int ServiceTimeout { get; set; } = 100000;

    public void Connect(string serviceUrl)
    {
        if (!Uri.TryCreate(serviceUrl, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            throw new ArgumentException($"'{serviceUrl}' is not an http(s) vSphere SDK address.", nameof(serviceUrl));
        serviceUri = uri;
    }

    public void Login(string username, string password)
    {
        if (serviceUri == null)
            throw new InvalidOperationException("Connect must be called before Login.");
        throw new NotSupportedException($"No vSphere session can be opened at {serviceUri} for '{username}': VMware.Vim is a stand-in without the vSphere SOAP client.");
    }

    public void Disconnect()
    {
        serviceUri = null;
    }

    public List<EntityViewBase> FindEntityViews(Type viewType, ManagedObjectReference beginEntity, NameValueCollection filter, string[] properties)
        => throw new InvalidOperationException($"No vSphere session is open; {viewType.Name} views cannot be read.");

    public ViewBase GetView(ManagedObjectReference moRef, string[] properties)
        => throw new InvalidOperationException($"No vSphere session is open; view {moRef?.Type}:{moRef?.Value} cannot be read.");
}
