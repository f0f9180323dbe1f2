// Stand-in for the Firebase UI sign-in control (the real package is not served; see
// stubs/FirebaseAuth): a plain form that signs in with an e-mail address through
// FirebaseUI.Instance.Client, so AuthStateChanged reaches the program. Its texts come from 003.
using System.Windows;
using System.Windows.Controls;
using Firebase.Auth.UI.Resources;

namespace Firebase.Auth.UI
{
    public class FirebaseUIControl : UserControl
    {
        public FirebaseUIControl()
        {
            var resources = AppResources.Instance;
            var email = new TextBox { Margin = new Thickness(0, 4, 0, 8) };
            var signIn = new Button { Content = resources.FuiSignInWithEmail, Padding = new Thickness(8, 4, 8, 4) };
            signIn.Click += (sender, args) =>
            {
                if (!string.IsNullOrWhiteSpace(email.Text))
                {
                    FirebaseUI.Instance.Client.SignInWithEmail(email.Text);
                }
            };

            var form = new StackPanel { Margin = new Thickness(16) };
            form.Children.Add(new TextBlock { Text = resources.FuiSignInDefault, FontSize = 18, Margin = new Thickness(0, 0, 0, 12) });
            form.Children.Add(new TextBlock { Text = resources.FuiEmailHint });
            form.Children.Add(email);
            form.Children.Add(signIn);
            Content = form;
        }
    }
}
