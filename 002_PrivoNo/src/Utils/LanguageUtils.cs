/*
 * Chooses the culture for the add-in's localized resources from the Revit UI language and applies
 * it to seven resource classes, falling back to the configured default language when that culture
 * lacks any of them. The two public EnsureCultureInitialized overloads differ only in where they
 * read the language from. AddLanguageToURL tags a URL with the language held in RuntimeSettings.
 */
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

		private static string GetLanguageCode(LanguageType language)
		{
			// Russian maps to ru-RU, both English variants map to en-US, and every other Revit
			// language maps to the configured default code.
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

		private static string EnsureCultureInitialized(LanguageType language)
		{
			string languageCode = GetLanguageCode(language);
			try
			{
				CultureInfo cultureInfo = new CultureInfo(languageCode);
				AreResourcesAvailable(cultureInfo);
				// If any resource set is missing for this exact culture, the default language
				// replaces it, and that code is the one returned.
				if (!AreResourcesAvailable(cultureInfo))
				{
					languageCode = RuntimeSettings.Current.DefaultLanguage;
					cultureInfo = new CultureInfo(languageCode);
				}
				Resources.Parameters.Culture = cultureInfo;
				Labels.Culture = cultureInfo;
				MainMenu.Culture = cultureInfo;
				Messages.Culture = cultureInfo;
				KnownErrors.Culture = cultureInfo;
				UnknownErrors.Culture = cultureInfo;
				Warnings.Culture = cultureInfo;
				return languageCode;
			}
			catch
			{
				// On an exception, such as an unknown culture name, the code chosen so far is
				// returned, and any resource cultures assigned before the failure stay set.
				return languageCode;
			}
		}

		private static bool AreResourcesAvailable(CultureInfo cultureInfo)
		{
			// With tryParents false, each lookup returns null unless that exact culture has its
			// own resources; it does not fall back to a parent or neutral culture.
			bool parametersAvailable = Resources.Parameters.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool labelsAvailable = Labels.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool mainMenuAvailable = MainMenu.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool messagesAvailable = Messages.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool knownErrorsAvailable = KnownErrors.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool unknownErrorsAvailable = UnknownErrors.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			bool warningsAvailable = Warnings.ResourceManager.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null;
			return parametersAvailable && labelsAvailable && mainMenuAvailable && messagesAvailable && knownErrorsAvailable && unknownErrorsAvailable && warningsAvailable;
		}
	}
}
