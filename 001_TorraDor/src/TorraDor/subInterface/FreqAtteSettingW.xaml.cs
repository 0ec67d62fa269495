/*
 * Modal dialog that edits one value shown with a title and unit and, on OK, writes it as a decimal
 * to EMCWorkParameters.newValueEMC. The constructor fills a fresh view model set as DataContext,
 * and the setter methods change its text afterwards. The title picks the handling: Frequency shows
 * a hint and stores the number as typed, and Attenuation rounds it to a half step.
 */
using System.Windows;

namespace TorraDor.subInterface
{
    
    public partial class FreqAtteSettingW : Window
    {
        private FASettingViewModel vm;

        /// <summary>
        /// Hides Window.DialogResult, so setting it does not close the window; each button handler
        /// calls Close itself.
        /// </summary>
        public new bool? DialogResult { get; set; }

        public FreqAtteSettingW(string title, string value, string unit)
        {
            InitializeComponent();

            vm = new FASettingViewModel();

            this.DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;
            vm.TitleContent = title;

            if (vm.TitleContent == "Frequency")
            {
                hintLable.Visibility = Visibility.Visible;
            }

            vm.UnitContent = unit;
            vm.Value = value;
        }

        public void SetTitle(string title)
        {
            vm.TitleContent = title;
        }

        public void setUnit(string unit)
        {
            vm.UnitContent = unit;
        }

        public void SetMessage(string message)
        {
            vm.Message = message;
        }

        public void SetColor(string color)
        {
            vm.Color = color;
        }

        private void Ok_btn_clicked(object sender, RoutedEventArgs e)
        {
            // Text that is not a number is refused and the dialog stays open.
            if (!decimal.TryParse(vm.Value, out _))
            {
                ErrorDeal.Error = "Input format is incorrect";
                return;
            }
            // Any other title stores nothing but still closes with true.
            if (vm.TitleContent == "Frequency")
            {
                EMCWorkParameters.newValueEMC = System.Convert.ToDecimal(vm.Value);
            }
            else if (vm.TitleContent == "Attenuation")
            {
                decimal newValue = new decimal();
                // Rounds to the nearest 0.5: 3.3 gives 6.6, then 7, then 3.5; Math.Round breaks
                // ties to even, so 1.25 gives 2.5, then 2, then 1.0.
                newValue = System.Convert.ToDecimal(vm.Value) * 2;
                newValue = System.Math.Round(newValue);
                newValue = newValue / 2;
                EMCWorkParameters.newValueEMC = newValue;
            }

            this.DialogResult = true;
            this.Close();
        }

        private void cancle_btn_clicked(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
