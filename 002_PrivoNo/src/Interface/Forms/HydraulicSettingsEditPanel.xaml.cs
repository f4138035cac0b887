/*
 * Dialog for adding or editing one hydraulic calculation setting row for a Revit document: maximum
 * diameter, velocity, specific pressure drop and pipe type. OpenEditorChangeSetting builds the
 * window, and Init prefills the boxes, loads pipe type names and shows it modally. On Apply, the
 * entered text becomes a RowSettingsModel, is validated, and is written through
 * CommonSettingsModel, replacing the old row when editing. The parent HydraulicSettingsPanel is
 * then refreshed. Whether a row was passed in is fixed in the constructor and decides both the
 * prefill and the duplicate check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.DataModels;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Resources;

namespace PrivoNo.Interface.Forms
{
    public partial class HydraulicSettingsEditPanel : Window
    {
        private readonly Document _revitDocument;
        private readonly HydraulicSettingEntryDto _currentRow;
        /// <summary>
        /// True when no row was passed in; when false, _currentRow holds the edited row and is read
        /// by Init, ApplyButton_Click and ValidateSettings.
        /// </summary>
        private readonly bool _isNewSetting;
        /// <summary>
        /// Parent list window, refreshed after a successful save.
        /// </summary>
        private readonly HydraulicSettingsPanel _settingsPanel;

        public static string DiameterTitle => Labels.HydraulicSettingsMaxDiameter;
        public static string VelocityTitle => Labels.HydraulicSettingsMaxVelocity;
        public static string DpTitle => Labels.HydraulicSettingsMaxSpecificPressureDrop;
        public static string PipeTypeName => Labels.HydraulicSettingsPipeType;

        private HydraulicSettingsEditPanel(Document document, HydraulicSettingsPanel settingsPanel,
            HydraulicSettingEntryDto currentRow = null)
        {
            InitializeComponent();
            DataContext = this;
            Title = Labels.HydraulicSystemEditSettingsTitle;

            _revitDocument = document;
            _isNewSetting = currentRow == null;
            _settingsPanel = settingsPanel;

            if (currentRow != null)
                _currentRow = currentRow;
        }
        
        /// <summary>
        /// Метод открытия формы "Редактироавть параметры системы"
        /// </summary>
        /// <param name="document">Активный документ</param>
        /// <param name="currentRow">Текущий выбранный элемент в списке параметров</param>
        public static void OpenEditorChangeSetting(Document document, HydraulicSettingsPanel settingsPanel,
            HydraulicSettingEntryDto currentRow = null)
        {
            var window = new HydraulicSettingsEditPanel(document, settingsPanel, currentRow);
            // Init ends in ShowDialog, so this call returns only after the dialog closes.
            window.Init();
        }

        private void Init()
        {
            // Only an existing row has values to prefill; a new setting starts with empty boxes.
            if (!_isNewSetting)
            {
                DiameterBox.Text = _currentRow.MaxDiameter;
                VelocityBox.Text = _currentRow.MaxVelocity;
                PressureBox.Text = _currentRow.MaxDp;
            }

            PopulatePipeSegmentsCombobox();

            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Making the host process's main window the owner keeps the dialog above it and gives
            // CenterOwner a window to centre on.
            new WindowInteropHelper(this).Owner = Process.GetCurrentProcess().MainWindowHandle;
            ShowDialog();
        }

        private void PopulatePipeSegmentsCombobox()
        {
            var items = GetPipeSegmentsNames();
            PipeType.ItemsSource = items;

            // Reselect the stored pipe type only if it is still among the names read from the
            // document.
            if (!_isNewSetting && _currentRow != null && !string.IsNullOrEmpty(_currentRow.PipeType) && items.Contains(_currentRow.PipeType))
            {
                PipeType.SelectedItem = _currentRow.PipeType;
                return;
            }
            
            // The list always starts with Labels.AllTypes, so this selects that entry for a new
            // row or for a stored type no longer in the document.
            if (items.Length > 0)
                PipeType.SelectedIndex = 0;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Обработчик нажатия на кнопку "Применить"
        /// В случае корректной заполнения значений добавляет( - старый) + добаляет(+)
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // One model instance serves the existence check, the delete, the add and the Save
            // below.
            var commonModel = new CommonSettingsModel(_revitDocument);
            
            var dto = new HydraulicSettingEntryDto
            {
                MaxDiameter = DiameterBox.Text,
                MaxVelocity = VelocityBox.Text,
                MaxDp = PressureBox.Text,
                PipeType = (string)PipeType.SelectedItem
            };

            RowSettingsModel newRow;
            // Text that cannot be parsed raises FormatException; the warning is shown with only an
            // OK button, and the editor stays open for correction.
            try
            {
                newRow = dto.ToRowSettingsModel();
            }
            catch (FormatException fe)
            {
                WarningWindow.OpenWarningWindow("Неверные данные", fe.Message, fe,
                    WarningMode.NO_CANCEL_WARNING);
                return;
            }
            
            if (!ValidateSettings(commonModel, newRow))
            {
                var warningMessage = "";
                // Errors reported by the row take precedence; the model's errors are shown only
                // when the row has none.
                if (newRow.Errors.Count() > 0)
                {
                    warningMessage = newRow.Errors.GetText();
                }
                else if (commonModel.Errors.Count() > 0)
                {
                    warningMessage = commonModel.Errors.GetText();
                }   
                
                MessageWindow.Warning(warningMessage);
                return;
            }
            
            // The old row is removed before the new one is added, so an edit acts as a
            // replacement.
            if (!_isNewSetting)
                commonModel.DeleteRow(_currentRow.ToRowSettingsModel());
            
            commonModel.AddRow(newRow);
            commonModel.Save();
            
            _settingsPanel.Refresh();
            Close();
        }
        
        /// <summary>
        /// Returns false when the row fails Validate(true), or when CheckIfExist finds it in the
        /// model. The existence check is skipped for an edit that keeps the Diameter. For example,
        /// editing a row with Diameter 50 and leaving it at 50 passes, while changing it to a value
        /// CheckIfExist reports as present fails.
        /// </summary>
        private bool ValidateSettings(CommonSettingsModel commonModel, RowSettingsModel newRow)
        {
            if (!newRow.Validate(true))
                return false;
            
            return (!_isNewSetting && newRow.Diameter == _currentRow.ToRowSettingsModel().Diameter) || !commonModel.CheckIfExist(newRow);
        }
        
        private string[] GetPipeSegmentsNames()
        {
            // Labels.AllTypes is always first, followed by the name of each PipeType element in
            // the document, in collector order.
            var list = new List<string> { Labels.AllTypes };
            list.AddRange(new FilteredElementCollector(_revitDocument)
                .OfClass(typeof (PipeType))
                .ToElements()
                .Select(s => s.Name));
            
            return list.ToArray();
        }
    }
}
