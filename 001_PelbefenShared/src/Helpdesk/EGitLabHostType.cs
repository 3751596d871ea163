/*
 * Selects between GitLab.com and a privately hosted GitLab instance.
 */
namespace Pelbefen.Shared.Helpdesk
{
    public enum EGitLabHostType
    {
        GitLabCom = 0,
        PrivateInstance = 1
    }
}
