/*
 * Keeps a list of settings rows, each keyed by pipe segment name plus diameter, and stores it as
 * camel-case JSON text in one parameter of the project information element. The constructor reads
 * and deserializes that text. AddRow, DeleteRow and CheckIfExist work on the in-memory list only,
 * and nothing is written until SaveInternal serializes the list and sets the parameter inside its
 * own Revit transaction.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using PrivoNo.DataModels;
using PrivoNo.DB;
using PrivoNo.Library;
using PrivoNo.Parameters;
using PrivoNo.Resources;

namespace PrivoNo.EngineeringSystems.Calculation
{
	public class CommonSettingsModel : CloudModel
	{
		public CommonSettingsModel(Document document)
		{
			_revitDocument = document;
			string value = GetProjectInfoCloudElement().GetParameter(PrivoNo.Parameters.CloudParameters.HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS).Value.AsText;
			// A null or empty stored value starts an empty list and skips deserialization.
			if (string.IsNullOrEmpty(value))
			{
				Settings = new System.Collections.Generic.List<RowSettingsModel>();
				return;
			}
			HydraulicSystemSettingsDto settingsDto = JsonConvert.DeserializeObject<HydraulicSystemSettingsDto>(value, SerializerSettings);
			Settings = settingsDto.Settings.Select((HydraulicSettingEntryDto s) => s.ToRowSettingsModel()).ToList<RowSettingsModel>();
		}

		public override void SaveInternal()
		{
			string value = JsonConvert.SerializeObject(new HydraulicSystemSettingsDto
			{
				Settings = (from s in Settings
				select new HydraulicSettingEntryDto(s)).ToList<HydraulicSettingEntryDto>()
			}, SerializerSettings);
			CloudElement projectInfoCloudElement = GetProjectInfoCloudElement();
			using (Transaction transaction = new Transaction(_revitDocument))
			{
				transaction.Start("Set parameters values.");
				projectInfoCloudElement.GetParameter(PrivoNo.Parameters.CloudParameters.HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS).Set(value);
				transaction.Commit();
			}
		}

		/// <summary>
		/// Returns true and records an error when a row with the same key is already listed. AddRow
		/// does no such check, so callers use this method first.
		/// </summary>
		public bool CheckIfExist(RowSettingsModel settingsRow)
		{
			if (Settings.All((RowSettingsModel s) => { return s.GetKey() != settingsRow.GetKey(); }))
			{
				return false;
			}
			Errors.Add("Ограничение для данного диаметра уже задано.");
			return true;
		}

		public void DeleteRow(RowSettingsKeyModel rowKey)
		{
			// Both overloads build a new filtered list instead of removing in place, so any
			// reference held to the previous Settings list still contains the deleted row.
			Settings = Settings.Where((RowSettingsModel s) => { return s.GetKey() != rowKey; }).ToList<RowSettingsModel>();
		}

		public void DeleteRow(RowSettingsModel rowToDelete)
		{
			Settings = Settings.Where((RowSettingsModel s) => { return rowToDelete.GetKey() != s.GetKey(); }).ToList<RowSettingsModel>();
		}

		public void AddRow(RowSettingsModel newRow)
		{
			Settings.Add(newRow);
			// Rows whose segment name contains the all-types label have it replaced by "_" for
			// sorting only. Rows then order by diameter within the same name.
			Settings = Settings.OrderBy((RowSettingsModel r) => { return r.PipeSegmentName.Replace(Labels.AllTypes, "_"); })
				.ThenBy((RowSettingsModel r) => { return r.Diameter; })
				.ToList<RowSettingsModel>();
		}

		private CloudElement GetProjectInfoCloudElement()
		{
			// Uses the first ProjectInfo element collected. Indexing the empty array throws when
			// the document has none.
			return new CloudElement(new FilteredElementCollector(_revitDocument).OfClass(typeof(ProjectInfo)).ToElements().ToArray<Element>()[0], null);
		}

		private readonly Document _revitDocument;

		public System.Collections.Generic.List<RowSettingsModel> Settings { get; set; }


		/// <summary>
		/// Reading and writing share these settings, so property names in the stored JSON stay
		/// camel-case both ways.
		/// </summary>
		private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
		{
			ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
		};
	}
}
