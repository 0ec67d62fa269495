namespace USB_Control_Panel.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("USB_Control_Panel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Icon Forms => (global::System.Drawing.Icon)ResourceManager.GetObject("Forms", resourceCulture);
        internal static global::System.Drawing.Bitmap Logo => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Logo", resourceCulture);
        internal static global::System.Drawing.Bitmap ON => (global::System.Drawing.Bitmap)ResourceManager.GetObject("ON", resourceCulture);
        internal static global::System.Drawing.Bitmap OFF => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OFF", resourceCulture);
        internal static global::System.Drawing.Bitmap redLight => (global::System.Drawing.Bitmap)ResourceManager.GetObject("redLight", resourceCulture);
        internal static global::System.Drawing.Bitmap blueLight => (global::System.Drawing.Bitmap)ResourceManager.GetObject("blueLight", resourceCulture);
        internal static global::System.Drawing.Bitmap PictureStart => (global::System.Drawing.Bitmap)ResourceManager.GetObject("PictureStart", resourceCulture);
        internal static global::System.Drawing.Bitmap PictureStop => (global::System.Drawing.Bitmap)ResourceManager.GetObject("PictureStop", resourceCulture);
        internal static global::System.Drawing.Bitmap Query => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Query", resourceCulture);
        internal static global::System.Drawing.Bitmap SetT => (global::System.Drawing.Bitmap)ResourceManager.GetObject("SetT", resourceCulture);
        internal static global::System.Drawing.Bitmap Save => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Save", resourceCulture);
        internal static global::System.Drawing.Bitmap Clear => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Clear", resourceCulture);
        internal static global::System.Drawing.Bitmap ReadLog => (global::System.Drawing.Bitmap)ResourceManager.GetObject("ReadLog", resourceCulture);
        internal static global::System.Drawing.Bitmap Reset1 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Reset1", resourceCulture);
        internal static global::System.Drawing.Bitmap help1 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("help1", resourceCulture);
        internal static global::System.Drawing.Bitmap Browse => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Browse", resourceCulture);
        internal static global::System.Drawing.Bitmap warning => (global::System.Drawing.Bitmap)ResourceManager.GetObject("warning", resourceCulture);
    }
}
