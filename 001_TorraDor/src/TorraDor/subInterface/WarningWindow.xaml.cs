/*
 * Code-behind for a confirmation window that shows a fixed device-update warning and records
 * whether the user chose to continue. The constructor builds a WarningViewModel as DataContext and
 * fills it from SystemPrameters, with "." prepended to each image path.
 */
using System.Windows;

namespace TorraDor.subInterface
{
    /// <summary>
    /// WarningWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WarningWindow : Window
    {
        /// <summary>
        /// This bool hides Window.DialogResult, so callers read this property after the window
        /// closes, and ShowDialog's return value does not reflect it.
        /// </summary>
        public bool DialogResult { get; set; }

        public WarningWindow()
        {
            InitializeComponent();
            WarningViewModel vm = new WarningViewModel();
            DataContext = vm;
            //通用属性
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "."+SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "."+SystemPrameters.OpenFileImagePath;
            vm.WarningImagePath = "."+SystemPrameters.WarningImagePath;
            vm.Message = "This operation will update the device program.The RF Output Port Must Be Terminated with a Load.Do You Want to Continue?";
            
        }

        //继续，窗体继续传出继续
        private void continue_btn_clicked(object sender, RoutedEventArgs e)
        {
            // The value is set before Close so it is in place once the window has closed. Closing
            // the window any other way leaves it at false.
            DialogResult = true;
            this.Close(); 
        }
        //取消，窗体继续传出取消
        private void cancle_btn_clicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
