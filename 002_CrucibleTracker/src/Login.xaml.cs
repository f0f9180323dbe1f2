using System.Windows;

namespace CrucibleTracker
{
    /// <summary>
    /// The sign-in window; App hides it once a user is signed in.
    /// </summary>
    public partial class Login : Window
    {
        public Login()
        {
            InitializeComponent();
        }
    }
}
