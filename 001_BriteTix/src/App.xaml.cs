using System.Windows;

namespace BriteTix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private App()
        {
            CLocalize CurrentName = CLocalize.getInstance();

            System.Threading.Thread.CurrentThread.CurrentUICulture = CurrentName.getCulture();
        }
    }
}
