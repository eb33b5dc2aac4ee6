using System;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Defines the class that is used to annotate the OnboardingStepIdentifier enum fields that contain a view identifier.
    /// </summary>
    internal class OnboardingIdentifierAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the next onboarding step view identifier.
        /// </summary>
        public string ViewIdentifier
        {
            get;
            set;
        }

        /// <summary>
        /// The parameter defaults to null, so an enum field marked without an argument maps to a
        /// null view identifier.
        /// </summary>
        public OnboardingIdentifierAttribute(string viewIdentifier = null)
        {
            ViewIdentifier = viewIdentifier;
        }
    }
}
