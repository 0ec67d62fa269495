/*
 * Sends every file under a folder named "private" to an HMI screen over a serial port, using
 * native calls in DownLoadHMI.dll, and sets CBUS outputs through ft232Ctl before and after the
 * transfer. The update click reads the port, baud rate and folder from the window. It then starts
 * a ticker task that nudges the progress bar and awaits PerformDownload on a worker thread. The
 * worker and the ticker share update_result and connect_result, so the bar only creeps forward
 * while the connection and every download so far have succeeded. After a successful download, the
 * handler restarts and disconnects the HMI, then switches the CBUS pins in a fixed order.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Markup;
using TorraDor.acquireData;
using System.Windows.Media.Converters;
using System.Windows.Threading;
using Control = System.Windows.Controls.Control;
using DragEventArgs = System.Windows.DragEventArgs;
using DataFormats = System.Windows.DataFormats;

namespace TorraDor.subInterface
{
    /// <summary>
    /// UpdateScreen.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateScreen : Window
    {
        private UpdateScreenModel updateScreenModel;
        private string[] _filesPath = null;
        private int _baudrate = 0;
        private bool update_result = true;
        private int restart_result = 0;
        private int connect_result = 0;
        private char[] _com = null;

        /// <summary>
        /// Passed unchanged to both ConnectHMI and DownLoadHMI.
        /// </summary>
        private readonly int _CRC = 1;
        /// <summary>
        /// These buffers are handed to DownLoadHMI for every file; the managed code never reads
        /// them back.
        /// </summary>
        private readonly double[] _time = new double[1024];
        private readonly long[] _fileSize = new long[1024];

        /// <summary>
        /// These single-element pin and level arrays are passed in pairs to ft232Ctl.setCBUSxOut.
        /// </summary>
        private readonly int[] _CBus0 = new int[1] { 0 };
        private readonly bool[] _cbusHLevel = new bool[] { true };
        private readonly bool[] _cbusLLevel = new bool[1] { false };
        private readonly int[] _CBus2 = new int[] { 2 };
        private CancellationTokenSource _cts;
        private IProgress<bool> _downloadProgress;

        public UpdateScreen()
        {
            InitializeComponent();
            this.updateScreenModel = new UpdateScreenModel();
            this.updateScreenModel.OpenFileImagePath = "../resources/pictures/Browse.png";
            // The COM list is filled from the ports present when the window opens, with the first
            // one preselected, and the baud rate defaults to 921600.
            string[] allport = SerialPort.GetPortNames();
            foreach (string item in allport)
            {
                cb_com.Items.Add(item);
            }
            if (allport.Length != 0)
                cb_com.Text = allport[0];
            cb_baudrate.Text = "921600";
        }
        protected override void OnClosed(EventArgs e)
        {
            // Stops the ticker so it no longer reports to a closed window.
            _cts?.Cancel();
            base.OnClosed(e);
        }
        private async void Bt_updateScreen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the last path segment is compared, with any extension removed:
                // "D:\img\private" passes, while "D:\img\private\" yields an empty name and is
                // rejected.
                if (Path.GetFileNameWithoutExtension(tb_files.Text) == "private")
                {
        
                    ft232Ctl.setCbusAsIOmode();
                    ft232Ctl.setCBUSxOut(_CBus0, _cbusHLevel);
                    _filesPath = Directory.GetFiles(tb_files.Text, "*.*", SearchOption.AllDirectories);
                    _baudrate = int.Parse(cb_baudrate.Text);
                    // The native code reads the port name and paths as C strings, so each ends in
                    // '\0'.
                    _com = (cb_com.Text + "\0").ToCharArray();
                    update_result = true;
                    // Progress is built on the UI thread, so its callbacks run there and may touch
                    // pb_load. A false report adds one step, up to 2000, and true fills the bar.
                    _downloadProgress = new Progress<bool>(isComplete =>
                    {
                        if (isComplete)
                        {
                            pb_load.Value = pb_load.Maximum;
                        }
                        else
                        {
                            if (pb_load.Value < 2000 && update_result && connect_result == 1)
                                pb_load.Value++;
                        }
                    });
                    // A new update starts from an empty bar, without the last run's connect result.
                    pb_load.Value = 0;
                    connect_result = 0;
                    StartProgressBarSimulation();
                    Bt_updateScreen.IsEnabled = false;
                    // The native calls block, so they run on a worker thread; an exception thrown
                    // there resurfaces at this await and reaches the catch below.
                    await Task.Run(() => PerformDownload());
                    if (!update_result)
                    {
                        ErrorDeal.Error2 = "Update Failed!";
                        pb_load.Value = 0;
                    }
                    else
                    {
                        _downloadProgress.Report(true);
                        // A return value of 0 means the restart failed: the ticker stops and the bar
                        // is reset to 0.
                        restart_result = HmiNativeMethods.RestartHMIC(_com);
                        if (restart_result == 0)
                        {
                            ErrorDeal.Error2 = "Restart HMI Failed!";
                            _cts.Cancel();
                            pb_load.Value = 0;
                        }
                        else
                        {
                            // Each step is separated by a 100 ms wait on the UI thread: pin 0 goes
                            // low, then pin 2 is driven high and back low.
                            Thread.Sleep(100);
                            HmiNativeMethods.DisconnectHMI(_com);
                            ft232Ctl.setCBUSxOut(_CBus0, _cbusLLevel);
                            Thread.Sleep(100);
                            ft232Ctl.setCBUSxOut(_CBus2, _cbusHLevel);
                            Thread.Sleep(100);
                            ft232Ctl.setCBUSxOut(_CBus2, _cbusLLevel);
                            ErrorDeal.Success = "Update Successful!";
                        }
                    }
                    Bt_updateScreen.IsEnabled = true;

                }
                else
                {
                    ErrorDeal.Error2 = "Please select the correct file!";
                }
            }
            catch (Exception ex)
            {
                // This also catches a bad baud-rate text from int.Parse or an unreadable folder.
                // The button is re-enabled here because the normal path's re-enable is skipped.
                ErrorDeal.Error = ex.ToString();
                Bt_updateScreen.IsEnabled = true;
            }

        }
        private void PerformDownload()
        {
            // A return of 1 means connected; any other value marks the update failed without
            // sending files, and the ticker's guard keeps the bar still.
            connect_result = HmiNativeMethods.ConnectHMI(_baudrate, _CRC, _com);
            if (1 == connect_result)
            {

                foreach (var item in _filesPath)
                {
                    // The loop stops at the first file whose result is not 1, so the later files
                    // are not sent. An empty folder sends nothing and leaves update_result true,
                    // so the restart still runs.
                    if (1 != HmiNativeMethods.DownLoadHMI((item + "\0").ToCharArray(), _com, _baudrate, _CRC, _fileSize, _time))
                    {
                        Console.WriteLine(item);
                        update_result = false;
                        break;
                    }

                    Thread.Sleep(100);
                }

            }
            else
            {
                update_result = false;

            }
        }
        private void StartProgressBarSimulation()
        {
            _cts?.Cancel();
            _cts = new CancellationTokenSource();
            // Ticks every 500 ms until the token is cancelled, which also interrupts the pending
            // delay. A new run cancels the previous ticker first.
            Task.Run(async () =>
            {
                while (!_cts.Token.IsCancellationRequested)
                {
                    // 在后台更新进度条的值
                    await Task.Delay(500, _cts.Token);
                    _downloadProgress?.Report(false);
                }
            }, _cts.Token);

        }
        private void bt_openfile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The dialog result is not checked; the text box takes SelectedPath either way, and
            // the update handler reads it from there.
            var result = dialog.ShowDialog();
            this.tb_files.Text = dialog.SelectedPath;
        }
        private void tb_files_PreviewDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {

                var files = e.Data.GetData(DataFormats.FileDrop) as string[];

                if (files != null && files.Length > 0)
                {

                    // Only the first dropped item is used, and it is expected to be the folder
                    // path.
                    tb_files.Text = files[0];
                }
            }
        }
        private void tb_files_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // The drop is accepted as a copy on entry; DragOver then narrows the effect to file
            // drops only.
            e.Effects = System.Windows.DragDropEffects.Copy;
            e.Handled = true;
        }
        private void tb_files_PreviewDragOver(object sender, DragEventArgs e)
        {
            e.Effects = e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop) ? System.Windows.DragDropEffects.Copy : System.Windows.DragDropEffects.None;
            // Marking the event handled keeps the TextBox's own drag handling from replacing this
            // effect.
            e.Handled = true;
        }
    }    
    class UpdateScreenModel : ObeservableObject
    {
        #region 外观界面图片
        private string _openFileImagePath;                       //选择文件用的图片   
        public string OpenFileImagePath                         //选择文件用的图片
        {
            get => _openFileImagePath;
            set
            {
                _openFileImagePath = value;
                // The change notification lets anything bound to this property pick up the new
                // image path.
                RaisePropertyChanged("OpenFileImagePath");
            }
        }

       
        #endregion
    }
    public class HmiNativeMethods
    {
        /// <summary>
        /// EntryPoint maps the managed name onto the DLL's export, and callers treat a return of 1
        /// as success.
        /// </summary>
        [DllImport("DownLoadHMI.dll", EntryPoint = "DownHMI", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DownLoadHMI(char[] filepath, char[] port, int baudrate, int CRC, long[] filesize, double[] time);
        [DllImport("DownLoadHMI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RestartHMIC(char[] port);
        [DllImport("DownLoadHMI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ConnectHMI(int baudrate, int CRC, char[] port);
        /// <summary>
        /// Called only after a successful restart, just before the CBUS pins are switched.
        /// </summary>
        [DllImport("DownLoadHMI.dll", EntryPoint = "DisConnectHMI", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisconnectHMI(char[] port);
    }
}
