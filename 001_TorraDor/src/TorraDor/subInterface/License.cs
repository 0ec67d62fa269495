/*
 * Collects a 28-character license in four boxes of seven letters or digits and writes it to a
 * device over a serial port. The text-input, paste and text-changed handlers together keep each
 * box cleaned and capped at seven characters, and spread a pasted license of 28 or more characters
 * over all four boxes. The _isUpdating and _ispastred flags carry state between those handlers.
 * The Enter button joins the parts with dashes, sends them over the selected port and reports the
 * outcome through ErrorDeal.
 */
using TorraDor.acquireData;
using Microsoft.Win32;
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraDor.subInterface
{
    /// <summary>
    /// License.xaml 的交互逻辑
    /// </summary>
    public partial class License : Window
    {
        /// <summary>
        /// Set around programmatic Text changes so OnLicensePartTextChanged returns at once instead
        /// of reprocessing them.
        /// </summary>
        bool _isUpdating = false;
        /// <summary>
        /// Set by the paste handler for a long paste and cleared by the next TextChanged, which
        /// then splits pastedText instead of the box's own text.
        /// </summary>
        bool _ispastred = false;
        SerialPort sp;

        string Lic_rec_str = "";
        string pastedText;
        public License()
        {
            InitializeComponent();

            // 获取所有可用的串口名称
            string[] ports = SerialPort.GetPortNames();

            // 将串口名称添加到ComboBox中
            foreach (string port in ports)
            {
                ComPortComboBox.Items.Add(port);
            }
            // 默认选中第一个串口
            if (ports.Length > 0) ComPortComboBox.Text = ports[0];
        }

        private void Bt_Enter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OnLicensePartTextChanged caps every box at seven characters, so a total of 28
                // means all four are full.
                if (LicensePart1.Text.Length + LicensePart2.Text.Length + LicensePart3.Text.Length + LicensePart4.Text.Length == 28)
                {
                    // Sends, for example, EMC:SetLic ABCDEFG-HIJKLMN-OPQRSTU-VWXYZ12; at 115200
                    // baud on the port shown in the combo box; only an exact reply of Successful
                    // counts as success.
                    Lic_rec_str = SignalProcesser.sendOrderUSB(ComPortComboBox.Text, 115200, "EMC:SetLic " + LicensePart1.Text + "-" + LicensePart2.Text + "-" + LicensePart3.Text + "-" + LicensePart4.Text + ";");
                    if (Lic_rec_str == "Successful")
                    {
                        ErrorDeal.Success = "Set Successful!";
                    }
                    else
                    {
                        ErrorDeal.Error2 = "Set Failed!";
                    }
                }
                else
                {
                    ErrorDeal.Error = "The license is wrong! Please check and input again!";
                }
            }
            catch (Exception ex)
            {
                ErrorDeal.Error = ex.ToString();
            }
        }

        private void OnLicensePartPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // 屏蔽非大小写 数字输入
            e.Handled = e.Text.Any(c => !char.IsLetterOrDigit(c));
        }

        private void OnLicensePartPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (!(sender is TextBox textBox)) return;

            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                // 获取粘贴的文本
                pastedText = e.DataObject.GetData(typeof(string)) as string ?? "";

                // Pasted text is reduced to letters and digits first, so a license pasted with
                // dashes or spaces still counts as 28 characters.
                var pastedclearText = new string(pastedText.Where(char.IsLetterOrDigit).ToArray());

                // 当粘贴内容超过最大长度时，直接替换整个文本框
                if (pastedclearText.Length >= 28)
                {
                    // Puts the whole cleaned paste into this box and flags it; the TextChanged
                    // this raises caps the box, then spreads the first 28 characters across all
                    // four.
                    textBox.Text = pastedclearText;
                    pastedText = pastedclearText;
                    _ispastred = true;
                }
                else
                {
                    // 获取还能输入的最大字符数
                    string clearText = pastedclearText.Length > 7 ? pastedclearText.Substring(0, 7) : pastedclearText;

                    // 取消事件
                    e.CancelCommand();

                    // 手动插入文本
                    var caretIndex = textBox.CaretIndex;
                    // Shorter pastes replace the default paste: up to seven cleaned characters are
                    // inserted at the caret and the result is cut to seven. For box AB with the
                    // caret at 1, pasting x-yz gives AxyzB with the caret at 4.
                    var newText = textBox.Text.Insert(caretIndex, clearText);

                    // 过滤非字母数字字符并限制长度
                    newText = new string(newText.Where(char.IsLetterOrDigit).ToArray());
                    if (newText.Length > 7) newText = newText.Substring(0, 7);

                    // 更新文本框
                    _isUpdating = true;
                    textBox.Text = newText;
                    textBox.CaretIndex = caretIndex + clearText.Length;
                    _isUpdating = false;
                }
            }
            else
            {
                pastedText = e.DataObject.GetData(typeof(string)) as string ?? "";
                e.CancelCommand();
            }
        }

        private void OnLicensePartTextChanged(object sender, TextChangedEventArgs e)
        {
            string text = "";
            // Skips changes made by this class's own updates, which would otherwise recurse.
            if (_isUpdating) return;
            if (!(sender is TextBox textBox)) return;

            // 过滤非字母数字字符并限制长度
            var cleanText = new string(textBox.Text.Where(char.IsLetterOrDigit).ToArray());
            if (cleanText.Length > 7)
            {
                cleanText = cleanText.Substring(0, 7);
            }

            // 当内容被截断时同步更新文本框
            if (cleanText != textBox.Text)
            {
                _isUpdating = true;
                var caretIndex = textBox.CaretIndex;
                textBox.Text = cleanText;
                textBox.CaretIndex = Math.Min(caretIndex, cleanText.Length);
                _isUpdating = false;
            }
            var text1 = LicensePart1.Text ?? "";
            var text2 = LicensePart2.Text ?? "";
            var text3 = LicensePart3.Text ?? "";
            var text4 = LicensePart4.Text ?? "";

            var totalLength = text1.Length + text2.Length + text3.Length + text4.Length;
            if (_ispastred)
            {
                text = new string(pastedText.Where(char.IsLetterOrDigit).ToArray());
                _ispastred = false;
            }
            else
            {
                text = new string(textBox.Text.Where(char.IsLetterOrDigit).ToArray());
            }
            // For a 30-character paste, characters 0–6, 7–13, 14–20 and 21–27 fill the four boxes
            // and the last two are dropped.
            if (text.Length >= 28)
            {
                // 提取前28个字符并拆分到文本框
                var allText = text.Substring(0, 28);
                var parts = new[]
                {
                allText.Substring(0, 7),
                allText.Substring(7, 7),
                allText.Substring(14, 7),
                allText.Substring(21, 7)
            };

                // 更新文本框（防止二次触发事件）
                _isUpdating = true;
                try
                {
                    LicensePart1.Text = parts[0];
                    LicensePart2.Text = parts[1];
                    LicensePart3.Text = parts[2];
                    LicensePart4.Text = parts[3];
                }
                finally
                {
                    _isUpdating = false;
                }
            }

        }


        private void Bt_Clean_Click(object sender, RoutedEventArgs e)
        {
            // Each assignment raises TextChanged, which finds nothing to clean in an empty box and
            // leaves the other boxes unchanged.
            LicensePart1.Text = "";
            LicensePart2.Text = "";
            LicensePart3.Text = "";
            LicensePart4.Text = "";
        }
    }

}
