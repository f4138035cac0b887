/*
 * Runs a modal dialog for editing eight VRF temperature and humidity values that VRFSettingsModel
 * stores for one Revit document. OpenVRFSettings builds the window, whose constructor fills the
 * captions from localized labels. Init then loads the saved model, writes each value into its text
 * box in invariant culture and blocks in ShowDialog. Keystroke and paste handlers limit which
 * characters can enter the boxes. The OK handler parses every box back into the model and saves it
 * only if all eight parse.
 */
using System;
using System.Buffers;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using System.Windows.Input;
using System.Globalization;
using System.Text.RegularExpressions;
using PrivoNo.Settings;
using System.Windows.Interop;
using System.Windows.Forms;
using System.ComponentModel.Design;
using PrivoNo.Resources;


using System.Windows.Markup;
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.Interface.Forms
{
    public partial class CommonParametersVRF : Window
    {
        Document _RevitDocument;

        /// <summary>
        /// Loaded in Init and written back by Button_Click, so it stays null until Init has run.
        /// </summary>
        VRFSettingsModel _SavedSettings;

        public static void OpenVRFSettings(Document document)
        {
            CommonParametersVRF commonParameters = new CommonParametersVRF(document);
            // Init both loads the values and shows the window modally, so this call returns only
            // after the dialog closes.
            commonParameters.Init();
        }
        public CommonParametersVRF(Document document)
        {
            InitializeComponent();
            _RevitDocument = document;
            Title = Labels.VRFSettingsWindow;
            CoolingTitle.Content = Labels.VRFCoolingTitle;
            InsideRoomCoolingInsideTitle.Content = Labels.VRFInsideRoomTitle;
            DryBulbCoolingInsideTitle.Content = Labels.VRFDryBulbTitle;
            WetBulbCoolingInsideTitle.Content = Labels.VRFWetBulbTitle;
            OutsideRoomCoolingTitle.Content = Labels.VRFOutsideRoomTitle;
            DryBulbCoolingOutsideTitle.Content = Labels.VRFDryBulbTitle;
            HumidityCoolingOutsideTitle.Content = Labels.VRFHumidityTitle;
            HeatingTitle.Content = Labels.VRFHeatingTitle;
            InsideRoomHeatingTitle.Content = Labels.VRFInsideRoomTitle;
            DryBulbHeatingInsideTitle.Content = Labels.VRFDryBulbTitle;
            OutsideRoomHeatingTitle.Content = Labels.VRFOutsideRoomTitle;
            DryBulbOutsideRoomHeatingTitle.Content = Labels.VRFDryBulbTitle;
            WetBulbOutsideRoomHeatingTitle.Content = Labels.VRFWetBulbTitle;
            HumidityOutsideRoomHeatingTitle.Content = Labels.VRFHumidityTitle;

        }
        private void Init()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Makes the Revit main window the owner of this WPF window, so the dialog stays above
            // that window while it is open.
            new System.Windows.Interop.WindowInteropHelper(this).Owner = RuntimeSettings.Current.WindowHandle.Handle;

            _SavedSettings = new VRFSettingsModel(_RevitDocument);

            // Invariant culture on both write and parse keeps the decimal separator a dot, which
            // is also the only separator the input filters let through; for example 24.5 shows as
            // "24.5" whatever the system locale.
            coolingDryBulbInBox.Text = _SavedSettings.CoolingDryBulbIn.ToString(CultureInfo.InvariantCulture);
            coolingWetBulbInBox.Text = _SavedSettings.CoolingWetBulbIn.ToString(CultureInfo.InvariantCulture);
            coolingDryBulbOutBox.Text = _SavedSettings.CoolingDryBulbOut.ToString(CultureInfo.InvariantCulture);
            coolingHumidityBox.Text = _SavedSettings.CoolingHumidity.ToString(CultureInfo.InvariantCulture);

            heatingDryBulbInBox.Text = _SavedSettings.HeatingDryBulbIn.ToString(CultureInfo.InvariantCulture);
            heatingDryBulbOutBox.Text = _SavedSettings.HeatingDryBulbOut.ToString(CultureInfo.InvariantCulture);
            heatingWetBulbOutBox.Text = _SavedSettings.HeatingWetBulbOut.ToString(CultureInfo.InvariantCulture);
            heatingHumidityBox.Text = _SavedSettings.HeatingHumidity.ToString(CultureInfo.InvariantCulture);

            ShowDialog();

        }

        /// <summary>
        /// Parsing happens for all eight boxes before Save, so the first unparsable value is
        /// reported and nothing is saved; the dialog stays open.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Keystroke filtering allows text such as "", "-", "1.2.3" or "5-", which double.Parse
            // rejects with a FormatException, which is shown as a warning with only an OK button.
            try
            {
                _SavedSettings.CoolingDryBulbIn = double.Parse(coolingDryBulbInBox.Text, CultureInfo.InvariantCulture);
                _SavedSettings.CoolingWetBulbIn = double.Parse(coolingWetBulbInBox.Text, CultureInfo.InvariantCulture);
                _SavedSettings.CoolingDryBulbOut = double.Parse(coolingDryBulbOutBox.Text, CultureInfo.InvariantCulture);
                _SavedSettings.CoolingHumidity = double.Parse(coolingHumidityBox.Text, CultureInfo.InvariantCulture);

                _SavedSettings.HeatingDryBulbIn = double.Parse(heatingDryBulbInBox.Text, CultureInfo.InvariantCulture);
                _SavedSettings.HeatingDryBulbOut = double.Parse(heatingDryBulbOutBox.Text, CultureInfo.InvariantCulture);
                _SavedSettings.HeatingWetBulbOut = double.Parse(heatingWetBulbOutBox.Text, CultureInfo.InvariantCulture);
                _SavedSettings.HeatingHumidity = double.Parse(heatingHumidityBox.Text, CultureInfo.InvariantCulture);
            }
            catch (FormatException fe)
            {
                WarningWindow.OpenWarningWindow("Неверные данные", fe.Message, fe, WarningMode.NO_CANCEL_WARNING);
                return;
            }

            // Reached only after all eight assignments succeed; after a FormatException, any
            // fields assigned before the failing box are already changed in memory, but nothing is
            // saved unless a later click parses all eight.
            _SavedSettings.Save();

            // Closing ends ShowDialog in Init, which returns control to the caller of
            // OpenVRFSettings.
            Close();

        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The check sees only the newly typed text, not the box contents it produces, and it
            // rejects any character other than digits, dot or minus.
            Regex regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }

        private void NumberValidationTextBoxHumidity(object sender, TextCompositionEventArgs e)
        {
            // Humidity boxes also reject the minus sign, so only digits and a dot get through.
            Regex regex = new Regex("[^0-9.]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Passes the result of IsAllowed through unchanged.
        /// </summary>
        private bool IsTextAllowed(string text, bool isHumidity)
        {
            if (!IsAllowed(text, isHumidity)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Inverts the regex match: a match means at least one disallowed character, so true comes
        /// back only when the text holds allowed characters alone or is empty; for example "12.5"
        /// gives true and "12,5" gives false.
        /// </summary>
        private bool IsAllowed(string text, bool isHumidity)
        {
            Regex regex = null;
            if (!isHumidity) {
                regex = new Regex("[^0-9.-]+");
            } else {
                regex = new Regex("[^0-9.]+");
            }
            bool result = regex.IsMatch(text);
            if (!result) {
                result = true;
            } else {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Checks the whole pasted string against the same character set as typing; pasted data
        /// with no string form is refused outright.
        /// </summary>
        private void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string))) {
                String text = (String)e.DataObject.GetData(typeof(string));
                if (!IsTextAllowed(text, false)) {
                    e.CancelCommand();
                }
            } else {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Same as TextBoxPasting but with the humidity character set, so a pasted minus sign is
        /// refused.
        /// </summary>
        private void TextBoxPastingHumidity(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string))) {
                String text = (String)e.DataObject.GetData(typeof(string));
                if (!IsTextAllowed(text, true)) {
                    e.CancelCommand();
                }
            } else {
                e.CancelCommand();
            }
        }
        
    }
}
