/*
 * Holds the bindable text for a dialog that edits one numeric value: its title, its unit and the
 * value itself, plus the program's name, version, icon paths and a message with its colour. Each
 * setter stores the new text and then raises a change notification carrying the exact property
 * name, so bound controls reread it.
 */
namespace TorraDor.subInterface
{
    /// <summary>
    /// 频率衰减设置模块的绑定属性
    /// </summary>
    internal class FASettingViewModel:ObeservableObject
    {
        private string version;
        private string sofwareName;
        private string softWareIconPath;
        private string openFileImagePath;
        private string message;//提示
        private string color;//提示的颜色



        /// <summary>
        /// Kept as text so the bound box accepts anything typed; the dialog's OK handler checks
        /// that it parses as a decimal.
        /// </summary>
        private string value;
        private string unitContent;
        private string titleContent;

        public string Version
        {
            get { return version; }
            set { version = value; RaisePropertyChanged("Version"); }
        }

        public string SofwareName
        {
            get { return sofwareName; }
            set { sofwareName = value; RaisePropertyChanged("SofwareName"); }
        }
        public string SoftwareIconPath
        {
            get { return softWareIconPath; }
            set { softWareIconPath = value; RaisePropertyChanged("SoftwareIconPath"); }
        }
        public string OpenFileImagePath
        {
            get { return openFileImagePath; }
            set { openFileImagePath = value; RaisePropertyChanged("OpenFileImagePath"); }
        }
        public string Message
        {
            get { return message; }
            set { message = value; RaisePropertyChanged("Message"); }
        }

        public string Color
        {
            get { return color; }
            set { color = value; RaisePropertyChanged("Color"); }
        }


        public string Value
        {
            get { return value; }
            // Inside a setter, the implicit value parameter hides the field of the same name, so
            // this.value is needed here; the getter above has no such parameter and returns the
            // field.
            set { this.value = value; RaisePropertyChanged("Value"); }
        }

        public string UnitContent
        {
            get { return unitContent; }
            set { unitContent = value; RaisePropertyChanged("UnitContent"); }
        }

        public string TitleContent
        {
            get { return titleContent; }
            set { titleContent = value; RaisePropertyChanged("TitleContent"); }
        }
    }
}
