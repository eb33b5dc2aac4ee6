/*
 * Outcomes of a user agent check: Unknown, Permit, Upgrade or Ignored.
 */
namespace GarteBex.Mobile
{
    public enum UserAgentStatus
    {
        Unknown,
        Permit,
        Upgrade,
        Ignored,
    }
}
