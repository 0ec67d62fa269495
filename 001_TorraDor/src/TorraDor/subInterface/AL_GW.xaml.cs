/*
 * A modal dialog that edits one decimal value and an on/off flag, then stores them in
 * EMCWorkParameters. The constructor fills an AL_GViewModel and the checkbox. OK validates the
 * value, writes newValueEMC, and writes either newAlcStatusEMC or newAgcStatusEMC depending on
 * isAlc, then returns true. Cancel returns false and writes nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TorraDor.acquireData;

namespace TorraDor.subInterface
{
    /// <summary>
    /// AL_GW.xaml 的交互逻辑
    /// </summary>
    public partial class AL_GW : Window
    {
        private AL_GViewModel vm;
        public bool enable = false;
        /// <summary>
        /// Chooses which EMCWorkParameters status OK writes; it defaults to true, so a caller that
        /// wants the other one sets it to false before showing the dialog.
        /// </summary>
        public bool isAlc = true;


        public AL_GW(string title, string value, string unit, string enableContent,bool enable)
        {
            InitializeComponent();

            vm = new AL_GViewModel();
            DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;

            vm.TitleContent = title;
            vm.UnitContent = unit;

            checkbtn.IsChecked = enable;
            vm.Value = value;
            vm.EnableContent = enableContent;

            // Called directly so the enable field matches the initial checkbox state even if no
            // Checked event has run.
            checkbtn_Checked(null, null);

        }


        private void cancle_btn_clicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void Ok_btn_clicked(object sender, RoutedEventArgs e)
        {
            // Value must parse as a decimal in the current culture; other text is refused and the
            // dialog stays open.
            if (!decimal.TryParse(vm.Value, out _))
            {
                ErrorDeal.Error = "Input format is incorrect";
                return;
            }
            EMCWorkParameters.newValueEMC = Convert.ToDecimal(vm.Value);
            enable = (bool)checkbtn.IsChecked;

            EMCWorkParameters.ALCorAGC = isAlc;
            if (EMCWorkParameters.ALCorAGC) EMCWorkParameters.newAlcStatusEMC = enable;
            else EMCWorkParameters.newAgcStatusEMC = enable;
            DialogResult = true;
            this.Close();
        }

        private void checkbtn_Checked(object sender, RoutedEventArgs e)
        {
            // GetValueOrDefault treats an indeterminate (null) state as unchecked.
            if (checkbtn.IsChecked.GetValueOrDefault())
            {
                enable = true;
            }
            else
            {
                enable = false;
            }
        }
    }
}
