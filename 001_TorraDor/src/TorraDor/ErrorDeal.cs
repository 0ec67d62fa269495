namespace TorraDor
{
    /// <summary>
    /// Messages for the user: setting Error, Error2 or Success raises the matching event, which
    /// MainWindow wires to the one message window.
    /// </summary>
    public static class ErrorDeal
    {
        public delegate void ErrorEventHandler(string message);
        public delegate void SuccessEventHandler(string message);
        public static event ErrorEventHandler errorChanged;
        public static event ErrorEventHandler errorChangedShow;
        public static event SuccessEventHandler successChanged;

        public static string Error { set { errorChanged?.Invoke(value); } }
        public static string Error2 { set { errorChangedShow?.Invoke(value); } }
        public static string Success { set { successChanged?.Invoke(value); } }
    }
}
