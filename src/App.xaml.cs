/*
 * Merges the English resource dictionary into the application's resources when the application
 * starts.
 */
using System;
using System.Windows.Threading;
using System.IO.Pipes;
using System.Security.Principal;
using System.Windows;
namespace PelveTro
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.Startup += new StartupEventHandler(App_Startup);
          
        }  

        private void App_Startup(object sender, StartupEventArgs e)
        {
            string source = "Resources/en-US.xaml";
            Uri url = new Uri(source, UriKind.RelativeOrAbsolute);
            // Added at startup, before any window exists, so resources looked up from this
            // dictionary can be found when windows load.
            Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = url });           
        }
    }
}
