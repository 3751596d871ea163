/*
 * Holds a user name and password as plain, settable strings, both filled in by the constructor.
 */
namespace Pelbefen.DevicesDiscovery.WMI;

public class WMICredentials
{
    public WMICredentials(string username, string password)
    {
        Username = username;
        Password = password;
    }

    public string Username { get; set; }
    public string Password { get; set; }
}
