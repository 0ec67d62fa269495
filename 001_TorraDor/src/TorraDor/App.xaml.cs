using System.Windows;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace TorraDor
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
