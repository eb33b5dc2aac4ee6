using System.Reflection;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods for the <see cref="OnboardingStepIdentifier"/> enum.
    /// </summary>
    public static class OnboardingStepIdentifierExtensions
    {
        /// <summary>
        /// Converts the <paramref name="step"/> value to its respective view identifier.
        /// </summary>
        /// <param name="step">The onboarding step value.</param>
        /// <returns>The view identifier of the <paramref name="step"/>.</returns>
        public static string ToViewIdentifier(this OnboardingStepIdentifier step)
        {
            // The enum field is looked up by name, so a value with no named member, or a
            // combination of flags, finds nothing and the method returns null.
            var memInfo = typeof(OnboardingStepIdentifier).GetMember(step.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                // The false argument tells the lookup not to search inherited members.
                var attribute = memInfo[0].GetCustomAttribute(typeof(OnboardingIdentifierAttribute), false);

                if (attribute != null)
                {
                    return ((OnboardingIdentifierAttribute)attribute).ViewIdentifier;
                }
            }

            // Null means the step has no mapped view identifier, either because the attribute is
            // missing or because the value is unnamed.
            return null;
        }
    }
}
