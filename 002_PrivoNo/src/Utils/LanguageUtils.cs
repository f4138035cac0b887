using System.Globalization;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.Utils
{
	public static class LanguageUtils
	{
		public static string GetCurrentLanguageCode()
		{
			return RuntimeSettings.Current.Language;
		}

		public static void AddLanguageToURL(ref URL URL)
		{
			URL.AddQuery("o2_language", GetCurrentLanguageCode());
		}

		public static string EnsureCultureInitialized(UIControlledApplication app)
		{
			return EnsureCultureInitialized(app.ControlledApplication.Language);
		}

		public static string EnsureCultureInitialized(UIApplication app)
		{
			return EnsureCultureInitialized(app.Application.Language);
		}

		/// <summary>
		/// Only Russian and the two English variants are mapped; every other host language falls
		/// back to the configured default.
		/// </summary>
		private static string GetLanguageCode(LanguageType language)
		{
			if (language == LanguageType.Russian)
			{
				return "ru-RU";
			}
			if (language.Equals(LanguageType.English_USA) || language == LanguageType.English_GB)
			{
				return "en-US";
			}
			return RuntimeSettings.Current.DefaultLanguage;
		}

		/// <summary>
		/// Falls back to the default language when any resource set is missing for the culture. If
		/// creating the culture throws, the code is still returned but no resource culture gets
		/// set.
		/// </summary>
		private static string EnsureCultureInitialized(LanguageType language)
		{
			string text = GetLanguageCode(language);
			try
			{
				CultureInfo cultureInfo = new CultureInfo(text);
				AreResourcesAvailable(cultureInfo);
				if (!AreResourcesAvailable(cultureInfo))
				{
					text = RuntimeSettings.Current.DefaultLanguage;
					cultureInfo = new CultureInfo(text);
				}
				Resources.Parameters.Culture = cultureInfo;
				Labels.Culture = cultureInfo;
				MainMenu.Culture = cultureInfo;
				Messages.Culture = cultureInfo;
				KnownErrors.Culture = cultureInfo;
				UnknownErrors.Culture = cultureInfo;
				Warnings.Culture = cultureInfo;
				return text;
			}
			catch
			{
				return text;
			}
		}

		private static bool AreResourcesAvailable(CultureInfo cultureInfo)
		{
			// tryParents is false, so a culture counts only when it has its own resources, not a
			// neutral or invariant parent.
			bool flag = Resources.Parameters.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool flag2 = Labels.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool flag3 = MainMenu.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool flag4 = Messages.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool flag5 = KnownErrors.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool flag6 = UnknownErrors.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool flag7 = Warnings.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			return flag && flag2 && flag3 && flag4 && flag5 && flag6 && flag7;
		}
	}
}
