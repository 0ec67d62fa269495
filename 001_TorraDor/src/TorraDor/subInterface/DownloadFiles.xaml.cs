/*
 * Lets the user save a file shipped with the program by clicking a hyperlink whose text is the
 * file name. A folder dialog picks the destination, and the file is copied there from the current
 * directory.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using IO = System.IO;
using TorraDor.acquireData;

namespace TorraDor.subInterface
{
    /// <summary>
    /// DownloadFiles.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadFiles : Window
    {
        public DownloadFiles()
        {
            InitializeComponent();

            DownLoadFileViewModel vm = new DownLoadFileViewModel();
            DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {           
            Hyperlink hyperlink = sender as Hyperlink;
            string fileName = string.Empty;
            if (hyperlink != null)
            {
                // The name is the concatenated text of the hyperlink's Run elements, so a link
                // reading "a.pdf" yields "a.pdf"; other inline types add nothing.
                foreach (Inline inline in hyperlink.Inlines)
                {
                    Run run = inline as Run;
                    if (run != null)
                    {
                        fileName += run.Text;
                    }                    
                }
                Console.WriteLine(fileName);
            }                    

            FolderBrowserDialog folder = new FolderBrowserDialog();
            if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Resolved against Environment.CurrentDirectory, which can differ from the
                // program's folder if the process was started elsewhere.
                string path = IO.Path.GetFullPath(IO.Path.Combine(Environment.CurrentDirectory,fileName));
                try
                {
                    // Copy overwrites an existing file of the same name; a missing source, an
                    // empty name or a denied write all land in the catch.
                    IO.File.Copy(path, folder.SelectedPath + "\\" + fileName, true);
                    ErrorDeal.Success = "Save Complete!";
                } 
                catch 
                {
                    ErrorDeal.Error = "Save Failure!";
                }            
            }
        }
    }
}
