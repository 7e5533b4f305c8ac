// Stand-in for the Atlassian Jira .NET SDK (namespace Atlassian.Jira; not served by any package registry here, and no Jira server is reachable):
// VELNOZO.CRM.Utils services/server/3rd_party/project-specific-utils/SQLUtils.cs declares a field of this type and uses none of its
// members, so the type has none.
namespace Atlassian.Jira
{
    public class CustomFieldValueCollection
    {
    }
}
