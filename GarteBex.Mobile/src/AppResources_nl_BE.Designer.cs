#pragma warning disable 1591

namespace GarteBex.Mobile {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources_nl_BE {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources_nl_BE() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarteBex.Mobile.AppResources.nl-BE", typeof(AppResources_nl_BE).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActionsMenu_ReportClient {
            get {
                return ResourceManager.GetString("ActionsMenu_ReportClient", resourceCulture);
            }
        }
        
        internal static string ActionsMenu_ShareJob {
            get {
                return ResourceManager.GetString("ActionsMenu_ShareJob", resourceCulture);
            }
        }

        internal static string ApplyForJob_AgreeDressCodesLabel {
            get {
                return ResourceManager.GetString("ApplyForJob_AgreeDressCodesLabel", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_AgreeDressCodesLink {
            get {
                return ResourceManager.GetString("ApplyForJob_AgreeDressCodesLink", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_AgreementLabel {
            get {
                return ResourceManager.GetString("ApplyForJob_AgreementLabel", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_AgreementLink {
            get {
                return ResourceManager.GetString("ApplyForJob_AgreementLink", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_Alert {
            get {
                return ResourceManager.GetString("ApplyForJob_Alert", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_AlreadyAppliedToJobException {
            get {
                return ResourceManager.GetString("ApplyForJob_AlreadyAppliedToJobException", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_AutoCancelTextLabel {
            get {
                return ResourceManager.GetString("ApplyForJob_AutoCancelTextLabel", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_AutoCancelTitleLabel {
            get {
                return ResourceManager.GetString("ApplyForJob_AutoCancelTitleLabel", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_CommentPlaceholder {
            get {
                return ResourceManager.GetString("ApplyForJob_CommentPlaceholder", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_CommentTitle {
            get {
                return ResourceManager.GetString("ApplyForJob_CommentTitle", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_ConfirmAlertMessage {
            get {
                return ResourceManager.GetString("ApplyForJob_ConfirmAlertMessage", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_ConfirmAlertPositiveButton {
            get {
                return ResourceManager.GetString("ApplyForJob_ConfirmAlertPositiveButton", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_ConfirmAlertTitle {
            get {
                return ResourceManager.GetString("ApplyForJob_ConfirmAlertTitle", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_ContractorIsBannedException {
            get {
                return ResourceManager.GetString("ApplyForJob_ContractorIsBannedException", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_Counterbid {
            get {
                return ResourceManager.GetString("ApplyForJob_Counterbid", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_CounterbidMessage {
            get {
                return ResourceManager.GetString("ApplyForJob_CounterbidMessage", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_CustomAgreementWarningMessage {
            get {
                return ResourceManager.GetString("ApplyForJob_CustomAgreementWarningMessage", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_JobWorkIntentOverlapCancellationPeriodExpiredExceptionTitle {
            get {
                return ResourceManager.GetString("ApplyForJob_JobWorkIntentOverlapCancellationPeriodExpiredExceptionTitle", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_JobWorkIntentOverlapException {
            get {
                return ResourceManager.GetString("ApplyForJob_JobWorkIntentOverlapException", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_NotAvailableException {
            get {
                return ResourceManager.GetString("ApplyForJob_NotAvailableException", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_SubmitButton {
            get {
                return ResourceManager.GetString("ApplyForJob_SubmitButton", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_VatNumberRequiredExceptionPositiveButton {
            get {
                return ResourceManager.GetString("ApplyForJob_VatNumberRequiredExceptionPositiveButton", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_VatNumberRequiredExceptionTitle {
            get {
                return ResourceManager.GetString("ApplyForJob_VatNumberRequiredExceptionTitle", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_WorkIntentHourlyRateAboveThresholdException {
            get {
                return ResourceManager.GetString("ApplyForJob_WorkIntentHourlyRateAboveThresholdException", resourceCulture);
            }
        }
        
        internal static string ApplyForJob_WorkIntentHourlyRateBelowThresholdException {
            get {
                return ResourceManager.GetString("ApplyForJob_WorkIntentHourlyRateBelowThresholdException", resourceCulture);
            }
        }
        
        internal static string AppUpdateModal_AppStore {
            get {
                return ResourceManager.GetString("AppUpdateModal_AppStore", resourceCulture);
            }
        }
        
        internal static string AppUpdateModal_AppTester {
            get {
                return ResourceManager.GetString("AppUpdateModal_AppTester", resourceCulture);
            }
        }
        
        internal static string AppUpdateModal_Button {
            get {
                return ResourceManager.GetString("AppUpdateModal_Button", resourceCulture);
            }
        }
        
        internal static string AppUpdateModal_PlayStore {
            get {
                return ResourceManager.GetString("AppUpdateModal_PlayStore", resourceCulture);
            }
        }
        
        internal static string AppUpdateModal_TestFlight {
            get {
                return ResourceManager.GetString("AppUpdateModal_TestFlight", resourceCulture);
            }
        }
        
        internal static string AppUpdateModal_TextLabel {
            get {
                return ResourceManager.GetString("AppUpdateModal_TextLabel", resourceCulture);
            }
        }
        
        internal static string AppUpdateModal_TitleLabel {
            get {
                return ResourceManager.GetString("AppUpdateModal_TitleLabel", resourceCulture);
            }
        }
        
        internal static string AutoCancelInfoModal_ExpirationPlural {
            get {
                return ResourceManager.GetString("AutoCancelInfoModal_ExpirationPlural", resourceCulture);
            }
        }
        
        internal static string AutoCancelInfoModal_ExpirationSingular {
            get {
                return ResourceManager.GetString("AutoCancelInfoModal_ExpirationSingular", resourceCulture);
            }
        }
        
        internal static string AutoCancelInfoModal_TextLabel {
            get {
                return ResourceManager.GetString("AutoCancelInfoModal_TextLabel", resourceCulture);
            }
        }
        
        internal static string AutoCancelInfoModal_TitleLabel {
            get {
                return ResourceManager.GetString("AutoCancelInfoModal_TitleLabel", resourceCulture);
            }
        }
        
        internal static string BsnInfoModal_TextLabel {
            get {
                return ResourceManager.GetString("BsnInfoModal_TextLabel", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_NL_AgreementTextLabel {
            get {
                return ResourceManager.GetString("BsnNumberType_NL_AgreementTextLabel", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_NL_AlreadyExistsException {
            get {
                return ResourceManager.GetString("BsnNumberType_NL_AlreadyExistsException", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_NL_Label {
            get {
                return ResourceManager.GetString("BsnNumberType_NL_Label", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_NL_TextLabel {
            get {
                return ResourceManager.GetString("BsnNumberType_NL_TextLabel", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_NL_TitleLabel {
            get {
                return ResourceManager.GetString("BsnNumberType_NL_TitleLabel", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_UK_AgreementTextLabel {
            get {
                return ResourceManager.GetString("BsnNumberType_UK_AgreementTextLabel", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_UK_AlreadyExistsException {
            get {
                return ResourceManager.GetString("BsnNumberType_UK_AlreadyExistsException", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_UK_Label {
            get {
                return ResourceManager.GetString("BsnNumberType_UK_Label", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_UK_TextLabel {
            get {
                return ResourceManager.GetString("BsnNumberType_UK_TextLabel", resourceCulture);
            }
        }
        
        internal static string BsnNumberType_UK_TitleLabel {
            get {
                return ResourceManager.GetString("BsnNumberType_UK_TitleLabel", resourceCulture);
            }
        }
        
        internal static string CancelJob {
            get {
                return ResourceManager.GetString("CancelJob", resourceCulture);
            }
        }
        
        internal static string CancelJob_CancellationPeriodExpiredText {
            get {
                return ResourceManager.GetString("CancelJob_CancellationPeriodExpiredText", resourceCulture);
            }
        }
        
        internal static string CancelJob_CancellationPeriodExpiredText_Bold1 {
            get {
                return ResourceManager.GetString("CancelJob_CancellationPeriodExpiredText_Bold1", resourceCulture);
            }
        }
        
        internal static string CancelJob_CancellationPeriodExpiredText_Bold2 {
            get {
                return ResourceManager.GetString("CancelJob_CancellationPeriodExpiredText_Bold2", resourceCulture);
            }
        }
        
        internal static string CancelJob_CancellationPeriodExpiredText_Bold3 {
            get {
                return ResourceManager.GetString("CancelJob_CancellationPeriodExpiredText_Bold3", resourceCulture);
            }
        }
        
        internal static string CancelJob_CancellationPeriodExpiredText_Link {
            get {
                return ResourceManager.GetString("CancelJob_CancellationPeriodExpiredText_Link", resourceCulture);
            }
        }
        
        internal static string CancelJob_ConfirmMessage {
            get {
                return ResourceManager.GetString("CancelJob_ConfirmMessage", resourceCulture);
            }
        }
        
        internal static string CancelJob_ConfirmPositive {
            get {
                return ResourceManager.GetString("CancelJob_ConfirmPositive", resourceCulture);
            }
        }
        
        internal static string CancelJob_InvalidJobCancellation {
            get {
                return ResourceManager.GetString("CancelJob_InvalidJobCancellation", resourceCulture);
            }
        }
        
        internal static string CancelJob_JobAlreadyCancelled {
            get {
                return ResourceManager.GetString("CancelJob_JobAlreadyCancelled", resourceCulture);
            }
        }
        
        internal static string CancelJob_RemarkPlaceholder {
            get {
                return ResourceManager.GetString("CancelJob_RemarkPlaceholder", resourceCulture);
            }
        }
        
        internal static string CancelJob_RemarkTitleLabel {
            get {
                return ResourceManager.GetString("CancelJob_RemarkTitleLabel", resourceCulture);
            }
        }
        
        internal static string CancelJob_SubmitButton {
            get {
                return ResourceManager.GetString("CancelJob_SubmitButton", resourceCulture);
            }
        }
        
        internal static string CancelJob_SuccesMessage {
            get {
                return ResourceManager.GetString("CancelJob_SuccesMessage", resourceCulture);
            }
        }
        
        internal static string CancelJob_TitleLabel {
            get {
                return ResourceManager.GetString("CancelJob_TitleLabel", resourceCulture);
            }
        }
        
        internal static string CancelJob_WarningMessage {
            get {
                return ResourceManager.GetString("CancelJob_WarningMessage", resourceCulture);
            }
        }
        
        internal static string ClaimJob_AcceptButtonText {
            get {
                return ResourceManager.GetString("ClaimJob_AcceptButtonText", resourceCulture);
            }
        }
        
        internal static string ClaimJob_AfterClientPaidOption {
            get {
                return ResourceManager.GetString("ClaimJob_AfterClientPaidOption", resourceCulture);
            }
        }
        
        internal static string ClaimJob_DoNotClaimAlertMessage {
            get {
                return ResourceManager.GetString("ClaimJob_DoNotClaimAlertMessage", resourceCulture);
            }
        }
        
        internal static string ClaimJob_DoNotClaimAlertPositiveButton {
            get {
                return ResourceManager.GetString("ClaimJob_DoNotClaimAlertPositiveButton", resourceCulture);
            }
        }
        
        internal static string ClaimJob_DoNotClaimAlertTitle {
            get {
                return ResourceManager.GetString("ClaimJob_DoNotClaimAlertTitle", resourceCulture);
            }
        }
        
        internal static string ClaimJob_OnClaimJob {
            get {
                return ResourceManager.GetString("ClaimJob_OnClaimJob", resourceCulture);
            }
        }
        
        internal static string ClaimJob_PreferenceTitleLabel {
            get {
                return ResourceManager.GetString("ClaimJob_PreferenceTitleLabel", resourceCulture);
            }
        }
        
        internal static string ClaimJob_RejectButtonText {
            get {
                return ResourceManager.GetString("ClaimJob_RejectButtonText", resourceCulture);
            }
        }
        
        internal static string ClaimJob_StatusText {
            get {
                return ResourceManager.GetString("ClaimJob_StatusText", resourceCulture);
            }
        }
        
        internal static string ClaimJob_SubmitButtonText {
            get {
                return ResourceManager.GetString("ClaimJob_SubmitButtonText", resourceCulture);
            }
        }
        
        internal static string ClaimJob_TitleLabel {
            get {
                return ResourceManager.GetString("ClaimJob_TitleLabel", resourceCulture);
            }
        }
        
        internal static string ClaimJob_WithinDaysGuaranteeText {
            get {
                return ResourceManager.GetString("ClaimJob_WithinDaysGuaranteeText", resourceCulture);
            }
        }
        
        internal static string Client_PaymentTermString {
            get {
                return ResourceManager.GetString("Client_PaymentTermString", resourceCulture);
            }
        }
        
        internal static string Client_PaymentTermStringLink {
            get {
                return ResourceManager.GetString("Client_PaymentTermStringLink", resourceCulture);
            }
        }
        
        internal static string ClientDetail_AllJobsButtonText {
            get {
                return ResourceManager.GetString("ClientDetail_AllJobsButtonText", resourceCulture);
            }
        }
        
        internal static string ClientFavoriteButton_AddText {
            get {
                return ResourceManager.GetString("ClientFavoriteButton_AddText", resourceCulture);
            }
        }
        
        internal static string ClientFavoriteButton_DeleteText {
            get {
                return ResourceManager.GetString("ClientFavoriteButton_DeleteText", resourceCulture);
            }
        }
        
        internal static string CocNumberType_BE_Label {
            get {
                return ResourceManager.GetString("CocNumberType_BE_Label", resourceCulture);
            }
        }
        
        internal static string CocNumberType_BE_SkipButton {
            get {
                return ResourceManager.GetString("CocNumberType_BE_SkipButton", resourceCulture);
            }
        }
        
        internal static string CocNumberType_BE_TitleLabel {
            get {
                return ResourceManager.GetString("CocNumberType_BE_TitleLabel", resourceCulture);
            }
        }
        
        internal static string CocNumberType_NL_Label {
            get {
                return ResourceManager.GetString("CocNumberType_NL_Label", resourceCulture);
            }
        }
        
        internal static string CocNumberType_NL_SkipButton {
            get {
                return ResourceManager.GetString("CocNumberType_NL_SkipButton", resourceCulture);
            }
        }
        
        internal static string CocNumberType_NL_TitleLabel {
            get {
                return ResourceManager.GetString("CocNumberType_NL_TitleLabel", resourceCulture);
            }
        }
        
        internal static string CocNumberType_UK_Label {
            get {
                return ResourceManager.GetString("CocNumberType_UK_Label", resourceCulture);
            }
        }
        
        internal static string CocNumberType_UK_SkipButton {
            get {
                return ResourceManager.GetString("CocNumberType_UK_SkipButton", resourceCulture);
            }
        }
        
        internal static string CocNumberType_UK_TitleLabel {
            get {
                return ResourceManager.GetString("CocNumberType_UK_TitleLabel", resourceCulture);
            }
        }
        
        internal static string Contractor_Queued_Block_Text {
            get {
                return ResourceManager.GetString("Contractor_Queued_Block_Text", resourceCulture);
            }
        }
        
        internal static string Contractor_Queued_Block_Title {
            get {
                return ResourceManager.GetString("Contractor_Queued_Block_Title", resourceCulture);
            }
        }
        
        internal static string Country_Belgium {
            get {
                return ResourceManager.GetString("Country_Belgium", resourceCulture);
            }
        }
        
        internal static string Country_France {
            get {
                return ResourceManager.GetString("Country_France", resourceCulture);
            }
        }
        
        internal static string Country_Netherlands {
            get {
                return ResourceManager.GetString("Country_Netherlands", resourceCulture);
            }
        }
        
        internal static string Country_UnitedKingdom {
            get {
                return ResourceManager.GetString("Country_UnitedKingdom", resourceCulture);
            }
        }
        
        internal static string DateTimePicker_EndedAtTitle {
            get {
                return ResourceManager.GetString("DateTimePicker_EndedAtTitle", resourceCulture);
            }
        }
        
        internal static string DateTimePicker_StartedAtTitle {
            get {
                return ResourceManager.GetString("DateTimePicker_StartedAtTitle", resourceCulture);
            }
        }
        
        internal static string Declaration_AdditionalExpensesRemarkTitle {
            get {
                return ResourceManager.GetString("Declaration_AdditionalExpensesRemarkTitle", resourceCulture);
            }
        }
        
        internal static string Declaration_AdditionalExpensesTitle {
            get {
                return ResourceManager.GetString("Declaration_AdditionalExpensesTitle", resourceCulture);
            }
        }
        
        internal static string Declaration_AdditionalExpensesVat {
            get {
                return ResourceManager.GetString("Declaration_AdditionalExpensesVat", resourceCulture);
            }
        }
        
        internal static string Declaration_BreakLabel {
            get {
                return ResourceManager.GetString("Declaration_BreakLabel", resourceCulture);
            }
        }
        
        internal static string Declaration_EndedLabel {
            get {
                return ResourceManager.GetString("Declaration_EndedLabel", resourceCulture);
            }
        }
        
        internal static string Declaration_RemarkTitle {
            get {
                return ResourceManager.GetString("Declaration_RemarkTitle", resourceCulture);
            }
        }
        
        internal static string Declaration_StartedLabel {
            get {
                return ResourceManager.GetString("Declaration_StartedLabel", resourceCulture);
            }
        }
        
        internal static string Declaration_TotalLabel {
            get {
                return ResourceManager.GetString("Declaration_TotalLabel", resourceCulture);
            }
        }
        
        internal static string DurationPicker_NoBreak {
            get {
                return ResourceManager.GetString("DurationPicker_NoBreak", resourceCulture);
            }
        }
        
        internal static string DurationPicker_TitleLabel {
            get {
                return ResourceManager.GetString("DurationPicker_TitleLabel", resourceCulture);
            }
        }
        
        internal static string ExtraInformationBlock_Button {
            get {
                return ResourceManager.GetString("ExtraInformationBlock_Button", resourceCulture);
            }
        }
        
        internal static string ExtraInformationBlock_Text {
            get {
                return ResourceManager.GetString("ExtraInformationBlock_Text", resourceCulture);
            }
        }
        
        internal static string ExtraInformationBlock_Title {
            get {
                return ResourceManager.GetString("ExtraInformationBlock_Title", resourceCulture);
            }
        }
        
        internal static string ExtraInformationBlock_Verified_Button {
            get {
                return ResourceManager.GetString("ExtraInformationBlock_Verified_Button", resourceCulture);
            }
        }
        
        internal static string ExtraInformationBlock_Verified_Text {
            get {
                return ResourceManager.GetString("ExtraInformationBlock_Verified_Text", resourceCulture);
            }
        }
        
        internal static string ExtraInformationBlock_Verified_Title {
            get {
                return ResourceManager.GetString("ExtraInformationBlock_Verified_Title", resourceCulture);
            }
        }
        
        internal static string FactoringAuthorization_SubmitButton {
            get {
                return ResourceManager.GetString("FactoringAuthorization_SubmitButton", resourceCulture);
            }
        }
        
        internal static string FactoringAuthorization_TextLabel {
            get {
                return ResourceManager.GetString("FactoringAuthorization_TextLabel", resourceCulture);
            }
        }
        
        internal static string FactoringAuthorization_TitleLabel {
            get {
                return ResourceManager.GetString("FactoringAuthorization_TitleLabel", resourceCulture);
            }
        }
        
        internal static string ForgotPassword {
            get {
                return ResourceManager.GetString("ForgotPassword", resourceCulture);
            }
        }
        
        internal static string ForgotPassword_ForgotPasswordCommandExceptionContractorNotFound {
            get {
                return ResourceManager.GetString("ForgotPassword_ForgotPasswordCommandExceptionContractorNotFound", resourceCulture);
            }
        }
        
        internal static string ForgotPassword_ForgotPasswordCommandExceptionFlooded {
            get {
                return ResourceManager.GetString("ForgotPassword_ForgotPasswordCommandExceptionFlooded", resourceCulture);
            }
        }
        
        internal static string ForgotPassword_SubmitButton {
            get {
                return ResourceManager.GetString("ForgotPassword_SubmitButton", resourceCulture);
            }
        }
        
        internal static string ForgotPassword_SuccesMessage {
            get {
                return ResourceManager.GetString("ForgotPassword_SuccesMessage", resourceCulture);
            }
        }
        
        internal static string ForgotPassword_TextLabel {
            get {
                return ResourceManager.GetString("ForgotPassword_TextLabel", resourceCulture);
            }
        }
        
        internal static string ForgotPassword_TitleLabel {
            get {
                return ResourceManager.GetString("ForgotPassword_TitleLabel", resourceCulture);
            }
        }
        
        internal static string Global_Accept {
            get {
                return ResourceManager.GetString("Global_Accept", resourceCulture);
            }
        }
        
        internal static string Global_and {
            get {
                return ResourceManager.GetString("Global_and", resourceCulture);
            }
        }
        
        internal static string Global_Apply {
            get {
                return ResourceManager.GetString("Global_Apply", resourceCulture);
            }
        }
        
        internal static string Global_Attention {
            get {
                return ResourceManager.GetString("Global_Attention", resourceCulture);
            }
        }
        
        internal static string Global_Automatic {
            get {
                return ResourceManager.GetString("Global_Automatic", resourceCulture);
            }
        }
        
        internal static string Global_Back {
            get {
                return ResourceManager.GetString("Global_Back", resourceCulture);
            }
        }
        
        internal static string Global_BirthDateQuestion {
            get {
                return ResourceManager.GetString("Global_BirthDateQuestion", resourceCulture);
            }
        }
        
        internal static string Global_BornOn {
            get {
                return ResourceManager.GetString("Global_BornOn", resourceCulture);
            }
        }
        
        internal static string Global_BreakTimeFull {
            get {
                return ResourceManager.GetString("Global_BreakTimeFull", resourceCulture);
            }
        }
        
        internal static string Global_BreakTimeHours {
            get {
                return ResourceManager.GetString("Global_BreakTimeHours", resourceCulture);
            }
        }
        
        internal static string Global_BreakTimeMinutes {
            get {
                return ResourceManager.GetString("Global_BreakTimeMinutes", resourceCulture);
            }
        }
        
        internal static string Global_BreakTimeNoBreak {
            get {
                return ResourceManager.GetString("Global_BreakTimeNoBreak", resourceCulture);
            }
        }
        
        internal static string Global_Cancel {
            get {
                return ResourceManager.GetString("Global_Cancel", resourceCulture);
            }
        }
        
        internal static string Global_Cancelling {
            get {
                return ResourceManager.GetString("Global_Cancelling", resourceCulture);
            }
        }
        
        internal static string Global_Checking {
            get {
                return ResourceManager.GetString("Global_Checking", resourceCulture);
            }
        }
        
        internal static string Global_ChooseYourBank {
            get {
                return ResourceManager.GetString("Global_ChooseYourBank", resourceCulture);
            }
        }
        
        internal static string Global_City {
            get {
                return ResourceManager.GetString("Global_City", resourceCulture);
            }
        }
        
        internal static string Global_Close {
            get {
                return ResourceManager.GetString("Global_Close", resourceCulture);
            }
        }
        
        internal static string Global_CompanyName {
            get {
                return ResourceManager.GetString("Global_CompanyName", resourceCulture);
            }
        }
        
        internal static string Global_Confirm {
            get {
                return ResourceManager.GetString("Global_Confirm", resourceCulture);
            }
        }
        
        internal static string Global_ConfirmPasswordLabel {
            get {
                return ResourceManager.GetString("Global_ConfirmPasswordLabel", resourceCulture);
            }
        }
        
        internal static string Global_Country {
            get {
                return ResourceManager.GetString("Global_Country", resourceCulture);
            }
        }
        
        internal static string Global_CreditCard {
            get {
                return ResourceManager.GetString("Global_CreditCard", resourceCulture);
            }
        }
        
        internal static string Global_day {
            get {
                return ResourceManager.GetString("Global_day", resourceCulture);
            }
        }
        
        internal static string Global_days {
            get {
                return ResourceManager.GetString("Global_days", resourceCulture);
            }
        }
        
        internal static string Global_Done {
            get {
                return ResourceManager.GetString("Global_Done", resourceCulture);
            }
        }
        
        internal static string Global_Education {
            get {
                return ResourceManager.GetString("Global_Education", resourceCulture);
            }
        }
        
        internal static string Global_EducationLevelQuestion {
            get {
                return ResourceManager.GetString("Global_EducationLevelQuestion", resourceCulture);
            }
        }
        
        internal static string Global_EmailAccount {
            get {
                return ResourceManager.GetString("Global_EmailAccount", resourceCulture);
            }
        }
        
        internal static string Global_EmailAddressLabel {
            get {
                return ResourceManager.GetString("Global_EmailAddressLabel", resourceCulture);
            }
        }
        
        internal static string Global_Error {
            get {
                return ResourceManager.GetString("Global_Error", resourceCulture);
            }
        }
        
        internal static string Global_ErrorOpenUrl {
            get {
                return ResourceManager.GetString("Global_ErrorOpenUrl", resourceCulture);
            }
        }
        
        internal static string Global_ErrorOpenUrlExternal {
            get {
                return ResourceManager.GetString("Global_ErrorOpenUrlExternal", resourceCulture);
            }
        }
        
        internal static string Global_Executing {
            get {
                return ResourceManager.GetString("Global_Executing", resourceCulture);
            }
        }
        
        internal static string Global_FirstName {
            get {
                return ResourceManager.GetString("Global_FirstName", resourceCulture);
            }
        }
        
        internal static string Global_freelancer {
            get {
                return ResourceManager.GetString("Global_freelancer", resourceCulture);
            }
        }
        
        internal static string Global_freelancers {
            get {
                return ResourceManager.GetString("Global_freelancers", resourceCulture);
            }
        }
        
        internal static string Global_Gender {
            get {
                return ResourceManager.GetString("Global_Gender", resourceCulture);
            }
        }
        
        internal static string Global_GenderQuestionMessage {
            get {
                return ResourceManager.GetString("Global_GenderQuestionMessage", resourceCulture);
            }
        }
        
        internal static string Global_GenderQuestionTitle {
            get {
                return ResourceManager.GetString("Global_GenderQuestionTitle", resourceCulture);
            }
        }
        
        internal static string Global_GenericError {
            get {
                return ResourceManager.GetString("Global_GenericError", resourceCulture);
            }
        }
        
        internal static string Global_GenericErrorNoConnection {
            get {
                return ResourceManager.GetString("Global_GenericErrorNoConnection", resourceCulture);
            }
        }
        
        internal static string Global_GenericErrorSSL {
            get {
                return ResourceManager.GetString("Global_GenericErrorSSL", resourceCulture);
            }
        }
        
        internal static string Global_GoBack {
            get {
                return ResourceManager.GetString("Global_GoBack", resourceCulture);
            }
        }
        
        internal static string Global_Hiding {
            get {
                return ResourceManager.GetString("Global_Hiding", resourceCulture);
            }
        }
        
        internal static string Global_hour {
            get {
                return ResourceManager.GetString("Global_hour", resourceCulture);
            }
        }
        
        internal static string Global_HourlyRate {
            get {
                return ResourceManager.GetString("Global_HourlyRate", resourceCulture);
            }
        }
        
        internal static string Global_HourlyRateString {
            get {
                return ResourceManager.GetString("Global_HourlyRateString", resourceCulture);
            }
        }
        
        internal static string Global_hours {
            get {
                return ResourceManager.GetString("Global_hours", resourceCulture);
            }
        }
        
        internal static string Global_HouseName {
            get {
                return ResourceManager.GetString("Global_HouseName", resourceCulture);
            }
        }
        
        internal static string Global_HouseNumber {
            get {
                return ResourceManager.GetString("Global_HouseNumber", resourceCulture);
            }
        }
        
        internal static string Global_HouseNumberAddition {
            get {
                return ResourceManager.GetString("Global_HouseNumberAddition", resourceCulture);
            }
        }
        
        internal static string Global_Language {
            get {
                return ResourceManager.GetString("Global_Language", resourceCulture);
            }
        }
        
        internal static string Global_LastName {
            get {
                return ResourceManager.GetString("Global_LastName", resourceCulture);
            }
        }
        
        internal static string Global_Less {
            get {
                return ResourceManager.GetString("Global_Less", resourceCulture);
            }
        }
        
        internal static string Global_Loading {
            get {
                return ResourceManager.GetString("Global_Loading", resourceCulture);
            }
        }
        
        internal static string Global_LocalityName {
            get {
                return ResourceManager.GetString("Global_LocalityName", resourceCulture);
            }
        }
        
        internal static string Global_MailUs {
            get {
                return ResourceManager.GetString("Global_MailUs", resourceCulture);
            }
        }
        
        internal static string Global_min {
            get {
                return ResourceManager.GetString("Global_min", resourceCulture);
            }
        }
        
        internal static string Global_minute {
            get {
                return ResourceManager.GetString("Global_minute", resourceCulture);
            }
        }
        
        internal static string Global_minutes {
            get {
                return ResourceManager.GetString("Global_minutes", resourceCulture);
            }
        }
        
        internal static string Global_More {
            get {
                return ResourceManager.GetString("Global_More", resourceCulture);
            }
        }
        
        internal static string Global_MoreInfo {
            get {
                return ResourceManager.GetString("Global_MoreInfo", resourceCulture);
            }
        }
        
        internal static string Global_Next {
            get {
                return ResourceManager.GetString("Global_Next", resourceCulture);
            }
        }
        
        internal static string Global_No {
            get {
                return ResourceManager.GetString("Global_No", resourceCulture);
            }
        }
        
        internal static string Global_NoApplicationFoundAlertTitle {
            get {
                return ResourceManager.GetString("Global_NoApplicationFoundAlertTitle", resourceCulture);
            }
        }
        
        internal static string Global_NoCalendarFoundAlertMessage {
            get {
                return ResourceManager.GetString("Global_NoCalendarFoundAlertMessage", resourceCulture);
            }
        }
        
        internal static string Global_NoEmailAccountSetUp {
            get {
                return ResourceManager.GetString("Global_NoEmailAccountSetUp", resourceCulture);
            }
        }
        
        internal static string Global_NoInternetConnection {
            get {
                return ResourceManager.GetString("Global_NoInternetConnection", resourceCulture);
            }
        }
        
        internal static string Global_NotApplicableAbbreviation {
            get {
                return ResourceManager.GetString("Global_NotApplicableAbbreviation", resourceCulture);
            }
        }
        
        internal static string Global_Off {
            get {
                return ResourceManager.GetString("Global_Off", resourceCulture);
            }
        }
        
        internal static string Global_On {
            get {
                return ResourceManager.GetString("Global_On", resourceCulture);
            }
        }
        
        internal static string Global_Optional {
            get {
                return ResourceManager.GetString("Global_Optional", resourceCulture);
            }
        }
        
        internal static string Global_PasswordLabel {
            get {
                return ResourceManager.GetString("Global_PasswordLabel", resourceCulture);
            }
        }
        
        internal static string Global_PermissionAlertCalendar {
            get {
                return ResourceManager.GetString("Global_PermissionAlertCalendar", resourceCulture);
            }
        }
        
        internal static string Global_PermissionAlertLocation {
            get {
                return ResourceManager.GetString("Global_PermissionAlertLocation", resourceCulture);
            }
        }
        
        internal static string Global_PermissionAlertLocationNotEnabled {
            get {
                return ResourceManager.GetString("Global_PermissionAlertLocationNotEnabled", resourceCulture);
            }
        }
        
        internal static string Global_PermissionAlertPhoto {
            get {
                return ResourceManager.GetString("Global_PermissionAlertPhoto", resourceCulture);
            }
        }
        
        internal static string Global_PermissionAlertTitle {
            get {
                return ResourceManager.GetString("Global_PermissionAlertTitle", resourceCulture);
            }
        }
        
        internal static string Global_Phone {
            get {
                return ResourceManager.GetString("Global_Phone", resourceCulture);
            }
        }
        
        internal static string Global_PhoneNumberCountryQuestion {
            get {
                return ResourceManager.GetString("Global_PhoneNumberCountryQuestion", resourceCulture);
            }
        }
        
        internal static string Global_PickFromLibrary {
            get {
                return ResourceManager.GetString("Global_PickFromLibrary", resourceCulture);
            }
        }
        
        internal static string Global_PostalCode {
            get {
                return ResourceManager.GetString("Global_PostalCode", resourceCulture);
            }
        }
        
        internal static string Global_PreferredPayoutMethod {
            get {
                return ResourceManager.GetString("Global_PreferredPayoutMethod", resourceCulture);
            }
        }
        
        internal static string Global_ResponseTimeDays {
            get {
                return ResourceManager.GetString("Global_ResponseTimeDays", resourceCulture);
            }
        }
        
        internal static string Global_ResponseTimeHours {
            get {
                return ResourceManager.GetString("Global_ResponseTimeHours", resourceCulture);
            }
        }
        
        internal static string Global_ResponseTimeWeek {
            get {
                return ResourceManager.GetString("Global_ResponseTimeWeek", resourceCulture);
            }
        }
        
        internal static string Global_Restore {
            get {
                return ResourceManager.GetString("Global_Restore", resourceCulture);
            }
        }
        
        internal static string Global_Save {
            get {
                return ResourceManager.GetString("Global_Save", resourceCulture);
            }
        }
        
        internal static string Global_Saving {
            get {
                return ResourceManager.GetString("Global_Saving", resourceCulture);
            }
        }
        
        internal static string Global_Select {
            get {
                return ResourceManager.GetString("Global_Select", resourceCulture);
            }
        }
        
        internal static string Global_SendEmail {
            get {
                return ResourceManager.GetString("Global_SendEmail", resourceCulture);
            }
        }
        
        internal static string Global_Sending {
            get {
                return ResourceManager.GetString("Global_Sending", resourceCulture);
            }
        }
        
        internal static string Global_Settings {
            get {
                return ResourceManager.GetString("Global_Settings", resourceCulture);
            }
        }
        
        internal static string Global_Street {
            get {
                return ResourceManager.GetString("Global_Street", resourceCulture);
            }
        }
        
        internal static string Global_SupportSmallBusinessSchemeSubject {
            get {
                return ResourceManager.GetString("Global_SupportSmallBusinessSchemeSubject", resourceCulture);
            }
        }
        
        internal static string Global_TakePhoto {
            get {
                return ResourceManager.GetString("Global_TakePhoto", resourceCulture);
            }
        }
        
        internal static string Global_to {
            get {
                return ResourceManager.GetString("Global_to", resourceCulture);
            }
        }
        
        internal static string Global_TryAgain {
            get {
                return ResourceManager.GetString("Global_TryAgain", resourceCulture);
            }
        }
        
        internal static string Global_Unknown {
            get {
                return ResourceManager.GetString("Global_Unknown", resourceCulture);
            }
        }
        
        internal static string Global_Uploading {
            get {
                return ResourceManager.GetString("Global_Uploading", resourceCulture);
            }
        }
        
        internal static string Global_VatInvoiceNumber {
            get {
                return ResourceManager.GetString("Global_VatInvoiceNumber", resourceCulture);
            }
        }
        
        internal static string Global_Yes {
            get {
                return ResourceManager.GetString("Global_Yes", resourceCulture);
            }
        }
        
        internal static string Job_CancellationExpiredString {
            get {
                return ResourceManager.GetString("Job_CancellationExpiredString", resourceCulture);
            }
        }
        
        internal static string Job_CancellationString {
            get {
                return ResourceManager.GetString("Job_CancellationString", resourceCulture);
            }
        }
        
        internal static string Job_NumberOfContractorsString {
            get {
                return ResourceManager.GetString("Job_NumberOfContractorsString", resourceCulture);
            }
        }
        
        internal static string Job_WorkIntentCountPluralString {
            get {
                return ResourceManager.GetString("Job_WorkIntentCountPluralString", resourceCulture);
            }
        }
        
        internal static string Job_WorkIntentCountSingularString {
            get {
                return ResourceManager.GetString("Job_WorkIntentCountSingularString", resourceCulture);
            }
        }
        
        internal static string JobApply_ShiftsTitle {
            get {
                return ResourceManager.GetString("JobApply_ShiftsTitle", resourceCulture);
            }
        }
        
        internal static string JobApply_TitleLabel {
            get {
                return ResourceManager.GetString("JobApply_TitleLabel", resourceCulture);
            }
        }
        
        internal static string JobApply_UpdateTitleLabel {
            get {
                return ResourceManager.GetString("JobApply_UpdateTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobApplySubstituteThroughGarteBex_ConfirmButton {
            get {
                return ResourceManager.GetString("JobApplySubstituteThroughGarteBex_ConfirmButton", resourceCulture);
            }
        }
        
        internal static string JobApplySubstituteThroughGarteBex_ConfirmTitle {
            get {
                return ResourceManager.GetString("JobApplySubstituteThroughGarteBex_ConfirmTitle", resourceCulture);
            }
        }
        
        internal static string JobApplySubstituteThroughGarteBex_SubmitButton {
            get {
                return ResourceManager.GetString("JobApplySubstituteThroughGarteBex_SubmitButton", resourceCulture);
            }
        }
        
        internal static string JobApplySubstituteThroughGarteBex_TextLabel {
            get {
                return ResourceManager.GetString("JobApplySubstituteThroughGarteBex_TextLabel", resourceCulture);
            }
        }
        
        internal static string JobApplySubstituteThroughGarteBex_TitleLabel {
            get {
                return ResourceManager.GetString("JobApplySubstituteThroughGarteBex_TitleLabel", resourceCulture);
            }
        }
        
        internal static string JobAutoCancelExpiration_SubmitButton {
            get {
                return ResourceManager.GetString("JobAutoCancelExpiration_SubmitButton", resourceCulture);
            }
        }
        
        internal static string JobAutoCancelExpiration_TitleLabel {
            get {
                return ResourceManager.GetString("JobAutoCancelExpiration_TitleLabel", resourceCulture);
            }
        }
        
        internal static string JobCallClient_CallClientButtonText {
            get {
                return ResourceManager.GetString("JobCallClient_CallClientButtonText", resourceCulture);
            }
        }
        
        internal static string JobCallClient_ContactForJob {
            get {
                return ResourceManager.GetString("JobCallClient_ContactForJob", resourceCulture);
            }
        }
        
        internal static string JobCallClient_RejectCounterOffer {
            get {
                return ResourceManager.GetString("JobCallClient_RejectCounterOffer", resourceCulture);
            }
        }
        
        internal static string JobCallClient_RejectCounterOfferAdditionalExpensesText {
            get {
                return ResourceManager.GetString("JobCallClient_RejectCounterOfferAdditionalExpensesText", resourceCulture);
            }
        }
        
        internal static string JobCallClient_RejectCounterOfferTitle {
            get {
                return ResourceManager.GetString("JobCallClient_RejectCounterOfferTitle", resourceCulture);
            }
        }
        
        internal static string JobCannotApply_IdCheckNotCompleted {
            get {
                return ResourceManager.GetString("JobCannotApply_IdCheckNotCompleted", resourceCulture);
            }
        }
        
        internal static string JobCannotApply_InQueue {
            get {
                return ResourceManager.GetString("JobCannotApply_InQueue", resourceCulture);
            }
        }
        
        internal static string JobCannotApply_OnboardingNotCompletedButton {
            get {
                return ResourceManager.GetString("JobCannotApply_OnboardingNotCompletedButton", resourceCulture);
            }
        }
        
        internal static string JobCannotApply_OnboardingNotCompletedText {
            get {
                return ResourceManager.GetString("JobCannotApply_OnboardingNotCompletedText", resourceCulture);
            }
        }
        
        internal static string JobCannotApply_ProfileNotVerifiedButton {
            get {
                return ResourceManager.GetString("JobCannotApply_ProfileNotVerifiedButton", resourceCulture);
            }
        }
        
        internal static string JobCannotApply_ProfileNotVerifiedText {
            get {
                return ResourceManager.GetString("JobCannotApply_ProfileNotVerifiedText", resourceCulture);
            }
        }
        
        internal static string JobCheckDeclaration_AgreeButton {
            get {
                return ResourceManager.GetString("JobCheckDeclaration_AgreeButton", resourceCulture);
            }
        }
        
        internal static string JobCheckDeclaration_AgreeQuestionLabel {
            get {
                return ResourceManager.GetString("JobCheckDeclaration_AgreeQuestionLabel", resourceCulture);
            }
        }
        
        internal static string JobCheckDeclaration_ChooseLabel {
            get {
                return ResourceManager.GetString("JobCheckDeclaration_ChooseLabel", resourceCulture);
            }
        }
        
        internal static string JobCheckDeclaration_ClientRemarkTitle {
            get {
                return ResourceManager.GetString("JobCheckDeclaration_ClientRemarkTitle", resourceCulture);
            }
        }
        
        internal static string JobCheckDeclaration_CounterproposalTitle {
            get {
                return ResourceManager.GetString("JobCheckDeclaration_CounterproposalTitle", resourceCulture);
            }
        }
        
        internal static string JobCheckDeclaration_ExceptionTitle {
            get {
                return ResourceManager.GetString("JobCheckDeclaration_ExceptionTitle", resourceCulture);
            }
        }
        
        internal static string JobCheckDeclaration_RejectButton {
            get {
                return ResourceManager.GetString("JobCheckDeclaration_RejectButton", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_AdditionalExpensesJustification {
            get {
                return ResourceManager.GetString("JobDeclaration_AdditionalExpensesJustification", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_BillAdditionalExpenses {
            get {
                return ResourceManager.GetString("JobDeclaration_BillAdditionalExpenses", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_CommentPlaceholder {
            get {
                return ResourceManager.GetString("JobDeclaration_CommentPlaceholder", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_MatchAlreadyHasADeclarationException {
            get {
                return ResourceManager.GetString("JobDeclaration_MatchAlreadyHasADeclarationException", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_MatchNotDeclarableException {
            get {
                return ResourceManager.GetString("JobDeclaration_MatchNotDeclarableException", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_NoShowTitle {
            get {
                return ResourceManager.GetString("JobDeclaration_NoShowTitle", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_PayoutPreferenceAfterClientPaidInvoiceButton {
            get {
                return ResourceManager.GetString("JobDeclaration_PayoutPreferenceAfterClientPaidInvoiceButton", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_PayoutPreferenceDisabled {
            get {
                return ResourceManager.GetString("JobDeclaration_PayoutPreferenceDisabled", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_PayoutPreferenceTitle {
            get {
                return ResourceManager.GetString("JobDeclaration_PayoutPreferenceTitle", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_PayoutTitle {
            get {
                return ResourceManager.GetString("JobDeclaration_PayoutTitle", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_ReviewNote {
            get {
                return ResourceManager.GetString("JobDeclaration_ReviewNote", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_ReviewNotice {
            get {
                return ResourceManager.GetString("JobDeclaration_ReviewNotice", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_ReviewTitle {
            get {
                return ResourceManager.GetString("JobDeclaration_ReviewTitle", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_SubmitButton {
            get {
                return ResourceManager.GetString("JobDeclaration_SubmitButton", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_SubmitHoursLabel {
            get {
                return ResourceManager.GetString("JobDeclaration_SubmitHoursLabel", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_Title {
            get {
                return ResourceManager.GetString("JobDeclaration_Title", resourceCulture);
            }
        }
        
        internal static string JobDeclaration_TotalTimePlaceholder {
            get {
                return ResourceManager.GetString("JobDeclaration_TotalTimePlaceholder", resourceCulture);
            }
        }
        
        internal static string JobDeclarationAdditionalExpensesMoreInfo_SubTextLabel {
            get {
                return ResourceManager.GetString("JobDeclarationAdditionalExpensesMoreInfo_SubTextLabel", resourceCulture);
            }
        }
        
        internal static string JobDeclarationAdditionalExpensesMoreInfo_TextLabel {
            get {
                return ResourceManager.GetString("JobDeclarationAdditionalExpensesMoreInfo_TextLabel", resourceCulture);
            }
        }
        
        internal static string JobDeclarationAdditionalExpensesMoreInfo_TitleLabel {
            get {
                return ResourceManager.GetString("JobDeclarationAdditionalExpensesMoreInfo_TitleLabel", resourceCulture);
            }
        }
        
        internal static string JobDetail_AddToCalendarButton {
            get {
                return ResourceManager.GetString("JobDetail_AddToCalendarButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_ApplyToJobButton {
            get {
                return ResourceManager.GetString("JobDetail_ApplyToJobButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_CancelApplication {
            get {
                return ResourceManager.GetString("JobDetail_CancelApplication", resourceCulture);
            }
        }
        
        internal static string JobDetail_CancelJob {
            get {
                return ResourceManager.GetString("JobDetail_CancelJob", resourceCulture);
            }
        }
        
        internal static string JobDetail_ClientBlockTitleText {
            get {
                return ResourceManager.GetString("JobDetail_ClientBlockTitleText", resourceCulture);
            }
        }
        
        internal static string JobDetail_ClientWebsiteButton {
            get {
                return ResourceManager.GetString("JobDetail_ClientWebsiteButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_ConfirmAcceptSubstitutionMessage {
            get {
                return ResourceManager.GetString("JobDetail_ConfirmAcceptSubstitutionMessage", resourceCulture);
            }
        }
        
        internal static string JobDetail_ConfirmAcceptSubstitutionTitle {
            get {
                return ResourceManager.GetString("JobDetail_ConfirmAcceptSubstitutionTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_DeclineSubstitutionMessage {
            get {
                return ResourceManager.GetString("JobDetail_DeclineSubstitutionMessage", resourceCulture);
            }
        }
        
        internal static string JobDetail_DeclineSubstitutionNegativeButton {
            get {
                return ResourceManager.GetString("JobDetail_DeclineSubstitutionNegativeButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_DeclineSubstitutionTitle {
            get {
                return ResourceManager.GetString("JobDetail_DeclineSubstitutionTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_DeleteSubstituteRequestButton {
            get {
                return ResourceManager.GetString("JobDetail_DeleteSubstituteRequestButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_DeleteSubstituteWorkIntentAlertConfirmButton {
            get {
                return ResourceManager.GetString("JobDetail_DeleteSubstituteWorkIntentAlertConfirmButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_DeleteSubstituteWorkIntentAlertDescription {
            get {
                return ResourceManager.GetString("JobDetail_DeleteSubstituteWorkIntentAlertDescription", resourceCulture);
            }
        }
        
        internal static string JobDetail_DeleteSubstituteWorkIntentAlertTitle {
            get {
                return ResourceManager.GetString("JobDetail_DeleteSubstituteWorkIntentAlertTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_DressCodesLabel {
            get {
                return ResourceManager.GetString("JobDetail_DressCodesLabel", resourceCulture);
            }
        }
        
        internal static string JobDetail_DressCodesTitle {
            get {
                return ResourceManager.GetString("JobDetail_DressCodesTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_ExtraInformationTitle {
            get {
                return ResourceManager.GetString("JobDetail_ExtraInformationTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_HideJobButton {
            get {
                return ResourceManager.GetString("JobDetail_HideJobButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_JobAddedToCalendar {
            get {
                return ResourceManager.GetString("JobDetail_JobAddedToCalendar", resourceCulture);
            }
        }
        
        internal static string JobDetail_LoadMoreShiftsButton {
            get {
                return ResourceManager.GetString("JobDetail_LoadMoreShiftsButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_MaxShiftsSelectedAlertMessage {
            get {
                return ResourceManager.GetString("JobDetail_MaxShiftsSelectedAlertMessage", resourceCulture);
            }
        }
        
        internal static string JobDetail_MaxShiftsSelectedAlertTitle {
            get {
                return ResourceManager.GetString("JobDetail_MaxShiftsSelectedAlertTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_ModelAgreement {
            get {
                return ResourceManager.GetString("JobDetail_ModelAgreement", resourceCulture);
            }
        }
        
        internal static string JobDetail_NoMapsAlertButton {
            get {
                return ResourceManager.GetString("JobDetail_NoMapsAlertButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_NoMapsAlertMessage {
            get {
                return ResourceManager.GetString("JobDetail_NoMapsAlertMessage", resourceCulture);
            }
        }
        
        internal static string JobDetail_NoMapsAlertTitle {
            get {
                return ResourceManager.GetString("JobDetail_NoMapsAlertTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_OnAcceptSubstitutionMessage {
            get {
                return ResourceManager.GetString("JobDetail_OnAcceptSubstitutionMessage", resourceCulture);
            }
        }
        
        internal static string JobDetail_OpenMapsAlertTitle {
            get {
                return ResourceManager.GetString("JobDetail_OpenMapsAlertTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_PayoutPreferenceTextAfterClientPaidInvoice {
            get {
                return ResourceManager.GetString("JobDetail_PayoutPreferenceTextAfterClientPaidInvoice", resourceCulture);
            }
        }
        
        internal static string JobDetail_PayoutTermText {
            get {
                return ResourceManager.GetString("JobDetail_PayoutTermText", resourceCulture);
            }
        }
        
        internal static string JobDetail_SelectedLabel {
            get {
                return ResourceManager.GetString("JobDetail_SelectedLabel", resourceCulture);
            }
        }
        
        internal static string JobDetail_ShiftsTitle {
            get {
                return ResourceManager.GetString("JobDetail_ShiftsTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_SimilarJobsTitleLabel {
            get {
                return ResourceManager.GetString("JobDetail_SimilarJobsTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobDetail_SkillsTitle {
            get {
                return ResourceManager.GetString("JobDetail_SkillsTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_SubstituteRequestDeletedMessage {
            get {
                return ResourceManager.GetString("JobDetail_SubstituteRequestDeletedMessage", resourceCulture);
            }
        }
        
        internal static string JobDetail_SubstituteRequestInfoButton {
            get {
                return ResourceManager.GetString("JobDetail_SubstituteRequestInfoButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_SubstituteRequestTitle {
            get {
                return ResourceManager.GetString("JobDetail_SubstituteRequestTitle", resourceCulture);
            }
        }
        
        internal static string JobDetail_SubstituteThroughGarteBexButton {
            get {
                return ResourceManager.GetString("JobDetail_SubstituteThroughGarteBexButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_SubstitutionButton {
            get {
                return ResourceManager.GetString("JobDetail_SubstitutionButton", resourceCulture);
            }
        }
        
        internal static string JobDetail_SummaryAdditionalExpenses {
            get {
                return ResourceManager.GetString("JobDetail_SummaryAdditionalExpenses", resourceCulture);
            }
        }
        
        internal static string JobDetail_SummaryPayment {
            get {
                return ResourceManager.GetString("JobDetail_SummaryPayment", resourceCulture);
            }
        }
        
        internal static string JobDetail_SummaryPaymentTerm {
            get {
                return ResourceManager.GetString("JobDetail_SummaryPaymentTerm", resourceCulture);
            }
        }
        
        internal static string JobDetail_SummaryPaymentVat {
            get {
                return ResourceManager.GetString("JobDetail_SummaryPaymentVat", resourceCulture);
            }
        }
        
        internal static string JobDetail_SummaryWorkedHours {
            get {
                return ResourceManager.GetString("JobDetail_SummaryWorkedHours", resourceCulture);
            }
        }
        
        internal static string JobFilter_CalendarTitleLabel {
            get {
                return ResourceManager.GetString("JobFilter_CalendarTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_ClearCalendarButton {
            get {
                return ResourceManager.GetString("JobFilter_ClearCalendarButton", resourceCulture);
            }
        }
        
        internal static string JobFilter_JobRadiusLabel {
            get {
                return ResourceManager.GetString("JobFilter_JobRadiusLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_JobRadiusTitleLabel {
            get {
                return ResourceManager.GetString("JobFilter_JobRadiusTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_JobTitlesTitleLabel {
            get {
                return ResourceManager.GetString("JobFilter_JobTitlesTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_Location_Loading {
            get {
                return ResourceManager.GetString("JobFilter_Location_Loading", resourceCulture);
            }
        }
        
        internal static string JobFilter_LocationSource_CurrentLocation {
            get {
                return ResourceManager.GetString("JobFilter_LocationSource_CurrentLocation", resourceCulture);
            }
        }
        
        internal static string JobFilter_LocationSourceSelectTitle {
            get {
                return ResourceManager.GetString("JobFilter_LocationSourceSelectTitle", resourceCulture);
            }
        }
        
        internal static string JobFilter_LocationSourceTitleLabel {
            get {
                return ResourceManager.GetString("JobFilter_LocationSourceTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_NewFeatureIconLabel {
            get {
                return ResourceManager.GetString("JobFilter_NewFeatureIconLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_NewFeatureTextLabel {
            get {
                return ResourceManager.GetString("JobFilter_NewFeatureTextLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_NewFeatureTitleLabel {
            get {
                return ResourceManager.GetString("JobFilter_NewFeatureTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_QuickFiltersTitleLabel {
            get {
                return ResourceManager.GetString("JobFilter_QuickFiltersTitleLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_SortingLabel {
            get {
                return ResourceManager.GetString("JobFilter_SortingLabel", resourceCulture);
            }
        }
        
        internal static string JobFilter_TitleLabel {
            get {
                return ResourceManager.GetString("JobFilter_TitleLabel", resourceCulture);
            }
        }
        
        internal static string Jobs_ArchiveSuccessMessage {
            get {
                return ResourceManager.GetString("Jobs_ArchiveSuccessMessage", resourceCulture);
            }
        }
        
        internal static string Jobs_CalendarButton {
            get {
                return ResourceManager.GetString("Jobs_CalendarButton", resourceCulture);
            }
        }
        
        internal static string Jobs_ClearCalendarButton {
            get {
                return ResourceManager.GetString("Jobs_ClearCalendarButton", resourceCulture);
            }
        }
        
        internal static string Jobs_CompleteProfileButton {
            get {
                return ResourceManager.GetString("Jobs_CompleteProfileButton", resourceCulture);
            }
        }
        
        internal static string Jobs_CompleteProfileLabel {
            get {
                return ResourceManager.GetString("Jobs_CompleteProfileLabel", resourceCulture);
            }
        }
        
        internal static string Jobs_DetailSuccessMessage {
            get {
                return ResourceManager.GetString("Jobs_DetailSuccessMessage", resourceCulture);
            }
        }
        
        internal static string Jobs_NoInternetConnection {
            get {
                return ResourceManager.GetString("Jobs_NoInternetConnection", resourceCulture);
            }
        }
        
        internal static string Jobs_NoJobsPreferencesButton {
            get {
                return ResourceManager.GetString("Jobs_NoJobsPreferencesButton", resourceCulture);
            }
        }
        
        internal static string Jobs_NotVerifiedButton {
            get {
                return ResourceManager.GetString("Jobs_NotVerifiedButton", resourceCulture);
            }
        }
        
        internal static string Jobs_NotVerifiedTextLabel {
            get {
                return ResourceManager.GetString("Jobs_NotVerifiedTextLabel", resourceCulture);
            }
        }
        
        internal static string Jobs_NotVerifiedTitleLabel {
            get {
                return ResourceManager.GetString("Jobs_NotVerifiedTitleLabel", resourceCulture);
            }
        }
        
        internal static string Jobs_PreferencesButton {
            get {
                return ResourceManager.GetString("Jobs_PreferencesButton", resourceCulture);
            }
        }
        
        internal static string Jobs_SearchBarPlaceholder {
            get {
                return ResourceManager.GetString("Jobs_SearchBarPlaceholder", resourceCulture);
            }
        }
        
        internal static string Jobs_SortButton {
            get {
                return ResourceManager.GetString("Jobs_SortButton", resourceCulture);
            }
        }
        
        internal static string Jobs_SortButtonAlertTitle {
            get {
                return ResourceManager.GetString("Jobs_SortButtonAlertTitle", resourceCulture);
            }
        }
        
        internal static string JobSection_Archived {
            get {
                return ResourceManager.GetString("JobSection_Archived", resourceCulture);
            }
        }
        
        internal static string JobSection_ArchivedEmpty {
            get {
                return ResourceManager.GetString("JobSection_ArchivedEmpty", resourceCulture);
            }
        }
        
        internal static string JobSection_Declarable {
            get {
                return ResourceManager.GetString("JobSection_Declarable", resourceCulture);
            }
        }
        
        internal static string JobSection_DeclarableEmpty {
            get {
                return ResourceManager.GetString("JobSection_DeclarableEmpty", resourceCulture);
            }
        }
        
        internal static string JobSection_Open {
            get {
                return ResourceManager.GetString("JobSection_Open", resourceCulture);
            }
        }
        
        internal static string JobSection_OpenEmpty {
            get {
                return ResourceManager.GetString("JobSection_OpenEmpty", resourceCulture);
            }
        }
        
        internal static string JobSection_Pending {
            get {
                return ResourceManager.GetString("JobSection_Pending", resourceCulture);
            }
        }
        
        internal static string JobSection_PendingEmpty {
            get {
                return ResourceManager.GetString("JobSection_PendingEmpty", resourceCulture);
            }
        }
        
        internal static string JobSection_ReadyForExecution {
            get {
                return ResourceManager.GetString("JobSection_ReadyForExecution", resourceCulture);
            }
        }
        
        internal static string JobSection_ReadyForExecutionEmpty {
            get {
                return ResourceManager.GetString("JobSection_ReadyForExecutionEmpty", resourceCulture);
            }
        }
        
        internal static string JobStatus_AdditionalExpenses {
            get {
                return ResourceManager.GetString("JobStatus_AdditionalExpenses", resourceCulture);
            }
        }
        
        internal static string JobStatus_Archived {
            get {
                return ResourceManager.GetString("JobStatus_Archived", resourceCulture);
            }
        }
        
        internal static string JobStatus_Banned {
            get {
                return ResourceManager.GetString("JobStatus_Banned", resourceCulture);
            }
        }
        
        internal static string JobStatus_Banned_Description {
            get {
                return ResourceManager.GetString("JobStatus_Banned_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_Cancelled {
            get {
                return ResourceManager.GetString("JobStatus_Cancelled", resourceCulture);
            }
        }
        
        internal static string JobStatus_Cancelled_Description {
            get {
                return ResourceManager.GetString("JobStatus_Cancelled_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_CancelledByContractor {
            get {
                return ResourceManager.GetString("JobStatus_CancelledByContractor", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimAccepted {
            get {
                return ResourceManager.GetString("JobStatus_ClaimAccepted", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimAccepted_Description {
            get {
                return ResourceManager.GetString("JobStatus_ClaimAccepted_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimDisputed {
            get {
                return ResourceManager.GetString("JobStatus_ClaimDisputed", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimDisputed_Description {
            get {
                return ResourceManager.GetString("JobStatus_ClaimDisputed_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimPending_Cancelled {
            get {
                return ResourceManager.GetString("JobStatus_ClaimPending_Cancelled", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimPending_Description {
            get {
                return ResourceManager.GetString("JobStatus_ClaimPending_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimPending_Revoked {
            get {
                return ResourceManager.GetString("JobStatus_ClaimPending_Revoked", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimRejected {
            get {
                return ResourceManager.GetString("JobStatus_ClaimRejected", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimRejected_Description {
            get {
                return ResourceManager.GetString("JobStatus_ClaimRejected_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimSubmitted {
            get {
                return ResourceManager.GetString("JobStatus_ClaimSubmitted", resourceCulture);
            }
        }
        
        internal static string JobStatus_ClaimSubmitted_Description {
            get {
                return ResourceManager.GetString("JobStatus_ClaimSubmitted_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_Declarable_Substitute {
            get {
                return ResourceManager.GetString("JobStatus_Declarable_Substitute", resourceCulture);
            }
        }
        
        internal static string JobStatus_Declarable_Substitute_Description {
            get {
                return ResourceManager.GetString("JobStatus_Declarable_Substitute_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_DeclarationAccepted {
            get {
                return ResourceManager.GetString("JobStatus_DeclarationAccepted", resourceCulture);
            }
        }
        
        internal static string JobStatus_DeclarationAccepted_Description_AfterClientPaidInvoice {
            get {
                return ResourceManager.GetString("JobStatus_DeclarationAccepted_Description_AfterClientPaidInvoice", resourceCulture);
            }
        }
        
        internal static string JobStatus_DeclarationAccepted_Description_WithinDaysGuarantee {
            get {
                return ResourceManager.GetString("JobStatus_DeclarationAccepted_Description_WithinDaysGuarantee", resourceCulture);
            }
        }
        
        internal static string JobStatus_DeclarationDeclined {
            get {
                return ResourceManager.GetString("JobStatus_DeclarationDeclined", resourceCulture);
            }
        }
        
        internal static string JobStatus_DeclarationPending {
            get {
                return ResourceManager.GetString("JobStatus_DeclarationPending", resourceCulture);
            }
        }
        
        internal static string JobStatus_DeclarationPending_Description {
            get {
                return ResourceManager.GetString("JobStatus_DeclarationPending_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_DeclarationWithAdditionalExpensesDeclined {
            get {
                return ResourceManager.GetString("JobStatus_DeclarationWithAdditionalExpensesDeclined", resourceCulture);
            }
        }
        
        internal static string JobStatus_NoShowClient {
            get {
                return ResourceManager.GetString("JobStatus_NoShowClient", resourceCulture);
            }
        }
        
        internal static string JobStatus_NoShowContractor {
            get {
                return ResourceManager.GetString("JobStatus_NoShowContractor", resourceCulture);
            }
        }
        
        internal static string JobStatus_NoShowContractor_Description {
            get {
                return ResourceManager.GetString("JobStatus_NoShowContractor_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_PayoutPreferencesDisabled {
            get {
                return ResourceManager.GetString("JobStatus_PayoutPreferencesDisabled", resourceCulture);
            }
        }
        
        internal static string JobStatus_Pending {
            get {
                return ResourceManager.GetString("JobStatus_Pending", resourceCulture);
            }
        }
        
        internal static string JobStatus_Pending_ClientResponseTimeDays {
            get {
                return ResourceManager.GetString("JobStatus_Pending_ClientResponseTimeDays", resourceCulture);
            }
        }
        
        internal static string JobStatus_Pending_ClientResponseTimeHours {
            get {
                return ResourceManager.GetString("JobStatus_Pending_ClientResponseTimeHours", resourceCulture);
            }
        }
        
        internal static string JobStatus_Pending_ClientResponseTimeWeek {
            get {
                return ResourceManager.GetString("JobStatus_Pending_ClientResponseTimeWeek", resourceCulture);
            }
        }
        
        internal static string JobStatus_Pending_ContractorExpiredAt {
            get {
                return ResourceManager.GetString("JobStatus_Pending_ContractorExpiredAt", resourceCulture);
            }
        }
        
        internal static string JobStatus_Pending_Declined {
            get {
                return ResourceManager.GetString("JobStatus_Pending_Declined", resourceCulture);
            }
        }
        
        internal static string JobStatus_Pending_Prefix {
            get {
                return ResourceManager.GetString("JobStatus_Pending_Prefix", resourceCulture);
            }
        }
        
        internal static string JobStatus_ReadyForExecution {
            get {
                return ResourceManager.GetString("JobStatus_ReadyForExecution", resourceCulture);
            }
        }
        
        internal static string JobStatus_ReadyForExecution_Description {
            get {
                return ResourceManager.GetString("JobStatus_ReadyForExecution_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_ReadyForExecution_Description_CancellationPeriodExpired {
            get {
                return ResourceManager.GetString("JobStatus_ReadyForExecution_Description_CancellationPeriodExpired", resourceCulture);
            }
        }
        
        internal static string JobStatus_ReadyForExecution_Description_Suffix {
            get {
                return ResourceManager.GetString("JobStatus_ReadyForExecution_Description_Suffix", resourceCulture);
            }
        }
        
        internal static string JobStatus_ReadyForExecution_ExtraInformation {
            get {
                return ResourceManager.GetString("JobStatus_ReadyForExecution_ExtraInformation", resourceCulture);
            }
        }
        
        internal static string JobStatus_Revoked {
            get {
                return ResourceManager.GetString("JobStatus_Revoked", resourceCulture);
            }
        }
        
        internal static string JobStatus_Revoked_Description {
            get {
                return ResourceManager.GetString("JobStatus_Revoked_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteAccepted {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteAccepted", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteAcceptedDescription {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteAcceptedDescription", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteDeclined {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteDeclined", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteDeclinedDescription {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteDeclinedDescription", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteJobApplicationPending {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteJobApplicationPending", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteJobApplicationPending_Description {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteJobApplicationPending_Description", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstitutePending {
            get {
                return ResourceManager.GetString("JobStatus_SubstitutePending", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstitutePendingDescription {
            get {
                return ResourceManager.GetString("JobStatus_SubstitutePendingDescription", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteThroughGarteBexRequested {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteThroughGarteBexRequested", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteThroughGarteBexRequested_Description_Plural {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteThroughGarteBexRequested_Description_Plural", resourceCulture);
            }
        }
        
        internal static string JobStatus_SubstituteThroughGarteBexRequested_Description_Singular {
            get {
                return ResourceManager.GetString("JobStatus_SubstituteThroughGarteBexRequested_Description_Singular", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionClaimAccepted {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionClaimAccepted", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionClaimDisputed {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionClaimDisputed", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionClaimPending {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionClaimPending", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionClaimRejected {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionClaimRejected", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionClaimSubmitted {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionClaimSubmitted", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionDeclarationAcceptedAfterClientPaidInvoice {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionDeclarationAcceptedAfterClientPaidInvoice", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionDeclarationAcceptedWithinDaysGuarantee {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionDeclarationAcceptedWithinDaysGuarantee", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionDeclarationDeclined {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionDeclarationDeclined", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionNoShowContractor {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionNoShowContractor", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionSubstituteAccepted {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionSubstituteAccepted", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionSubstituteDeclined {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionSubstituteDeclined", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionDescriptionSubstituteJobApplicationPending {
            get {
                return ResourceManager.GetString("JobTableCell_ActionDescriptionSubstituteJobApplicationPending", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionHideJob {
            get {
                return ResourceManager.GetString("JobTableCell_ActionHideJob", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionSelectSubstitute {
            get {
                return ResourceManager.GetString("JobTableCell_ActionSelectSubstitute", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionSubmitHours {
            get {
                return ResourceManager.GetString("JobTableCell_ActionSubmitHours", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextCancelled {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextCancelled", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextClaim {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextClaim", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextClaimAccepted {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextClaimAccepted", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextClaimDisputed {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextClaimDisputed", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextClaimSubmitted {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextClaimSubmitted", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextClientDeclined {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextClientDeclined", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextDeclaration {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextDeclaration", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextDeclarationDeclined {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextDeclarationDeclined", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextNoShow {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextNoShow", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTextPendingDeclaration {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTextPendingDeclaration", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleArchived {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleArchived", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleCancelledByClient {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleCancelledByClient", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleCancelledByContractor {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleCancelledByContractor", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleDeclarable {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleDeclarable", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleDeclarationAccepted {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleDeclarationAccepted", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleDeclarationDeclined {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleDeclarationDeclined", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleDeclarationPending {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleDeclarationPending", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleDeclarationWithAdditionalExpensesDeclined {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleDeclarationWithAdditionalExpensesDeclined", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleNoShowClient {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleNoShowClient", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleNoShowContractor {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleNoShowContractor", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleRevokedByClient {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleRevokedByClient", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleSubstituteAccepted {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleSubstituteAccepted", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleSubstituteDeclined {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleSubstituteDeclined", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleSubstituteJobApplicationPending {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleSubstituteJobApplicationPending", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionTitleSubstitutePending {
            get {
                return ResourceManager.GetString("JobTableCell_ActionTitleSubstitutePending", resourceCulture);
            }
        }
        
        internal static string JobTableCell_ActionViewCounterOffer {
            get {
                return ResourceManager.GetString("JobTableCell_ActionViewCounterOffer", resourceCulture);
            }
        }
        
        internal static string JobTableCell_HighlightedJobLabel {
            get {
                return ResourceManager.GetString("JobTableCell_HighlightedJobLabel", resourceCulture);
            }
        }
        
        internal static string JobTableCell_SubstituteJobLabel_Variant_A {
            get {
                return ResourceManager.GetString("JobTableCell_SubstituteJobLabel_Variant_A", resourceCulture);
            }
        }
        
        internal static string JobTableCell_SubstituteJobLabel_Variant_B {
            get {
                return ResourceManager.GetString("JobTableCell_SubstituteJobLabel_Variant_B", resourceCulture);
            }
        }
        
        internal static string JobUnavailable_TitleLabel {
            get {
                return ResourceManager.GetString("JobUnavailable_TitleLabel", resourceCulture);
            }
        }
        
        internal static string Login_ForgotPasswordButtonTitle {
            get {
                return ResourceManager.GetString("Login_ForgotPasswordButtonTitle", resourceCulture);
            }
        }
        
        internal static string Login_LoginButtonTitle {
            get {
                return ResourceManager.GetString("Login_LoginButtonTitle", resourceCulture);
            }
        }
        
        internal static string Login_LoginCommandExceptionUnauthorized {
            get {
                return ResourceManager.GetString("Login_LoginCommandExceptionUnauthorized", resourceCulture);
            }
        }
        
        internal static string Login_LoginCommandIsExecuting {
            get {
                return ResourceManager.GetString("Login_LoginCommandIsExecuting", resourceCulture);
            }
        }
        
        internal static string Login_TitleLabel {
            get {
                return ResourceManager.GetString("Login_TitleLabel", resourceCulture);
            }
        }
        
        internal static string Maintenance_TextLabel {
            get {
                return ResourceManager.GetString("Maintenance_TextLabel", resourceCulture);
            }
        }
        
        internal static string Maintenance_TitleLabel {
            get {
                return ResourceManager.GetString("Maintenance_TitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfile {
            get {
                return ResourceManager.GetString("MyProfile", resourceCulture);
            }
        }
        
        internal static string MyProfile_AddressInformationButton {
            get {
                return ResourceManager.GetString("MyProfile_AddressInformationButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_BlockedClientsButton {
            get {
                return ResourceManager.GetString("MyProfile_BlockedClientsButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_BusinessInformationButton {
            get {
                return ResourceManager.GetString("MyProfile_BusinessInformationButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_ChangeEmailAddressButton {
            get {
                return ResourceManager.GetString("MyProfile_ChangeEmailAddressButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_ChangePasswordButton {
            get {
                return ResourceManager.GetString("MyProfile_ChangePasswordButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_CollectiveBenefitsButton {
            get {
                return ResourceManager.GetString("MyProfile_CollectiveBenefitsButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_CommunityButton {
            get {
                return ResourceManager.GetString("MyProfile_CommunityButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_DarkMode {
            get {
                return ResourceManager.GetString("MyProfile_DarkMode", resourceCulture);
            }
        }
        
        internal static string MyProfile_DeleteAccountButton {
            get {
                return ResourceManager.GetString("MyProfile_DeleteAccountButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_EditProfilePicture {
            get {
                return ResourceManager.GetString("MyProfile_EditProfilePicture", resourceCulture);
            }
        }
        
        internal static string MyProfile_eduMeButton {
            get {
                return ResourceManager.GetString("MyProfile_eduMeButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_FactoringAuthorizationButton {
            get {
                return ResourceManager.GetString("MyProfile_FactoringAuthorizationButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_FavoriteClientsButton {
            get {
                return ResourceManager.GetString("MyProfile_FavoriteClientsButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_InvoicesButton {
            get {
                return ResourceManager.GetString("MyProfile_InvoicesButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_KlusCVButton {
            get {
                return ResourceManager.GetString("MyProfile_KlusCVButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_LogOut {
            get {
                return ResourceManager.GetString("MyProfile_LogOut", resourceCulture);
            }
        }
        
        internal static string MyProfile_LogOutQuestion {
            get {
                return ResourceManager.GetString("MyProfile_LogOutQuestion", resourceCulture);
            }
        }
        
        internal static string MyProfile_MinorTextLabel {
            get {
                return ResourceManager.GetString("MyProfile_MinorTextLabel", resourceCulture);
            }
        }
        
        internal static string MyProfile_NotificationsButton {
            get {
                return ResourceManager.GetString("MyProfile_NotificationsButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_NotVerifiedButton {
            get {
                return ResourceManager.GetString("MyProfile_NotVerifiedButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_NotVerifiedTextLabel {
            get {
                return ResourceManager.GetString("MyProfile_NotVerifiedTextLabel", resourceCulture);
            }
        }
        
        internal static string MyProfile_NotVerifiedTitleLabel {
            get {
                return ResourceManager.GetString("MyProfile_NotVerifiedTitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfile_OnboardingNotCompletedButton {
            get {
                return ResourceManager.GetString("MyProfile_OnboardingNotCompletedButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_OnboardingNotCompletedTextLabel {
            get {
                return ResourceManager.GetString("MyProfile_OnboardingNotCompletedTextLabel", resourceCulture);
            }
        }
        
        internal static string MyProfile_OnboardingNotCompletedTitleLabel {
            get {
                return ResourceManager.GetString("MyProfile_OnboardingNotCompletedTitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfile_OnlineHelpdeskButton {
            get {
                return ResourceManager.GetString("MyProfile_OnlineHelpdeskButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_PersonalInformation {
            get {
                return ResourceManager.GetString("MyProfile_PersonalInformation", resourceCulture);
            }
        }
        
        internal static string MyProfile_ReviewPlural {
            get {
                return ResourceManager.GetString("MyProfile_ReviewPlural", resourceCulture);
            }
        }
        
        internal static string MyProfile_ReviewSingular {
            get {
                return ResourceManager.GetString("MyProfile_ReviewSingular", resourceCulture);
            }
        }
        
        internal static string MyProfile_SelectLanguage {
            get {
                return ResourceManager.GetString("MyProfile_SelectLanguage", resourceCulture);
            }
        }
        
        internal static string MyProfile_SVHTrainingButton {
            get {
                return ResourceManager.GetString("MyProfile_SVHTrainingButton", resourceCulture);
            }
        }
        
        internal static string MyProfile_TitleLabel {
            get {
                return ResourceManager.GetString("MyProfile_TitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfile_WorkExperienceButton {
            get {
                return ResourceManager.GetString("MyProfile_WorkExperienceButton", resourceCulture);
            }
        }
        
        internal static string MyProfileBusinessInformation_PayoutMethodsDisabledText {
            get {
                return ResourceManager.GetString("MyProfileBusinessInformation_PayoutMethodsDisabledText", resourceCulture);
            }
        }
        
        internal static string MyProfileChangeEmailAddress_EmailAlreadyExists {
            get {
                return ResourceManager.GetString("MyProfileChangeEmailAddress_EmailAlreadyExists", resourceCulture);
            }
        }
        
        internal static string MyProfileChangeEmailAddress_TitleLabel {
            get {
                return ResourceManager.GetString("MyProfileChangeEmailAddress_TitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileChangePassword_CurrentPassword {
            get {
                return ResourceManager.GetString("MyProfileChangePassword_CurrentPassword", resourceCulture);
            }
        }
        
        internal static string MyProfileChangePassword_NewPassword {
            get {
                return ResourceManager.GetString("MyProfileChangePassword_NewPassword", resourceCulture);
            }
        }
        
        internal static string MyProfileChangePassword_PasswordMismatch {
            get {
                return ResourceManager.GetString("MyProfileChangePassword_PasswordMismatch", resourceCulture);
            }
        }
        
        internal static string MyProfileChangePassword_RepeatNewPassword {
            get {
                return ResourceManager.GetString("MyProfileChangePassword_RepeatNewPassword", resourceCulture);
            }
        }
        
        internal static string MyProfileChangePassword_TitleLabel {
            get {
                return ResourceManager.GetString("MyProfileChangePassword_TitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileDeleteAccount_DeleteIsExecuting {
            get {
                return ResourceManager.GetString("MyProfileDeleteAccount_DeleteIsExecuting", resourceCulture);
            }
        }
        
        internal static string MyProfileDeleteAccount_DeleteQuestion {
            get {
                return ResourceManager.GetString("MyProfileDeleteAccount_DeleteQuestion", resourceCulture);
            }
        }
        
        internal static string MyProfileDeleteAccount_IntroLabel {
            get {
                return ResourceManager.GetString("MyProfileDeleteAccount_IntroLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileDeleteAccount_ReasonLabel {
            get {
                return ResourceManager.GetString("MyProfileDeleteAccount_ReasonLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileDeleteAccount_SubmitButton {
            get {
                return ResourceManager.GetString("MyProfileDeleteAccount_SubmitButton", resourceCulture);
            }
        }
        
        internal static string MyProfileDeleteAccount_TitleLabel {
            get {
                return ResourceManager.GetString("MyProfileDeleteAccount_TitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileFavoriteClients_DeleteConfirmationButton {
            get {
                return ResourceManager.GetString("MyProfileFavoriteClients_DeleteConfirmationButton", resourceCulture);
            }
        }
        
        internal static string MyProfileFavoriteClients_DeleteConfirmationMessage {
            get {
                return ResourceManager.GetString("MyProfileFavoriteClients_DeleteConfirmationMessage", resourceCulture);
            }
        }
        
        internal static string MyProfileFavoriteClients_DeleteConfirmationTitle {
            get {
                return ResourceManager.GetString("MyProfileFavoriteClients_DeleteConfirmationTitle", resourceCulture);
            }
        }
        
        internal static string MyProfileFavoriteClients_NoFavoritesLabel {
            get {
                return ResourceManager.GetString("MyProfileFavoriteClients_NoFavoritesLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileFavoriteClients_TitleLabel {
            get {
                return ResourceManager.GetString("MyProfileFavoriteClients_TitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileKlusCV_IntroLabel {
            get {
                return ResourceManager.GetString("MyProfileKlusCV_IntroLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileKlusCV_SubmitButton {
            get {
                return ResourceManager.GetString("MyProfileKlusCV_SubmitButton", resourceCulture);
            }
        }
        
        internal static string MyProfileKlusCV_SuccessMessage {
            get {
                return ResourceManager.GetString("MyProfileKlusCV_SuccessMessage", resourceCulture);
            }
        }
        
        internal static string MyProfileNotificationPreferences_TitleLabel {
            get {
                return ResourceManager.GetString("MyProfileNotificationPreferences_TitleLabel", resourceCulture);
            }
        }
        
        internal static string MyProfileReviews_ViewJobButton {
            get {
                return ResourceManager.GetString("MyProfileReviews_ViewJobButton", resourceCulture);
            }
        }
        
        internal static string MyProfileWorkExperience_TitleLabel {
            get {
                return ResourceManager.GetString("MyProfileWorkExperience_TitleLabel", resourceCulture);
            }
        }
        
        internal static string NoJobsView_Button {
            get {
                return ResourceManager.GetString("NoJobsView_Button", resourceCulture);
            }
        }
        
        internal static string NoJobsView_TitleLabel {
            get {
                return ResourceManager.GetString("NoJobsView_TitleLabel", resourceCulture);
            }
        }
        
        internal static string NotificationPreferencesGeneralLabel {
            get {
                return ResourceManager.GetString("NotificationPreferencesGeneralLabel", resourceCulture);
            }
        }
        
        internal static string NotificationPreferencesGeneralTitle {
            get {
                return ResourceManager.GetString("NotificationPreferencesGeneralTitle", resourceCulture);
            }
        }
        
        internal static string NotificationPreferencesOtherTitle {
            get {
                return ResourceManager.GetString("NotificationPreferencesOtherTitle", resourceCulture);
            }
        }
        
        internal static string NotificationsDeniedAlertButton {
            get {
                return ResourceManager.GetString("NotificationsDeniedAlertButton", resourceCulture);
            }
        }
        
        internal static string NotificationsDeniedAlertMessage {
            get {
                return ResourceManager.GetString("NotificationsDeniedAlertMessage", resourceCulture);
            }
        }
        
        internal static string NotificationsDeniedAlertTitle {
            get {
                return ResourceManager.GetString("NotificationsDeniedAlertTitle", resourceCulture);
            }
        }
        
        internal static string OnboardingAddressInformation {
            get {
                return ResourceManager.GetString("OnboardingAddressInformation", resourceCulture);
            }
        }
        
        internal static string OnboardingAddressInformation_TitleLabelA {
            get {
                return ResourceManager.GetString("OnboardingAddressInformation_TitleLabelA", resourceCulture);
            }
        }
        
        internal static string OnboardingAddressInformation_TitleLabelB {
            get {
                return ResourceManager.GetString("OnboardingAddressInformation_TitleLabelB", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_Queued_SubmitButton {
            get {
                return ResourceManager.GetString("OnboardingCompleted_Queued_SubmitButton", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_Queued_SubTitleLabel {
            get {
                return ResourceManager.GetString("OnboardingCompleted_Queued_SubTitleLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_Queued_TextLabel {
            get {
                return ResourceManager.GetString("OnboardingCompleted_Queued_TextLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_Queued_TitleLabel {
            get {
                return ResourceManager.GetString("OnboardingCompleted_Queued_TitleLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_SubmitButton {
            get {
                return ResourceManager.GetString("OnboardingCompleted_SubmitButton", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_SubTitleLabel {
            get {
                return ResourceManager.GetString("OnboardingCompleted_SubTitleLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_TextLabel {
            get {
                return ResourceManager.GetString("OnboardingCompleted_TextLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingCompleted_TitleLabel {
            get {
                return ResourceManager.GetString("OnboardingCompleted_TitleLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_BankAccountTextLabel {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_BankAccountTextLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_BankAccountTitleLabel {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_BankAccountTitleLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_BBANTextLabel {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_BBANTextLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_CreditCardTextLabel {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_CreditCardTextLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_CreditCardTitleLabel {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_CreditCardTitleLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_DutchBankAccount {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_DutchBankAccount", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_NoDutchBankAccount {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_NoDutchBankAccount", resourceCulture);
            }
        }
        
        internal static string OnboardingPayoutPreference_SavingPayoutNumber {
            get {
                return ResourceManager.GetString("OnboardingPayoutPreference_SavingPayoutNumber", resourceCulture);
            }
        }
        
        internal static string OnboardingPersonalInformation_TitleLabel {
            get {
                return ResourceManager.GetString("OnboardingPersonalInformation_TitleLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPhoto {
            get {
                return ResourceManager.GetString("OnboardingPhoto", resourceCulture);
            }
        }
        
        internal static string OnboardingPhoto_SubmitButton {
            get {
                return ResourceManager.GetString("OnboardingPhoto_SubmitButton", resourceCulture);
            }
        }
        
        internal static string OnboardingPhoto_TextLabel {
            get {
                return ResourceManager.GetString("OnboardingPhoto_TextLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingPhoto_TitleLabelA {
            get {
                return ResourceManager.GetString("OnboardingPhoto_TitleLabelA", resourceCulture);
            }
        }
        
        internal static string OnboardingPhoto_TitleLabelB {
            get {
                return ResourceManager.GetString("OnboardingPhoto_TitleLabelB", resourceCulture);
            }
        }
        
        internal static string OnboardingPhoto_UploadButton {
            get {
                return ResourceManager.GetString("OnboardingPhoto_UploadButton", resourceCulture);
            }
        }
        
        internal static string OnboardingWorkExperience {
            get {
                return ResourceManager.GetString("OnboardingWorkExperience", resourceCulture);
            }
        }
        
        internal static string OnboardingWorkExperience_Placeholder {
            get {
                return ResourceManager.GetString("OnboardingWorkExperience_Placeholder", resourceCulture);
            }
        }
        
        internal static string OnboardingWorkExperience_TextLabel {
            get {
                return ResourceManager.GetString("OnboardingWorkExperience_TextLabel", resourceCulture);
            }
        }
        
        internal static string OnboardingWorkExperience_TitleLabel {
            get {
                return ResourceManager.GetString("OnboardingWorkExperience_TitleLabel", resourceCulture);
            }
        }
        
        internal static string OrderOption_CreatedAtDescending {
            get {
                return ResourceManager.GetString("OrderOption_CreatedAtDescending", resourceCulture);
            }
        }
        
        internal static string OrderOption_DateAscending {
            get {
                return ResourceManager.GetString("OrderOption_DateAscending", resourceCulture);
            }
        }
        
        internal static string OrderOption_DateDescending {
            get {
                return ResourceManager.GetString("OrderOption_DateDescending", resourceCulture);
            }
        }
        
        internal static string OrderOption_Salary {
            get {
                return ResourceManager.GetString("OrderOption_Salary", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_DisabledTitleLabel {
            get {
                return ResourceManager.GetString("PaymentTermInfo_DisabledTitleLabel", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_GuaranteedPaymentText {
            get {
                return ResourceManager.GetString("PaymentTermInfo_GuaranteedPaymentText", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_GuaranteedPaymentTitle {
            get {
                return ResourceManager.GetString("PaymentTermInfo_GuaranteedPaymentTitle", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_Helpdesk {
            get {
                return ResourceManager.GetString("PaymentTermInfo_Helpdesk", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_PaymentTermDisabledIntroLabel {
            get {
                return ResourceManager.GetString("PaymentTermInfo_PaymentTermDisabledIntroLabel", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_PaymentTermEnabledIntroLabel {
            get {
                return ResourceManager.GetString("PaymentTermInfo_PaymentTermEnabledIntroLabel", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_Questions {
            get {
                return ResourceManager.GetString("PaymentTermInfo_Questions", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_SubmitButton {
            get {
                return ResourceManager.GetString("PaymentTermInfo_SubmitButton", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_TitleLabel {
            get {
                return ResourceManager.GetString("PaymentTermInfo_TitleLabel", resourceCulture);
            }
        }
        
        internal static string PaymentTermInfo_WaitForClientText {
            get {
                return ResourceManager.GetString("PaymentTermInfo_WaitForClientText", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_AccountNumber {
            get {
                return ResourceManager.GetString("PayoutMethod_AccountNumber", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_BankAccountNumber {
            get {
                return ResourceManager.GetString("PayoutMethod_BankAccountNumber", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_BBAN {
            get {
                return ResourceManager.GetString("PayoutMethod_BBAN", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_CalculatedIBANDescriptionLabel {
            get {
                return ResourceManager.GetString("PayoutMethod_CalculatedIBANDescriptionLabel", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_CalculatedIBANTitleLabel {
            get {
                return ResourceManager.GetString("PayoutMethod_CalculatedIBANTitleLabel", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_CreditCard {
            get {
                return ResourceManager.GetString("PayoutMethod_CreditCard", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_CreditCardNumber {
            get {
                return ResourceManager.GetString("PayoutMethod_CreditCardNumber", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_IBAN {
            get {
                return ResourceManager.GetString("PayoutMethod_IBAN", resourceCulture);
            }
        }
        
        internal static string PayoutMethod_SortCode {
            get {
                return ResourceManager.GetString("PayoutMethod_SortCode", resourceCulture);
            }
        }
        
        internal static string PayoutPreference_WithinDaysGuaranteeSubText {
            get {
                return ResourceManager.GetString("PayoutPreference_WithinDaysGuaranteeSubText", resourceCulture);
            }
        }
        
        internal static string PayoutPreference_WithinDaysGuaranteeSubTextLink {
            get {
                return ResourceManager.GetString("PayoutPreference_WithinDaysGuaranteeSubTextLink", resourceCulture);
            }
        }
        
        internal static string PayoutPreference_WithinDaysGuaranteeText {
            get {
                return ResourceManager.GetString("PayoutPreference_WithinDaysGuaranteeText", resourceCulture);
            }
        }
        
        internal static string PendingSubstituteRequests_SubmitButton {
            get {
                return ResourceManager.GetString("PendingSubstituteRequests_SubmitButton", resourceCulture);
            }
        }
        
        internal static string PendingSubstituteRequests_TextLabel {
            get {
                return ResourceManager.GetString("PendingSubstituteRequests_TextLabel", resourceCulture);
            }
        }
        
        internal static string PendingSubstituteRequests_TitleLabel {
            get {
                return ResourceManager.GetString("PendingSubstituteRequests_TitleLabel", resourceCulture);
            }
        }
        
        internal static string PushNotificationPermission_SubmitButton {
            get {
                return ResourceManager.GetString("PushNotificationPermission_SubmitButton", resourceCulture);
            }
        }
        
        internal static string PushNotificationPermission_SubtitleLabel {
            get {
                return ResourceManager.GetString("PushNotificationPermission_SubtitleLabel", resourceCulture);
            }
        }
        
        internal static string PushNotificationPermission_TextLabel {
            get {
                return ResourceManager.GetString("PushNotificationPermission_TextLabel", resourceCulture);
            }
        }
        
        internal static string PushNotificationPermission_TitleLabel {
            get {
                return ResourceManager.GetString("PushNotificationPermission_TitleLabel", resourceCulture);
            }
        }
        
        internal static string QuickFilterIdentifier_OnlyFavorites_Icon {
            get {
                return ResourceManager.GetString("QuickFilterIdentifier_OnlyFavorites_Icon", resourceCulture);
            }
        }
        
        internal static string QuickFilterIdentifier_OnlyFavorites_Title {
            get {
                return ResourceManager.GetString("QuickFilterIdentifier_OnlyFavorites_Title", resourceCulture);
            }
        }
        
        internal static string QuickFilterIdentifier_OnlySubstituteJobs_Icon {
            get {
                return ResourceManager.GetString("QuickFilterIdentifier_OnlySubstituteJobs_Icon", resourceCulture);
            }
        }
        
        internal static string QuickFilterIdentifier_OnlySubstituteJobs_Title {
            get {
                return ResourceManager.GetString("QuickFilterIdentifier_OnlySubstituteJobs_Title", resourceCulture);
            }
        }
        
        internal static string QuickFilterIdentifier_OnlySubstituteJobs_Title_Variant_A {
            get {
                return ResourceManager.GetString("QuickFilterIdentifier_OnlySubstituteJobs_Title_Variant_A", resourceCulture);
            }
        }
        
        internal static string QuickFilterIdentifier_OnlySubstituteJobs_Title_Variant_B {
            get {
                return ResourceManager.GetString("QuickFilterIdentifier_OnlySubstituteJobs_Title_Variant_B", resourceCulture);
            }
        }
        
        internal static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        internal static string Register_PasswordFieldHint {
            get {
                return ResourceManager.GetString("Register_PasswordFieldHint", resourceCulture);
            }
        }
        
        internal static string Register_RegisterCommandExceptionApiClientNotFound {
            get {
                return ResourceManager.GetString("Register_RegisterCommandExceptionApiClientNotFound", resourceCulture);
            }
        }
        
        internal static string Register_RegisterCommandExceptionEmailAlreadyExists {
            get {
                return ResourceManager.GetString("Register_RegisterCommandExceptionEmailAlreadyExists", resourceCulture);
            }
        }
        
        internal static string Register_RegisterCommandExceptionFlooded {
            get {
                return ResourceManager.GetString("Register_RegisterCommandExceptionFlooded", resourceCulture);
            }
        }
        
        internal static string Register_SubmitButton {
            get {
                return ResourceManager.GetString("Register_SubmitButton", resourceCulture);
            }
        }
        
        internal static string Register_TermsLabel {
            get {
                return ResourceManager.GetString("Register_TermsLabel", resourceCulture);
            }
        }
        
        internal static string Register_TermsLabelLink {
            get {
                return ResourceManager.GetString("Register_TermsLabelLink", resourceCulture);
            }
        }
        
        internal static string Register_TitleLabel {
            get {
                return ResourceManager.GetString("Register_TitleLabel", resourceCulture);
            }
        }
        
        internal static string RegisterComplete_ShowJobsButtonTitle {
            get {
                return ResourceManager.GetString("RegisterComplete_ShowJobsButtonTitle", resourceCulture);
            }
        }
        
        internal static string RegisterComplete_ShowOnboardingButtonTitle {
            get {
                return ResourceManager.GetString("RegisterComplete_ShowOnboardingButtonTitle", resourceCulture);
            }
        }
        
        internal static string RegisterComplete_TextLabel {
            get {
                return ResourceManager.GetString("RegisterComplete_TextLabel", resourceCulture);
            }
        }
        
        internal static string RegisterComplete_TitleLabel {
            get {
                return ResourceManager.GetString("RegisterComplete_TitleLabel", resourceCulture);
            }
        }
        
        internal static string RegisterJobPreferences_TitleLabel {
            get {
                return ResourceManager.GetString("RegisterJobPreferences_TitleLabel", resourceCulture);
            }
        }
        
        internal static string ReliabilityMetric_Completed_Title {
            get {
                return ResourceManager.GetString("ReliabilityMetric_Completed_Title", resourceCulture);
            }
        }
        
        internal static string ReliabilityMetric_Substituted_Title {
            get {
                return ResourceManager.GetString("ReliabilityMetric_Substituted_Title", resourceCulture);
            }
        }
        
        internal static string ReliabilityMetric_Total_Label {
            get {
                return ResourceManager.GetString("ReliabilityMetric_Total_Label", resourceCulture);
            }
        }
        
        internal static string ReportClient_OnReportClient {
            get {
                return ResourceManager.GetString("ReportClient_OnReportClient", resourceCulture);
            }
        }
        
        internal static string ReportClient_RemarkPlaceholder {
            get {
                return ResourceManager.GetString("ReportClient_RemarkPlaceholder", resourceCulture);
            }
        }
        
        internal static string ReportClient_RemarkTitleLabel {
            get {
                return ResourceManager.GetString("ReportClient_RemarkTitleLabel", resourceCulture);
            }
        }
        
        internal static string ReportClient_SubmitButton {
            get {
                return ResourceManager.GetString("ReportClient_SubmitButton", resourceCulture);
            }
        }
        
        internal static string ReportClient_TextLabel {
            get {
                return ResourceManager.GetString("ReportClient_TextLabel", resourceCulture);
            }
        }
        
        internal static string ReportClient_TitleLabel {
            get {
                return ResourceManager.GetString("ReportClient_TitleLabel", resourceCulture);
            }
        }
        
        internal static string ResetPassword {
            get {
                return ResourceManager.GetString("ResetPassword", resourceCulture);
            }
        }
        
        internal static string ResetPassword_ResetPasswordCommandExceptionFlooded {
            get {
                return ResourceManager.GetString("ResetPassword_ResetPasswordCommandExceptionFlooded", resourceCulture);
            }
        }
        
        internal static string ResetPassword_ResetPasswordCommandExceptionUserTokenNotFound {
            get {
                return ResourceManager.GetString("ResetPassword_ResetPasswordCommandExceptionUserTokenNotFound", resourceCulture);
            }
        }
        
        internal static string ResetPassword_SuccesMessage {
            get {
                return ResourceManager.GetString("ResetPassword_SuccesMessage", resourceCulture);
            }
        }
        
        internal static string ResetPassword_TitleLabel {
            get {
                return ResourceManager.GetString("ResetPassword_TitleLabel", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteCell_SelectSubstituteButton {
            get {
                return ResourceManager.GetString("SelectSubstituteCell_SelectSubstituteButton", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteThroughGarteBex_AttendanceRateTitleLabel {
            get {
                return ResourceManager.GetString("SelectSubstituteThroughGarteBex_AttendanceRateTitleLabel", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteThroughGarteBex_AttendanceRateValueLabel {
            get {
                return ResourceManager.GetString("SelectSubstituteThroughGarteBex_AttendanceRateValueLabel", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteThroughGarteBex_ConfirmButton {
            get {
                return ResourceManager.GetString("SelectSubstituteThroughGarteBex_ConfirmButton", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteThroughGarteBex_ConfirmDescription {
            get {
                return ResourceManager.GetString("SelectSubstituteThroughGarteBex_ConfirmDescription", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteThroughGarteBex_ConfirmTitle {
            get {
                return ResourceManager.GetString("SelectSubstituteThroughGarteBex_ConfirmTitle", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteThroughGarteBex_TextLabel {
            get {
                return ResourceManager.GetString("SelectSubstituteThroughGarteBex_TextLabel", resourceCulture);
            }
        }
        
        internal static string SelectSubstituteThroughGarteBex_TitleLabel {
            get {
                return ResourceManager.GetString("SelectSubstituteThroughGarteBex_TitleLabel", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_CheckBoxNoVatText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_CheckBoxNoVatText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_CheckBoxOfficialText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_CheckBoxOfficialText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_CheckboxTextLink {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_CheckboxTextLink", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_CheckBoxThreeYearsNoChangeText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_CheckBoxThreeYearsNoChangeText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_DatePickerTitle {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_DatePickerTitle", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_DeleteButtonText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_DeleteButtonText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_DeleteConfirmationText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_DeleteConfirmationText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_EndDateText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_EndDateText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_IncorrectDateAlertMessage {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_IncorrectDateAlertMessage", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_IntroText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_IntroText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_IntroTextLink {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_IntroTextLink", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_OffButtonText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_OffButtonText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_OffText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_OffText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_OnButtonText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_OnButtonText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_OnText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_OnText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_BE_TitleLabel {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_BE_TitleLabel", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_DatePickerLabel {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_DatePickerLabel", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_IncorrectDateAlertTitle {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_IncorrectDateAlertTitle", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_CheckBoxNoVatText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_CheckBoxNoVatText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_CheckBoxOfficialText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_CheckBoxOfficialText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_CheckboxTextLink {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_CheckboxTextLink", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_CheckBoxThreeYearsNoChangeText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_CheckBoxThreeYearsNoChangeText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_DatePickerTitle {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_DatePickerTitle", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_DeleteButtonText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_DeleteButtonText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_DeleteConfirmationText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_DeleteConfirmationText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_EndDateText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_EndDateText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_IncorrectDateAlertMessage {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_IncorrectDateAlertMessage", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_IntroText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_IntroText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_IntroTextLink {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_IntroTextLink", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_OffButtonText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_OffButtonText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_OffText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_OffText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_OnButtonText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_OnButtonText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_OnText {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_OnText", resourceCulture);
            }
        }
        
        internal static string SmallBusinessScheme_NL_TitleLabel {
            get {
                return ResourceManager.GetString("SmallBusinessScheme_NL_TitleLabel", resourceCulture);
            }
        }
        
        internal static string Start_CountrySelectMessage {
            get {
                return ResourceManager.GetString("Start_CountrySelectMessage", resourceCulture);
            }
        }
        
        internal static string Start_CountrySelectTitle {
            get {
                return ResourceManager.GetString("Start_CountrySelectTitle", resourceCulture);
            }
        }
        
        internal static string Start_LoginButtonTitle {
            get {
                return ResourceManager.GetString("Start_LoginButtonTitle", resourceCulture);
            }
        }
        
        internal static string Start_RegisterButtonTitle {
            get {
                return ResourceManager.GetString("Start_RegisterButtonTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_AlertLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_AlertLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_AlertLabelUk {
            get {
                return ResourceManager.GetString("SubstituteRequest_AlertLabelUk", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_EmailAddressLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_EmailAddressLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_FirstNameLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_FirstNameLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_LastNameLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_LastNameLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_PhoneNumberLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_PhoneNumberLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_ReasonLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_ReasonLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_RemarkLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_RemarkLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_SubmitButton {
            get {
                return ResourceManager.GetString("SubstituteRequest_SubmitButton", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_SubstituteRequestAlreadyExistsException {
            get {
                return ResourceManager.GetString("SubstituteRequest_SubstituteRequestAlreadyExistsException", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_SubstituteRequestNotCreatableException {
            get {
                return ResourceManager.GetString("SubstituteRequest_SubstituteRequestNotCreatableException", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_SubstituteTitleLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_SubstituteTitleLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_Title {
            get {
                return ResourceManager.GetString("SubstituteRequest_Title", resourceCulture);
            }
        }
        
        internal static string SubstituteRequest_TitleLabel {
            get {
                return ResourceManager.GetString("SubstituteRequest_TitleLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_AlertLabel {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_AlertLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_ConfirmDeleteButton {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_ConfirmDeleteButton", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_ConfirmDeleteDescription {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_ConfirmDeleteDescription", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_ConfirmDeleteTitle {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_ConfirmDeleteTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_DeleteIsExecuting {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_DeleteIsExecuting", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_DeleteSuccess {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_DeleteSuccess", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_IndexNotVerifiedButton {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_IndexNotVerifiedButton", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_IndexTitle {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_IndexTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_IndexVerifiedButton {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_IndexVerifiedButton", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_NotVerifiedDecline {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_NotVerifiedDecline", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_NotVerifiedDeclineTitle {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_NotVerifiedDeclineTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_NotVerifiedIntro {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_NotVerifiedIntro", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_NotVerifiedTitle {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_NotVerifiedTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_SubmitButton {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_SubmitButton", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_TitleLabel {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_TitleLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_VerifiedAccept {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_VerifiedAccept", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_VerifiedAcceptTitle {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_VerifiedAcceptTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_VerifiedDecline {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_VerifiedDecline", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_VerifiedDeclineTitle {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_VerifiedDeclineTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_VerifiedIntro {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_VerifiedIntro", resourceCulture);
            }
        }
        
        internal static string SubstituteRequestInfo_VerifiedTitle {
            get {
                return ResourceManager.GetString("SubstituteRequestInfo_VerifiedTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteThroughGarteBex_ConfirmButton {
            get {
                return ResourceManager.GetString("SubstituteThroughGarteBex_ConfirmButton", resourceCulture);
            }
        }
        
        internal static string SubstituteThroughGarteBex_ConfirmDescription {
            get {
                return ResourceManager.GetString("SubstituteThroughGarteBex_ConfirmDescription", resourceCulture);
            }
        }
        
        internal static string SubstituteThroughGarteBex_ConfirmTitle {
            get {
                return ResourceManager.GetString("SubstituteThroughGarteBex_ConfirmTitle", resourceCulture);
            }
        }
        
        internal static string SubstituteThroughGarteBex_SubmitButton {
            get {
                return ResourceManager.GetString("SubstituteThroughGarteBex_SubmitButton", resourceCulture);
            }
        }
        
        internal static string SubstituteThroughGarteBex_TextLabel {
            get {
                return ResourceManager.GetString("SubstituteThroughGarteBex_TextLabel", resourceCulture);
            }
        }
        
        internal static string SubstituteThroughGarteBex_TitleLabel {
            get {
                return ResourceManager.GetString("SubstituteThroughGarteBex_TitleLabel", resourceCulture);
            }
        }
        
        internal static string Touchpoint_CancellingJobs_Button {
            get {
                return ResourceManager.GetString("Touchpoint_CancellingJobs_Button", resourceCulture);
            }
        }
        
        internal static string Touchpoint_CancellingJobs_Text {
            get {
                return ResourceManager.GetString("Touchpoint_CancellingJobs_Text", resourceCulture);
            }
        }
        
        internal static string Touchpoint_CancellingJobs_Title {
            get {
                return ResourceManager.GetString("Touchpoint_CancellingJobs_Title", resourceCulture);
            }
        }
        
        internal static string TouchpointBlock_Button {
            get {
                return ResourceManager.GetString("TouchpointBlock_Button", resourceCulture);
            }
        }
        
        internal static string TouchpointBlock_Text {
            get {
                return ResourceManager.GetString("TouchpointBlock_Text", resourceCulture);
            }
        }
        
        internal static string TouchpointBlock_Title {
            get {
                return ResourceManager.GetString("TouchpointBlock_Title", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE {
            get {
                return ResourceManager.GetString("VatNumberType_BE", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_NoVatButton {
            get {
                return ResourceManager.GetString("VatNumberType_BE_NoVatButton", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_ReceivedVatNumber {
            get {
                return ResourceManager.GetString("VatNumberType_BE_ReceivedVatNumber", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_ReceivedVatNumberDescription {
            get {
                return ResourceManager.GetString("VatNumberType_BE_ReceivedVatNumberDescription", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_RequiredExceptionMessage {
            get {
                return ResourceManager.GetString("VatNumberType_BE_RequiredExceptionMessage", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_TitleLabel {
            get {
                return ResourceManager.GetString("VatNumberType_BE_TitleLabel", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_VatInfoText {
            get {
                return ResourceManager.GetString("VatNumberType_BE_VatInfoText", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_VatInfoTextLink {
            get {
                return ResourceManager.GetString("VatNumberType_BE_VatInfoTextLink", resourceCulture);
            }
        }
        
        internal static string VatNumberType_BE_VerificationQueuedException {
            get {
                return ResourceManager.GetString("VatNumberType_BE_VerificationQueuedException", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL {
            get {
                return ResourceManager.GetString("VatNumberType_NL", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_NoVatButton {
            get {
                return ResourceManager.GetString("VatNumberType_NL_NoVatButton", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_ReceivedVatNumber {
            get {
                return ResourceManager.GetString("VatNumberType_NL_ReceivedVatNumber", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_ReceivedVatNumberDescription {
            get {
                return ResourceManager.GetString("VatNumberType_NL_ReceivedVatNumberDescription", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_RequiredExceptionMessage {
            get {
                return ResourceManager.GetString("VatNumberType_NL_RequiredExceptionMessage", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_TitleLabel {
            get {
                return ResourceManager.GetString("VatNumberType_NL_TitleLabel", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_VatInfoText {
            get {
                return ResourceManager.GetString("VatNumberType_NL_VatInfoText", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_VatInfoTextLink {
            get {
                return ResourceManager.GetString("VatNumberType_NL_VatInfoTextLink", resourceCulture);
            }
        }
        
        internal static string VatNumberType_NL_VerificationQueuedException {
            get {
                return ResourceManager.GetString("VatNumberType_NL_VerificationQueuedException", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK {
            get {
                return ResourceManager.GetString("VatNumberType_UK", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_NoVatButton {
            get {
                return ResourceManager.GetString("VatNumberType_UK_NoVatButton", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_ReceivedVatNumber {
            get {
                return ResourceManager.GetString("VatNumberType_UK_ReceivedVatNumber", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_ReceivedVatNumberDescription {
            get {
                return ResourceManager.GetString("VatNumberType_UK_ReceivedVatNumberDescription", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_RequiredExceptionMessage {
            get {
                return ResourceManager.GetString("VatNumberType_UK_RequiredExceptionMessage", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_TitleLabel {
            get {
                return ResourceManager.GetString("VatNumberType_UK_TitleLabel", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_VatInfoText {
            get {
                return ResourceManager.GetString("VatNumberType_UK_VatInfoText", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_VatInfoTextLink {
            get {
                return ResourceManager.GetString("VatNumberType_UK_VatInfoTextLink", resourceCulture);
            }
        }
        
        internal static string VatNumberType_UK_VerificationQueuedException {
            get {
                return ResourceManager.GetString("VatNumberType_UK_VerificationQueuedException", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
