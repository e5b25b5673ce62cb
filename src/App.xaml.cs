namespace ReunionLauncher;

public partial class App : System.Windows.Application
{
}
