/*
 * Static values read directly by the rest of the program: the name and version shown to the user,
 * the baud rates offered, the connected device's fields, the last window geometry and the image
 * file paths.
 */
namespace TorraDor
{
    /// <summary>
    /// Program identity, the connected device's identity fields and the image paths. The paths
    /// start with "./" so that the windows in subInterface, which put "." before them, reach the
    /// same resources/pictures folder.
    /// </summary>
    public static class SystemPrameters
    {
        /// <summary>
        /// These are public mutable fields, not constants, so any code can change them at run time.
        /// </summary>
        public static string SoftName = "EMC Amplifier Control Panel";
        public static string Version = "06/2024 v1.01";
        public static string Manufacture = "GALRETRO";
        public static string DeviceStr = "REMC";
        public static string[] Baudrates = { "9600", "115200" };
        /// <summary>
        /// Starts null, so index it only after something has assigned it.
        /// </summary>
        public static string[] CurrentDeviceInfos;
        /// <summary>
        /// Window position and size as doubles, 0 until something stores them.
        /// </summary>
        public static double CurrentWindowWidth, CurrentWindowHeight, CurrentWindowLeft, CurrentWindowTop;

        /// <summary>
        /// Every path shares the same "./resources/pictures/" prefix, so moving the folder means
        /// changing each line; field names such as RefreshImgaePath, AttenImgaPath and
        /// DownalodImagePath must be spelled as they stand.
        /// </summary>
        public static string LogoPath = "./resources/pictures/Logo.png";
        public static string DeviceImagePath = "./resources/pictures/Device.png";
        public static string SettingImagePath = "./resources/pictures/Setting.png";
        public static string SoftIconPath = "./resources/pictures/SoftIcon.png";
        public static string FileImagePath = "./resources/pictures/File.png";
        public static string WindowImagePath = "./resources/pictures/Window.png";
        public static string OpenFileImagePath = "./resources/pictures/OpenFile.png";
        public static string HelpImagePath = "./resources/pictures/Help.png";
        public static string RefreshImgaePath = "./resources/pictures/Refresh.png";
        public static string RfOnImagePath = "./resources/pictures/RfOn.png";
        public static string RfOffImagePath = "./resources/pictures/RfOff.png";
        public static string RFdisableImagePath = "./resources/pictures/RfDisable.png";
        public static string LedOffImagePath = "./resources/pictures/LedOff.png";
        public static string BlueLightImagePath = "./resources/pictures/BlueLight.png";
        public static string RedLightImagePath = "./resources/pictures/RedLight.png";
        public static string ClearImagePath = "./resources/pictures/Clear.png";
        public static string SaveImagePath = "./resources/pictures/Save.png";
        public static string FreqImagePath = "./resources/pictures/Freq.png";
        public static string AttenImgaPath = "./resources/pictures/Atten.png";
        public static string LockImagePath = "./resources/pictures/Lock.png";
        public static string WarningImagePath = "./resources/pictures/Warning.png";
        public static string DownalodImagePath = "./resources/pictures/Download.png";
    }
}
