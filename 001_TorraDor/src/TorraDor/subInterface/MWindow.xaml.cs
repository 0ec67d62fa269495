using System;
using System.Windows;

namespace TorraDor.subInterface
{
    /// <summary>
    /// code-behind file of window MWindow.xaml.
    /// </summary>
    public partial class MWindow : Window
    {
        MViewModel vm;
        /// <summary>
        /// A single message dialog. The three Handle methods set the text and colour and then show
        /// this same instance.
        /// </summary>
        public MWindow()
        {
            InitializeComponent();
            vm = new MViewModel();
            this.DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;

        }
        #region Event
        /// <summary>
        /// error handle
        /// </summary>
        /// <param name="message">error message</param>
        public void ErrorHandEvent(string message)
        {
            // Dispatched so worker threads can raise errors. ShowDialog blocks the caller until
            // the dialog is dismissed; a window already shown only takes the new message.
            this.Dispatcher.Invoke(new Action(() =>
            {
                vm.Message = message;
                vm.Color = "Red";
                // Centres on the window stored in SystemPrameters. For example, left 100, width
                // 800 and dialog width 420 give 100 + (800 − 420) / 2 = 290.
                this.Left = SystemPrameters.CurrentWindowLeft + (SystemPrameters.CurrentWindowWidth - this.Width) / 2;
                this.Top = SystemPrameters.CurrentWindowTop + (SystemPrameters.CurrentWindowHeight - this.Height) / 2;
                if (!IsVisible) ShowDialog();
            }));
        }

        /// <summary>
        /// error handle2
        /// </summary>
        /// <param name="message">error message</param>
        public void ErrorHandEvent2(string message)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                vm.Message = message;
                vm.Color = "Red";
                this.Left = SystemPrameters.CurrentWindowLeft + (SystemPrameters.CurrentWindowWidth - this.Width) / 2;
                this.Top = SystemPrameters.CurrentWindowTop + (SystemPrameters.CurrentWindowHeight - this.Height) / 2;
                // Show returns at once, so the caller keeps running while the message is
                // displayed.
                Show();
            }));
        }

        /// <summary>
        /// Info handle
        /// </summary>
        /// <param name="message">Info string</param>
        public void InfoHandEvent(string message)
        {
            // Not dispatched, so it must be called on the UI thread. The position is not
            // recomputed and keeps the last placement.
            vm.Message = message;
            vm.Color = "Black";
            if (!IsVisible) ShowDialog();
        }

        /// <summary>
        /// "Ok"方式显示
        /// </summary>
        /// <param name="message"></param>
        public void SuccessHandEvent(string message)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                vm.Message = message;
                vm.Color = "Blue";
                this.Left = SystemPrameters.CurrentWindowLeft + (SystemPrameters.CurrentWindowWidth - this.Width) / 2;
                this.Top = SystemPrameters.CurrentWindowTop + (SystemPrameters.CurrentWindowHeight - this.Height) / 2;
                if (!IsVisible) ShowDialog();
            }));
        }

        /// <summary>
        /// closing event
        /// </summary>
        /// <param name="e">event argument</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled and the window is hidden, because a closed Window cannot be
            // shown again and the instance is reused.
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Ok button clicked event
        /// </summary>
        /// <param name="sender">OBJECT</param>
        /// <param name="e">event argument</param>
        private void Ok_btn_clicked(object sender, RoutedEventArgs e)
        {
            Hide();
        }
        #endregion
    }


    /// <summary>
    /// DataContext of the MWindow.xaml window
    /// </summary>
    class MViewModel : ObeservableObject
    {
        private string version;
        /// <summary>
        /// version of software
        /// </summary>
        public string Version {
            get
            { return version; }
            set
            {
                version = value;
                RaisePropertyChanged("Version");
            }
        }

        private string sofwareName;
        /// <summary>
        /// name of software
        /// </summary>
        public string SofwareName {
            get
            { return sofwareName; }
            set
            {
                sofwareName = value;
                RaisePropertyChanged("SofwareName");
            }
        }

        private string softWareIconPath;
        /// <summary>
        /// path of window icon
        /// </summary>
        public string SoftwareIconPath {
            get
            { return softWareIconPath; }
            set
            {
                softWareIconPath = value;
                RaisePropertyChanged("SoftwareIconPath");
            }
        }

        private string openFileImagePath;
        /// <summary>
        /// path of image, "open file
        /// </summary>
        public string OpenFileImagePath {
            get
            { return openFileImagePath; }
            set
            {
                openFileImagePath = value;
                RaisePropertyChanged("OpenFileImagePath");
            }
        }

        private string message;
        /// <summary>
        /// message of project, error or info;
        /// </summary>
        public string Message {
            get
            { return message; }
            set
            {
                message = value;
                RaisePropertyChanged("Message");
            }
        }

        private string color;
        /// <summary>
        /// color of message;
        /// </summary>
        public string Color {
            // A colour name such as "Red", "Black" or "Blue", turned into a brush by the
            // Foreground binding.
            get
            {
                return color;
            }
            set
            {
                color = value;
                RaisePropertyChanged("Color");
            }
        }
    }
}
