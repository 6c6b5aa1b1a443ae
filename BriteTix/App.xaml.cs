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
            System.Threading.Thread.CurrentThread.CurrentUICulture = CLocalize.getInstance().getCulture();
        }
    }
}
