/*
 * Checks the order of onboarding steps for each country, using the app's singletons directly
 * rather than the host. Walk sets the active country and the current contractor on shared
 * singletons, then follows the country's onboarding manager from the first incomplete step to the
 * end. Because that state is global, the class is in the same test collection as the host tests.
 */
using System.Collections.Generic;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    [Collection("App")]
    public class OnboardingTests
    {
        /// <summary>
        /// Walks the active country's steps the way OnboardingViewModel does: from the first
        /// incomplete step of a new contractor, then next until Completed; with alternativeBranch the
        /// first step that has two successors takes the other one (the skip of CoC/VAT).
        /// </summary>
        static string Walk(CountryIdentifier country, bool alternativeBranch)
        {
            // The country must be set first, since the onboarding manager is read from the active
            // country.
            LocalizationManager.Instance.SetCountry(country);
            // An empty contractor has nothing filled in, so the walk starts at the very first
            // step.
            ContractorManager.Instance.CurrentContractor = new Contractor();
            var manager = LocalizationManager.Instance.ActiveCountry.OnboardingManager;
            var steps = new List<string>();
            // The loop ends when GetNextStep gives null; Completed is still added, so it is the
            // last word of each expected string.
            for (var step = manager.GetFirstIncompleteStep(); step != null; )
            {
                steps.Add(step.Identifier.ToString());
                var skip = alternativeBranch && step.AlternativeStepIdentifier != null;
                // Only the first branching step takes the alternative: after one skip the flag
                // turns false. For example, in the Netherlands the branch drops Coc, and in
                // Belgium it drops VatNumber.
                alternativeBranch &= !skip;
                step = manager.GetNextStep(step, skip);
            }
            return string.Join(" ", steps);
        }

        [Theory]
        [InlineData(CountryIdentifier.Netherlands, false, "PersonalInformation AddressInformation PayoutPreference Bsn VatNumber Coc WorkExperience Photo Completed")]
        [InlineData(CountryIdentifier.UnitedKingdom, false, "PersonalInformation AddressInformation PayoutPreference Bsn VatNumber Coc WorkExperience Photo Completed")]
        [InlineData(CountryIdentifier.Belgium, false, "PersonalInformation AddressInformation PayoutPreference Coc VatNumber WorkExperience Photo Completed")]
        [InlineData(CountryIdentifier.Netherlands, true, "PersonalInformation AddressInformation PayoutPreference Bsn VatNumber WorkExperience Photo Completed")]
        [InlineData(CountryIdentifier.Belgium, true, "PersonalInformation AddressInformation PayoutPreference Coc WorkExperience Photo Completed")]
        public void Steps_FollowTheCountrysOrder(CountryIdentifier country, bool alternativeBranch, string expected)
        {
            Assert.Equal(expected, Walk(country, alternativeBranch));
        }

        [Theory]
        [InlineData(CountryIdentifier.Netherlands, "Bsn")]
        [InlineData(CountryIdentifier.Belgium, "Photo")]
        public void FirstIncompleteStep_OfAContractorWithWorkExperience(CountryIdentifier country, string expected)
        {
            LocalizationManager.Instance.SetCountry(country);
            // With personal, address, payout and work experience filled in, the Netherlands stops
            // at Bsn, while in Belgium the Coc and VatNumber steps are not reported as incomplete
            // for this contractor.
            ContractorManager.Instance.CurrentContractor = new Contractor
            {
                FirstName = "Anna", LastName = "Jansen", BirthDate = new System.DateTime(1990, 1, 1), PhoneNumber = "0612345678",
                Address = new Address { Street = "Dam", HouseNumber = "1", PostalCode = "1012JS", City = "Amsterdam" },
                PayoutMethod = PayoutMethodIdentifier.IBAN, PayoutNumber = "NL91ABNA0417164300",
                WorkExperience = "Five years",
            };

            Assert.Equal(expected, LocalizationManager.Instance.ActiveCountry.OnboardingManager.GetFirstIncompleteStep().Identifier.ToString());
        }
    }
}
