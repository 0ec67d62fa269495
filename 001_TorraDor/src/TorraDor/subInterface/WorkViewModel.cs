/*
 * Holds the text, image paths and colors the work screen binds to. Each one is a property whose
 * setter stores the value and calls RaisePropertyChanged with that property's name. Readings,
 * units, ranges, alarms, identifiers and button colors are all strings, so any number formatting
 * must happen before a value is assigned. The constructor gives six readings and the connect
 * button their starting display, and every other property stays null until set. Records holds the
 * rows of the record list.
 */
using System;
using System.Collections.ObjectModel;

namespace TorraDor.subInterface
{
    internal class WorkViewModel : ObeservableObject
    {
        /// <summary>
        /// ObservableCollection raises change events on add and remove, so rows appended here reach
        /// a bound list without a property notice; replacing the whole collection through the
        /// setter raises none.
        /// </summary>
        public ObservableCollection<Record> Records { get; set; } = new ObservableCollection<Record>();

        public WorkViewModel()
        {
            //续加显示条项
            OutputVSWR = "--";
            Temperature = "--";
            InputPower = "--";
            OutputPower = "--";
            Frequency = "--";
            Attenuation = "--";
            // The connect button starts with the label Connect and a background given as #RRGGBB
            // text, which a binding must turn into a color.
            ConnectText = "Connect";
            ConnectBtnBKColor = "#EAF1F8";
        }

