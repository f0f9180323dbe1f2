namespace Firebase.Auth.UI.Resources
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResources
    {

        private System.Resources.ResourceManager resourceMan;

        private System.Globalization.CultureInfo resourceCulture;

        private static AppResources instance;

        public AppResources()
        {
            instance = this;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Firebase.Auth.UI.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static AppResources Instance
        {
            get
            {
                return instance ?? (instance = new AppResources());
            }
        }

        public string AppName
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("app_name", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "ui_flow" : val;
                }
                catch
                {
                    return "ui_flow";
                }
            }
        }

        public string FuiDefaultToolbarTitle
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_default_toolbar_title", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "@string/app_name" : val;
                }
                catch
                {
                    return "@string/app_name";
                }
            }
        }

        public string FuiProgressDialogLoading
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_progress_dialog_loading", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Loadingâ€¦" : val;
                }
                catch
                {
                    return "Loadingâ€¦";
                }
            }
        }

        public string FuiSignInDefault
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_default", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in" : val;
                }
                catch
                {
                    return "Sign in";
                }
            }
        }

        public string FuiCancel
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_cancel", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Cancel" : val;
                }
                catch
                {
                    return "Cancel";
                }
            }
        }

        public string FuiContinue
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_continue", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Continue" : val;
                }
                catch
                {
                    return "Continue";
                }
            }
        }

        public string FuiTosAndPp
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_tos_and_pp", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "By continuing, you are indicating that you accept our %1$s and %2$s." : val;
                }
                catch
                {
                    return "By continuing, you are indicating that you accept our %1$s and %2$s.";
                }
            }
        }

        public string FuiTosAndPpFooter
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_tos_and_pp_footer", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "%1$s \\u00A0 \\u00A0 %2$s" : val;
                }
                catch
                {
                    return "%1$s \\u00A0 \\u00A0 %2$s";
                }
            }
        }

        public string FuiNoInternet
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_no_internet", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Network error, check your internet connection." : val;
                }
                catch
                {
                    return "Network error, check your internet connection.";
                }
            }
        }

        public string FuiIdpNameGoogle
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_idp_name_google", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Google" : val;
                }
                catch
                {
                    return "Google";
                }
            }
        }

        public string FuiIdpNameFacebook
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_idp_name_facebook", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Facebook" : val;
                }
                catch
                {
                    return "Facebook";
                }
            }
        }

        public string FuiIdpNameTwitter
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_idp_name_twitter", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Twitter" : val;
                }
                catch
                {
                    return "Twitter";
                }
            }
        }

        public string FuiIdpNameGithub
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_idp_name_github", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "GitHub" : val;
                }
                catch
                {
                    return "GitHub";
                }
            }
        }

        public string FuiIdpNamePhone
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_idp_name_phone", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Phone" : val;
                }
                catch
                {
                    return "Phone";
                }
            }
        }

        public string FuiIdpNameEmail
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_idp_name_email", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Email" : val;
                }
                catch
                {
                    return "Email";
                }
            }
        }

        public string FuiSignInWithGoogle
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_google", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with Google" : val;
                }
                catch
                {
                    return "Sign in with Google";
                }
            }
        }

        public string FuiSignInWithFacebook
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_facebook", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with Facebook" : val;
                }
                catch
                {
                    return "Sign in with Facebook";
                }
            }
        }

        public string FuiSignInWithTwitter
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_twitter", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with Twitter" : val;
                }
                catch
                {
                    return "Sign in with Twitter";
                }
            }
        }

        public string FuiSignInWithGithub
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_github", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with GitHub" : val;
                }
                catch
                {
                    return "Sign in with GitHub";
                }
            }
        }

        public string FuiSignInWithEmail
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_email", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with email" : val;
                }
                catch
                {
                    return "Sign in with email";
                }
            }
        }

        public string FuiSignInWithPhone
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_phone", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with phone" : val;
                }
                catch
                {
                    return "Sign in with phone";
                }
            }
        }

        public string FuiSignInAnonymously
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_anonymously", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Continue as guest" : val;
                }
                catch
                {
                    return "Continue as guest";
                }
            }
        }

        public string FuiSignInWithApple
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_apple", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with Apple" : val;
                }
                catch
                {
                    return "Sign in with Apple";
                }
            }
        }

        public string FuiSignInWithMicrosoft
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_microsoft", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with Microsoft" : val;
                }
                catch
                {
                    return "Sign in with Microsoft";
                }
            }
        }

        public string FuiSignInWithYahoo
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_yahoo", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with Yahoo" : val;
                }
                catch
                {
                    return "Sign in with Yahoo";
                }
            }
        }

        public string FuiNextDefault
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_next_default", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Next" : val;
                }
                catch
                {
                    return "Next";
                }
            }
        }

        public string FuiEmailHint
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_hint", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Email" : val;
                }
                catch
                {
                    return "Email";
                }
            }
        }

        public string FuiPhoneHint
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_phone_hint", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Phone Number" : val;
                }
                catch
                {
                    return "Phone Number";
                }
            }
        }

        public string FuiPasswordHint
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_password_hint", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Password" : val;
                }
                catch
                {
                    return "Password";
                }
            }
        }

        public string FuiRequiredField
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_required_field", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "You can\\\'t leave this empty." : val;
                }
                catch
                {
                    return "You can\\\'t leave this empty.";
                }
            }
        }

        public string FuiInvalidEmailAddress
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_invalid_email_address", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "That email address isn\\\'t correct" : val;
                }
                catch
                {
                    return "That email address isn\\\'t correct";
                }
            }
        }

        public string FuiMissingEmailAddress
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_missing_email_address", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Enter your email address to continue" : val;
                }
                catch
                {
                    return "Enter your email address to continue";
                }
            }
        }

        public string FuiMissingFirstAndLastName
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_missing_first_and_last_name", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Please enter a first and last name." : val;
                }
                catch
                {
                    return "Please enter a first and last name.";
                }
            }
        }

        public string FuiProgressDialogCheckingAccounts
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_progress_dialog_checking_accounts", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Checking for existing accountsâ€¦" : val;
                }
                catch
                {
                    return "Checking for existing accountsâ€¦";
                }
            }
        }

        public string FuiTitleRegisterEmail
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_title_register_email", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign up" : val;
                }
                catch
                {
                    return "Sign up";
                }
            }
        }

        public string FuiNameHint
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_name_hint", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "First & last name" : val;
                }
                catch
                {
                    return "First & last name";
                }
            }
        }

        public string FuiButtonTextSave
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_button_text_save", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Save" : val;
                }
                catch
                {
                    return "Save";
                }
            }
        }

        public string FuiProgressDialogSigningUp
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_progress_dialog_signing_up", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Signing upâ€¦" : val;
                }
                catch
                {
                    return "Signing upâ€¦";
                }
            }
        }

        public string FuiEmailAccountCreationError
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_account_creation_error", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Email account registration unsuccessful" : val;
                }
                catch
                {
                    return "Email account registration unsuccessful";
                }
            }
        }

        public string FuiTermsOfService
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_terms_of_service", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Terms of Service" : val;
                }
                catch
                {
                    return "Terms of Service";
                }
            }
        }

        public string FuiPrivacyPolicy
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_privacy_policy", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Privacy Policy" : val;
                }
                catch
                {
                    return "Privacy Policy";
                }
            }
        }

        public string FuiEmailFieldName
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_field_name", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "email_field" : val;
                }
                catch
                {
                    return "email_field";
                }
            }
        }

        public string FuiTitleWelcomeBackIdpPrompt
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_title_welcome_back_idp_prompt", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "@string/fui_sign_in_default" : val;
                }
                catch
                {
                    return "@string/fui_sign_in_default";
                }
            }
        }

        public string FuiTitleWelcomeBackPasswordPrompt
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_title_welcome_back_password_prompt", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "@string/fui_sign_in_default" : val;
                }
                catch
                {
                    return "@string/fui_sign_in_default";
                }
            }
        }

        public string FuiWelcomeBackIdpHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_welcome_back_idp_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "You already have an account" : val;
                }
                catch
                {
                    return "You already have an account";
                }
            }
        }

        public string FuiWelcomeBackEmailHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_welcome_back_email_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Welcome back!" : val;
                }
                catch
                {
                    return "Welcome back!";
                }
            }
        }

        public string FuiWelcomeBackEmailLinkHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_welcome_back_email_link_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "You already have an account\\n" : val;
                }
                catch
                {
                    return "You already have an account\\n";
                }
            }
        }

        public string FuiWelcomeBackIdpPrompt
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_welcome_back_idp_prompt", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "         You\\\'ve already used %1$s.         Sign in with %2$s to continue.     " : val;
                }
                catch
                {
                    return "         You\\\'ve already used %1$s.         Sign in with %2$s to continue.     ";
                }
            }
        }

        public string FuiWelcomeBackPasswordPromptBody
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_welcome_back_password_prompt_body", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "         You\\\'ve already used %1$s         to sign in. Enter your password for that account.     " : val;
                }
                catch
                {
                    return "         You\\\'ve already used %1$s         to sign in. Enter your password for that account.     ";
                }
            }
        }

        public string FuiWelcomeBackEmailLinkPromptBody
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_welcome_back_email_link_prompt_body", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "         You\\\'ve already used %1$s.         You can connect your %2$s account with %1$s by signing in with email link below.\\n\\nFor this flow to successfully connect your %2$s account with this email, you have to open the link on the same device or browser.     " : val;
                }
                catch
                {
                    return "         You\\\'ve already used %1$s.         You can connect your %2$s account with %1$s by signing in with email link below.\\n\\nFor this flow to successfully connect your %2$s account with this email, you have to open the link on the same device or browser.     ";
                }
            }
        }

        public string FuiProgressDialogSigningIn
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_progress_dialog_signing_in", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Signing inâ€¦" : val;
                }
                catch
                {
                    return "Signing inâ€¦";
                }
            }
        }

        public string FuiTroubleSigningIn
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_trouble_signing_in", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Trouble signing in?" : val;
                }
                catch
                {
                    return "Trouble signing in?";
                }
            }
        }

        public string FuiTitleRecoverPasswordActivity
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_title_recover_password_activity", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Recover password" : val;
                }
                catch
                {
                    return "Recover password";
                }
            }
        }

        public string FuiTitleConfirmRecoverPassword
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_title_confirm_recover_password", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Check your email" : val;
                }
                catch
                {
                    return "Check your email";
                }
            }
        }

        public string FuiPasswordRecoveryBody
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_password_recovery_body", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Get instructions sent to this email that explain how to         reset your password." : val;
                }
                catch
                {
                    return "Get instructions sent to this email that explain how to         reset your password.";
                }
            }
        }

        public string FuiButtonTextSend
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_button_text_send", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Send" : val;
                }
                catch
                {
                    return "Send";
                }
            }
        }

        public string FuiConfirmRecoveryBody
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_confirm_recovery_body", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Follow the instructions sent to %1$s to recover your password." : val;
                }
                catch
                {
                    return "Follow the instructions sent to %1$s to recover your password.";
                }
            }
        }

        public string FuiProgressDialogSending
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_progress_dialog_sending", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sendingâ€¦" : val;
                }
                catch
                {
                    return "Sendingâ€¦";
                }
            }
        }

        public string FuiErrorEmailDoesNotExist
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_email_does_not_exist", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "That email address doesn\\\'t match an existing account" : val;
                }
                catch
                {
                    return "That email address doesn\\\'t match an existing account";
                }
            }
        }

        public string FuiErrorUnknown
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_unknown", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "An unknown error occurred." : val;
                }
                catch
                {
                    return "An unknown error occurred.";
                }
            }
        }

        public string FuiErrorInvalidPassword
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_invalid_password", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Incorrect password." : val;
                }
                catch
                {
                    return "Incorrect password.";
                }
            }
        }

        public string FuiAccessibilityLogo
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_accessibility_logo", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "App logo" : val;
                }
                catch
                {
                    return "App logo";
                }
            }
        }

        public string FuiEmailLinkHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign-in email sent\\n" : val;
                }
                catch
                {
                    return "Sign-in email sent\\n";
                }
            }
        }

        public string FuiEmailLinkEmailSent
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_email_sent", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "A sign-in email with additional instructions was sent to %1$s. Check your email to complete sign-in." : val;
                }
                catch
                {
                    return "A sign-in email with additional instructions was sent to %1$s. Check your email to complete sign-in.";
                }
            }
        }

        public string FuiEmailLinkTroubleGettingEmailHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_trouble_getting_email_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Trouble getting email?" : val;
                }
                catch
                {
                    return "Trouble getting email?";
                }
            }
        }

        public string FuiEmailLinkTroubleGettingPossibleFixes
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_trouble_getting_possible_fixes", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Try these common fixes:\\n\\u2022 Check if the email was marked as spam or filtered.\\n\\u2022 Check your internet connection.\\n\\u2022 Check that you did not misspell your email.\\n\\u2022 Check that your inbox space is not running out or other inbox setting related issues.\\n" : val;
                }
                catch
                {
                    return "Try these common fixes:\\n\\u2022 Check if the email was marked as spam or filtered.\\n\\u2022 Check your internet connection.\\n\\u2022 Check that you did not misspell your email.\\n\\u2022 Check that your inbox space is not running out or other inbox setting related issues.\\n";
                }
            }
        }

        public string FuiEmailLinkTroubleGettingEmailResendSolution
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_trouble_getting_email_resend_solution", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "If the steps above didn\\\'t work, you can resend the email. Note that this will deactivate the link in the older email. " : val;
                }
                catch
                {
                    return "If the steps above didn\\\'t work, you can resend the email. Note that this will deactivate the link in the older email. ";
                }
            }
        }

        public string FuiEmailLinkResend
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_resend", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Resend" : val;
                }
                catch
                {
                    return "Resend";
                }
            }
        }

        public string FuiEmailLinkWrongDeviceHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_wrong_device_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "New device or browser detected." : val;
                }
                catch
                {
                    return "New device or browser detected.";
                }
            }
        }

        public string FuiEmailLinkWrongDeviceMessage
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_wrong_device_message", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Try opening the link using the same device or browser where you started the sign-in process." : val;
                }
                catch
                {
                    return "Try opening the link using the same device or browser where you started the sign-in process.";
                }
            }
        }

        public string FuiEmailLinkInvalidLinkHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_invalid_link_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Unable to complete sign in" : val;
                }
                catch
                {
                    return "Unable to complete sign in";
                }
            }
        }

        public string FuiEmailLinkInvalidLinkMessage
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_invalid_link_message", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "The action code is invalid. This can happen if the code is malformed, expired, or has already been used." : val;
                }
                catch
                {
                    return "The action code is invalid. This can happen if the code is malformed, expired, or has already been used.";
                }
            }
        }

        public string FuiEmailLinkDifferentAnonymousUserHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_different_anonymous_user_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Session ended" : val;
                }
                catch
                {
                    return "Session ended";
                }
            }
        }

        public string FuiEmailLinkDifferentAnonymousUserMessage
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_different_anonymous_user_message", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "The session associated with this sign-in request has either expired or was cleared." : val;
                }
                catch
                {
                    return "The session associated with this sign-in request has either expired or was cleared.";
                }
            }
        }

        public string FuiEmailLinkConfirmEmailHeader
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_confirm_email_header", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Confirm email" : val;
                }
                catch
                {
                    return "Confirm email";
                }
            }
        }

        public string FuiEmailLinkConfirmEmailMessage
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_confirm_email_message", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Confirm email to continue sign in" : val;
                }
                catch
                {
                    return "Confirm email to continue sign in";
                }
            }
        }

        public string FuiEmailLinkDismissButton
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_dismiss_button", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Dismiss" : val;
                }
                catch
                {
                    return "Dismiss";
                }
            }
        }

        public string FuiEmailLinkCrossDeviceLinkingText
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_cross_device_linking_text", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "You originally intended to connect %1$s to your email account but have opened the link on a different device where you are not signed in.\\n\\nIf you still want to connect your %1$s account, open the link on the same device where you started sign-in. Otherwise, tap Continue to sign-in on this device." : val;
                }
                catch
                {
                    return "You originally intended to connect %1$s to your email account but have opened the link on a different device where you are not signed in.\\n\\nIf you still want to connect your %1$s account, open the link on the same device where you started sign-in. Otherwise, tap Continue to sign-in on this device.";
                }
            }
        }

        public string FuiEmailLinkCrossDeviceSignInButtonText
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_email_link_cross_device_sign_in_button_text", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with %1$s" : val;
                }
                catch
                {
                    return "Sign in with %1$s";
                }
            }
        }

        public string FuiVerifyPhoneNumberTitle
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_verify_phone_number_title", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Enter your phone number" : val;
                }
                catch
                {
                    return "Enter your phone number";
                }
            }
        }

        public string FuiInvalidPhoneNumber
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_invalid_phone_number", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Enter a valid phone number" : val;
                }
                catch
                {
                    return "Enter a valid phone number";
                }
            }
        }

        public string FuiEnterConfirmationCode
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_enter_confirmation_code", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Enter the 6-digit code we sent to" : val;
                }
                catch
                {
                    return "Enter the 6-digit code we sent to";
                }
            }
        }

        public string FuiResendCodeIn
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_resend_code_in", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Resend code in 0:%02d" : val;
                }
                catch
                {
                    return "Resend code in 0:%02d";
                }
            }
        }

        public string FuiVerifyYourPhoneTitle
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_verify_your_phone_title", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Verify your phone number" : val;
                }
                catch
                {
                    return "Verify your phone number";
                }
            }
        }

        public string FuiVerifying
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_verifying", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Verifyingâ€¦" : val;
                }
                catch
                {
                    return "Verifyingâ€¦";
                }
            }
        }

        public string FuiIncorrectCodeDialogBody
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_incorrect_code_dialog_body", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Wrong code. Try again." : val;
                }
                catch
                {
                    return "Wrong code. Try again.";
                }
            }
        }

        public string FuiErrorTooManyAttempts
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_too_many_attempts", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "This phone number has been used too many times" : val;
                }
                catch
                {
                    return "This phone number has been used too many times";
                }
            }
        }

        public string FuiErrorQuotaExceeded
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_quota_exceeded", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "There was a problem verifying your phone number" : val;
                }
                catch
                {
                    return "There was a problem verifying your phone number";
                }
            }
        }

        public string FuiErrorSessionExpired
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_session_expired", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "This code is no longer valid" : val;
                }
                catch
                {
                    return "This code is no longer valid";
                }
            }
        }

        public string FuiSignInWithPhoneNumber
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sign_in_with_phone_number", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Sign in with phone number" : val;
                }
                catch
                {
                    return "Sign in with phone number";
                }
            }
        }

        public string FuiAutoVerified
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_auto_verified", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Phone number automatically verified" : val;
                }
                catch
                {
                    return "Phone number automatically verified";
                }
            }
        }

        public string FuiResendCode
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_resend_code", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Resend Code" : val;
                }
                catch
                {
                    return "Resend Code";
                }
            }
        }

        public string FuiVerifyPhoneNumber
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_verify_phone_number", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Verify Phone Number" : val;
                }
                catch
                {
                    return "Verify Phone Number";
                }
            }
        }

        public string FuiSmsTermsOfService
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sms_terms_of_service", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "By tapping â€œ%1$sâ€\u009D, an SMS may be sent. Message & data rates may apply." : val;
                }
                catch
                {
                    return "By tapping â€œ%1$sâ€\u009D, an SMS may be sent. Message & data rates may apply.";
                }
            }
        }

        public string FuiSmsTermsOfServiceAndPrivacyPolicyExtended
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_sms_terms_of_service_and_privacy_policy_extended", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "By tapping â€œ%1$sâ€\u009D, you are indicating that you accept our %2$s and %3$s. An SMS may be sent. Message & data rates may apply." : val;
                }
                catch
                {
                    return "By tapping â€œ%1$sâ€\u009D, you are indicating that you accept our %2$s and %3$s. An SMS may be sent. Message & data rates may apply.";
                }
            }
        }

        public string FuiErrorWeakPasswordOne
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_weak_password_one", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Password not strong enough. Use at least %1$d character and a mix of letters and numbers" : val;
                }
                catch
                {
                    return "Password not strong enough. Use at least %1$d character and a mix of letters and numbers";
                }
            }
        }

        public string FuiErrorWeakPasswordOther
        {
            get
            {
                try
                {
                    var val = this.ResourceManager.GetString("fui_error_weak_password_other", resourceCulture);
                    return string.IsNullOrWhiteSpace(val) ? "Password not strong enough. Use at least %1$d characters and a mix of letters and numbers" : val;
                }
                catch
                {
                    return "Password not strong enough. Use at least %1$d characters and a mix of letters and numbers";
                }
            }
        }

        public string FuiErrorWeakPasswordWithCount(int count)
        {
            string pluralKey;
            if (count == 1)
            {
                pluralKey = "fui_error_weak_password_one";
            }
            else if (count < 5)
            {
                pluralKey = "fui_error_weak_password_few";
            }
            else
            {
                pluralKey = "fui_error_weak_password_other";
            }

            var formatted = this.ResourceManager.GetString(pluralKey, resourceCulture);
            if (!string.IsNullOrWhiteSpace(formatted))
            {
                // The texts mark the count positionally, as %1$d.
                return string.Format(formatted.Replace("%1$d", "{0}"), count);
            }
            
            return string.Format(FuiErrorWeakPasswordOther.Replace("%1$d", "{0}"), count);
        }
    }
}
