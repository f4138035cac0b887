/*
 * Modal window listing the hydraulic calculation settings stored as JSON text in a parameter of
 * the Revit document's project information element. Refresh deserializes that JSON and binds its
 * entries to the data grid. It runs on opening, after a delete here, and after the editor saves.
 * Add and Edit open HydraulicSettingsEditPanel with this window as its parent, passing the
 * selected row for Edit. Delete removes the selected row through CommonSettingsModel and saves.
 * Edit and Delete are enabled only while a grid row is selected.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PrivoNo.DataModels;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.Interface.Forms
{
    public partial class HydraulicSettingsPanel : Window
    {
        private readonly Document _revitDocument;
        /// <summary>
        /// Static and shared by every Refresh call; property names are handled in camel case.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };

        public HydraulicSettingsPanel(Document document)
        {
            InitializeComponent();

            _revitDocument = document;

            Title = Labels.HydraulicSystemsCalculationSettings;
            MaxDiameterTitle.Header = Labels.HydraulicSettingsMaxDiameter;
            MaxVelocityTitle.Header = Labels.HydraulicSettingsMaxVelocity;
            PipeType.Header = Labels.HydraulicSettingsPipeType;
            MaxSpecificDP.Header = Labels.HydraulicSettingsMaxSpecificPressureDrop;
            AddButton.Content = Labels.WindowAddButton;
            EditButton.Content = Labels.WindowEditButton;
            DeleteButton.Content = Labels.WindowDeleteButton;
            CloseButton.Content = Labels.WindowCloseButton;
        }

        /// <summary>
        /// Метод вызова панели управления настройкой гидравлического расчета системы
        /// </summary>
        public static void OpenHydrolicSettingsPanel(Document document)
        {
            var window = new HydraulicSettingsPanel(document);
            window.Init();
        }

        private void Init()
        {
            Refresh();

            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The owner comes from the runtime window handle, so the modal panel stays over the
            // host window and centres on it.
            new WindowInteropHelper(this).Owner = RuntimeSettings.Current.WindowHandle.Handle;
            ShowDialog();
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            var currentRow = (HydraulicSettingEntryDto)CloudDataGrid.SelectedItem;
            // The editor is modal, so this returns after it closes; the editor itself calls
            // Refresh after a save.
            HydraulicSettingsEditPanel.OpenEditorChangeSetting(_revitDocument, this, currentRow);
        }
        
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {

            HydraulicSettingsEditPanel.OpenEditorChangeSetting(_revitDocument, this);
        }
        
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The row is deleted by its key rather than by the row object, and the change is saved
            // before the grid is rebuilt.
            var currentRow = ((HydraulicSettingEntryDto) CloudDataGrid.SelectedItem).ToRowSettingsModel();
            var key = currentRow.GetKey();
            var commonModel = new CommonSettingsModel(_revitDocument);
            commonModel.DeleteRow(key);
            commonModel.Save();

            Refresh();
        }

        public void Refresh()
        {
            // One text parameter of the project information element holds the whole settings JSON.
            var json = GetProjectInfoCloudElement()
                .GetParameter(CloudParameters.HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS)
                .Value.AsText;

            var entries = JsonConvert.DeserializeObject<HydraulicSystemSettingsDto>(json, SerializerSettings).Settings.ToList();
            // A new collection on each call replaces the grid's previous items instead of merging
            // into them. Entries added after ItemsSource is set still appear, because
            // ObservableCollection notifies the grid.
            var dataGridRows = new System.Collections.ObjectModel.ObservableCollection<HydraulicSettingEntryDto>();
            
            CloudDataGrid.ItemsSource = dataGridRows;
            foreach (var entry in entries)
            {
                dataGridRows.Add(entry);
            }
        }

        private void CloudDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CloudDataGrid.SelectedItem != null)
            {
                EditButton.IsEnabled = true;
                DeleteButton.IsEnabled = true;
            }
            else
            {
                EditButton.IsEnabled = false;
                DeleteButton.IsEnabled = false;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private CloudElement GetProjectInfoCloudElement()
        {
            // Uses the first ProjectInfo element; a Revit document has a single one.
            return new CloudElement(new FilteredElementCollector(_revitDocument)
                .OfClass(typeof(ProjectInfo))
                .ToElements()
                .ToArray()[0], null);
        }
    }
}