        #region
        /// <summary>
        /// Window title, logo path, icon path and version text have no defaults and are filled in
        /// only by whoever sets them.
        /// </summary>
        private string windowName;
        public string WindowName
        {
            get { return windowName; }
            // Every setter notifies even when the new value equals the old one, and the compiler
            // does not check the name string, so renaming a property means renaming the literal
            // too.
            set { windowName = value; RaisePropertyChanged("WindowName"); }
        }
        private string logoPath;
        public string LogoPath
        {
            get { return logoPath; }
            set { logoPath = value; RaisePropertyChanged("LogoPath"); }
        }
        private string softIcoPath;
        public string SoftIcoPath
        {
            get { return softIcoPath; }
            set { softIcoPath = value; RaisePropertyChanged("SoftIcoPath"); }
        }
        private string version;
        public string Version
        {
            get { return version; }
            set { version = value; RaisePropertyChanged("Version"); }
        }
        #endregion
        /// <summary>
        /// Image paths are plain strings with no default, so an image bound to one shows nothing
        /// until a path is set.
        /// </summary>
        private string rfImagePath;
        public string RfImagePath
        {
            get { return rfImagePath; }
            set { rfImagePath = value; RaisePropertyChanged("RfImagePath"); }
        }
        private string freqImagePath;
        public string FreqImagePath
        {
            get { return freqImagePath; }
            set { freqImagePath = value; RaisePropertyChanged("FreqImagePath"); }
        }
        private string attenuationImagePath;
        public string AttenuationImagePath
        {
            get { return attenuationImagePath; }
            set { attenuationImagePath = value; RaisePropertyChanged("AttenuationImagePath"); }
        }
        private string lockImagePath;
        public string LockImagePath
        {
            get { return lockImagePath; }
            set { lockImagePath = value; RaisePropertyChanged("LockImagePath"); }
        }
        private string ledImagePath;
        public string LedImagePath
        {
            get { return ledImagePath; }
            set { ledImagePath = value; RaisePropertyChanged("LedImagePath"); }
        }
        /// <summary>
        /// Alarm values are stored as strings and passed to the view unchanged; their meaning is up
        /// to whoever assigns them.
        /// </summary>
        private string currentAlarm;
        public string CurrentAlarm
        {
            get { return currentAlarm; }
            set { currentAlarm = value; RaisePropertyChanged("CurrentAlarm"); }
        }
        private string currentImbalancAlarm;
        public string CurrentImbalancAlarm
        {
            get { return currentImbalancAlarm; }
            set { currentImbalancAlarm = value; RaisePropertyChanged("CurrentImbalancAlarm"); }
        }
        private string temperatureAlarm;
        public string TemperatureAlarm
        {
            get { return temperatureAlarm; }
            set { temperatureAlarm = value; RaisePropertyChanged("TemperatureAlarm"); }
        }
        private string inputPowerAlarm;
        public string InputPowerAlarm
        {
            get { return inputPowerAlarm; }
            set { inputPowerAlarm = value; RaisePropertyChanged("InputPowerAlarm"); }
        }
        private string outputVSWRAlarm;
        public string OutputVSWRAlarm
        {
            get { return outputVSWRAlarm; }
            set { outputVSWRAlarm = value; RaisePropertyChanged("OutputVSWRAlarm"); }
        }
        private string generalAlarm;
        public string GeneralAlarm
        {
            get { return generalAlarm; }
            set { generalAlarm = value; RaisePropertyChanged("GeneralAlarm"); }
        }
        /// <summary>
        /// The image paths for the clear, save and help actions also start null.
        /// </summary>
        private string clearImagePath;
        public string ClearImagePath
        {
            get { return clearImagePath; }
            set { clearImagePath = value; RaisePropertyChanged("ClearImagePath"); }
        }
        private string saveImagePath;
        public string SaveImagePath
        {
            get { return saveImagePath; }
            set { saveImagePath = value; RaisePropertyChanged("SaveImagePath"); }
        }
        private string helpImagePath;
        public string HelpImagePath
        {
            get { return helpImagePath; }
            set { helpImagePath = value; RaisePropertyChanged("HelpImagePath"); }
        }        
        /// <summary>
        /// Record holds one row on its own; setting it neither adds it to Records nor changes that
        /// collection.
        /// </summary>
        private Record record;
        public Record Record
        {
            get { return record; }
            set { record = value; RaisePropertyChanged("Record"); }
        }
        /// <summary>
        /// Reading and unit are separate properties, so changing one leaves the other as it was and
        /// each raises its own notice.
        /// </summary>
        private string inputPower;
        public string InputPower
        {
            get { return inputPower; }
            set { inputPower = value; RaisePropertyChanged("InputPower"); }
        }
        private string inputPowerUnit;
        public string InputPowerUnit
        {
            get { return inputPowerUnit; }
            set { inputPowerUnit = value; RaisePropertyChanged("InputPowerUnit"); }
        }
        /// <summary>
        /// OutputVSWR has no matching unit property, unlike the power and temperature readings.
        /// </summary>
        private string outputVSWR;
        public string OutputVSWR
        {
            get { return outputVSWR; }
            set { outputVSWR = value; RaisePropertyChanged("OutputVSWR"); }
        }
        private string outputPowerUnit;
        public string OutputPowerUnit
        {
            get { return outputPowerUnit; }
            set { outputPowerUnit = value; RaisePropertyChanged("OutputPowerUnit"); }
        }
        private string temperature;
        public string Temperature
        {
            get { return temperature; }
            set { temperature = value; RaisePropertyChanged("Temperature"); }
        }
        private string tempUnit;
        public string TempUnit
        {
            get { return tempUnit; }
            set { tempUnit = value; RaisePropertyChanged("TempUnit"); }
        }
        private string outputPower;
        public string OutputPower
        {
            get { return outputPower; }
            set { outputPower = value; RaisePropertyChanged("OutputPower"); }
        }
        private string frequency;
        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; RaisePropertyChanged("Frequency"); }
        }
        /// <summary>
        /// The frequency and attenuation range texts are separate from the readings themselves and
        /// start null.
        /// </summary>
        private string freqRange;
        public string FreqRange
        {
            get { return freqRange; }
            set { freqRange = value; RaisePropertyChanged("FreqRange"); }
        }
        private string attenuation;
        public string Attenuation
        {
            get { return attenuation; }
            set { attenuation = value; RaisePropertyChanged("Attenuation"); }
        }
        private string attenRange;
        public string AttenRange
        {
            get { return attenRange; }
            set { attenRange = value; RaisePropertyChanged("AttenRange"); }
        }
    

        /// <summary>
        /// ALCValue and AGCValue are independent strings; ALC_AGCText and AGC_ALCVisibility further
        /// down are set separately and do not follow them.
        /// </summary>
        private string alcValue;
        public string ALCValue
        {
            get { return alcValue; }
            set { alcValue = value; RaisePropertyChanged("ALCValue"); }
        }
        private string agcValue;
        public string AGCValue
        {
            get { return agcValue; }
            set { agcValue = value; RaisePropertyChanged("AGCValue"); }
        }
        /// <summary>
        /// PN and SN are stored as given, with no format or length check.
        /// </summary>
        private string pn;
        public string PN
        {
            get { return pn; }
            set { pn = value; RaisePropertyChanged("PN"); }
        }
        private string sn;
        public string SN
        {
            get { return sn; }
            set { sn = value; RaisePropertyChanged("SN"); }
        }
        /// <summary>
        /// ControlModel and ControlInfo are plain text, kept until replaced.
        /// </summary>
        private string controlModel;
        public string ControlModel
        {
            get { return controlModel; }
            set { controlModel = value; RaisePropertyChanged("ControlModel"); }
        }
        private string controlInfo;
        public string ControlInfo
        {
            get { return controlInfo; }
            set { controlInfo = value; RaisePropertyChanged("ControlInfo"); }
        }

        private string alc_agcText;
        public string ALC_AGCText
        {
            get { return alc_agcText; }
            set { alc_agcText = value;RaisePropertyChanged("ALC_AGCText"); }
        }
        /// <summary>
        /// The type is a nullable bool, so null is a third state besides true and false that any
        /// binding must handle.
        /// </summary>
        private bool? agc_alcVisibility;
        public bool? AGC_ALCVisibility
        {
            get { return agc_alcVisibility; }
            set { agc_alcVisibility = value;RaisePropertyChanged("AGC_ALCVisibility");}
        }

        /// <summary>
        /// Starts as Connect from the constructor and keeps that label until assigned again.
        /// </summary>
        private string connectText;
        public string ConnectText
        {
            get { return connectText; }
            set { connectText = value;RaisePropertyChanged("ConnectText"); }
        }
        private string connectBtnBKColor;
        public string ConnectBtnBKColor
        {
            get { return connectBtnBKColor; }
            set { connectBtnBKColor = value; RaisePropertyChanged("ConnectBtnBKColor"); }
        }
        /// <summary>
        /// These three button colors start null, unlike the connect button, so a binding sees no
        /// color until one is assigned.
        /// </summary>
        private string outputPowerBtnBKColor;
        public string OutputPowerBtnBKColor
        {
            get { return outputPowerBtnBKColor; }
            set { outputPowerBtnBKColor = value; RaisePropertyChanged("OutputPowerBtnBKColor"); }
        }
        private string inputPowerBtnBKColor;
        public string InputPowerBtnBKColor
        {
            get { return inputPowerBtnBKColor; }
            set { inputPowerBtnBKColor = value; RaisePropertyChanged("InputPowerBtnBKColor"); }
        }
        private string temperatureBtnBKColor;
        public string TemperatureBtnBKColor
        {
            get { return temperatureBtnBKColor; }
            set { temperatureBtnBKColor = value; RaisePropertyChanged("TemperatureBtnBKColor"); }
        }
        
        /// <summary>
        /// Paired label and value strings for the input power and output VSWR displays.
        /// </summary>
        private string inputPWTextBF;
        /// <summary>
        /// The BF pairs have no starting value and are separate from InputPower and OutputVSWR;
        /// setting either side does not update the other.
        /// </summary>
        public string InputPWTextBF
        {
            get { return inputPWTextBF; }
            set { inputPWTextBF = value; RaisePropertyChanged("InputPWTextBF"); }
        }
        private string inputPWValueBF;
        public string InputPWValueBF
        {
            get { return inputPWValueBF; }
            set { inputPWValueBF = value; RaisePropertyChanged("InputPWValueBF"); }
        }
        private string outputVSWRTextBF;
        public string OutputVSWRTextBF
        {
            get { return outputVSWRTextBF; }
            set { outputVSWRTextBF = value; RaisePropertyChanged("OutputVSWRTextBF"); }
        }
        /// <summary>
        /// Like the other BF fields, this raises its own notice only and changes no other property.
        /// </summary>
        private string outputVSWRValueBF;
        public string OutputVSWRValueBF
        {
            get { return outputVSWRValueBF; }
            set { outputVSWRValueBF = value; RaisePropertyChanged("OutputVSWRValueBF"); }
        }
    }
}
