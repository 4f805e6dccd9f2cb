/*
 * Chooses the application's culture from a user setting or the OS UI culture, limited to a fixed
 * set of two-letter codes. The constructor maps the OS culture to a supported default (English if
 * the OS language is not in the set), offers English plus that default, picks the saved setting if
 * it is offered and the default otherwise, and then applies the result to the current thread.
 * Setting SelectedCulture later saves an offered choice to the user settings.
 */
namespace GalroNex.Language {
  using System;
  using System.Collections.Generic;
  using System.Threading;
  using System.Linq;

  using GalroNex.General;
  using System.Globalization;

  public class LanguageSelectionMgr {
    public const string EnglishTwoLetterCode = "en";
    private const string InvariantTwoLetterCode = "iv";

    private readonly List<string> supportedLanguageCodes = new List<string> { EnglishTwoLetterCode, "es", "fr", "id", "ru" };

    private CurrentUserSettings currentUserSettings;
    private Dictionary<string, CultureInfo> culturesSupportedByOs;
    private CultureInfo selectedCulture;

    public CultureInfo SelectedCulture {
      get { return this.selectedCulture; }
      set {
        // Only offered codes are stored and saved; any other culture falls back to English without
        // saving. Unlike the constructor, this setter leaves the current thread's cultures as they
        // are.
        if (this.culturesSupportedByOs.ContainsKey(value.TwoLetterISOLanguageName)) {
          this.selectedCulture = new CultureInfo(value.TwoLetterISOLanguageName);
          this.currentUserSettings.SelectedLanguageCode = value.TwoLetterISOLanguageName;
          currentUserSettings.Save();
        } else {
          this.selectedCulture = new CultureInfo(EnglishTwoLetterCode);
        }
      }
    }

    public LanguageSelectionMgr(CurrentUserSettings currentUserSettings) {
      this.currentUserSettings = currentUserSettings;

      CultureInfo osDefaultSupportedCulture = this.GetSupportedDefaultOsCulture(Thread.CurrentThread.CurrentUICulture);
      this.culturesSupportedByOs = GetSupportedOsCultures(osDefaultSupportedCulture);
      this.selectedCulture = GetSelectedCulture(currentUserSettings, osDefaultSupportedCulture);
      this.SetApplicationLanguage(this.selectedCulture);
    }

    private CultureInfo GetSupportedDefaultOsCulture(CultureInfo osCultureInfo) {
      CultureInfo defaultSupportedCulture = new CultureInfo(EnglishTwoLetterCode);
      // Only the language part is kept, so an OS culture of "fr-CA" becomes the neutral "fr",
      // while "de-DE" is not in the list and gives "en".
      if (supportedLanguageCodes.Contains(osCultureInfo.TwoLetterISOLanguageName)) {
        defaultSupportedCulture = new CultureInfo(osCultureInfo.TwoLetterISOLanguageName);
      }
      return defaultSupportedCulture;
    }

    private Dictionary<string, CultureInfo> GetSupportedOsCultures(CultureInfo osCulture) {
      // Entries are keyed by two-letter code and always include English. For example, an argument
      // of "fr" gives {en, fr}, and "en" gives only {en}.
      Dictionary<string, CultureInfo> languages = new Dictionary<string, CultureInfo>() { { EnglishTwoLetterCode, new CultureInfo(EnglishTwoLetterCode) } };
      if (!osCulture.TwoLetterISOLanguageName.Equals(EnglishTwoLetterCode) && !osCulture.TwoLetterISOLanguageName.Equals(InvariantTwoLetterCode)) {
        languages.Add(osCulture.TwoLetterISOLanguageName, new CultureInfo(osCulture.TwoLetterISOLanguageName));
      }
      return languages;
    }

    private CultureInfo GetSelectedCulture(CurrentUserSettings currentUserSettings, CultureInfo defaultSupportedOsCulture) {
      CultureInfo selectedCulture = new CultureInfo(EnglishTwoLetterCode);
      CultureInfo settingsCulture;
      // For example, a saved code of "ru" with an OS default of "fr" is not among {en, fr}, so the
      // else branch picks "fr". Null settings or an empty code take the same branch.
      if (currentUserSettings != null && !string.IsNullOrEmpty(currentUserSettings.SelectedLanguageCode) && this.culturesSupportedByOs.TryGetValue(currentUserSettings.SelectedLanguageCode, out settingsCulture)) {
        //If there are settings and the language setting is supported by the OS
        selectedCulture = settingsCulture;
      }
      else if (this.culturesSupportedByOs.TryGetValue(defaultSupportedOsCulture.TwoLetterISOLanguageName, out settingsCulture)) {
        //If there are no settings or the settings language is not supported by the os 
        //  configure the language settings to the language supported the OS
        selectedCulture = settingsCulture;
      }
      return selectedCulture;
    }

    private void SetApplicationLanguage(CultureInfo selectedCulture) {
      try {
        // Both the UI culture (used for resource lookup) and the formatting culture are set. Any
        // exception is swallowed, and the thread then keeps whatever culture it already had.
        Thread.CurrentThread.CurrentUICulture = selectedCulture;
        Thread.CurrentThread.CurrentCulture = selectedCulture;
      }
      catch (Exception) {
      }
    }

    public ICollection<LanguageOption> GetLangSelOptions() {
      // A new list of wrappers is built on each call, in the dictionary's enumeration order.
      return this.culturesSupportedByOs.Values.Select(ci => new LanguageOption(ci)).ToList();
    }

    public class LanguageOption {
      public CultureInfo Language { get; private set; }

      public LanguageOption(CultureInfo language) {
        this.Language = language;
      }

      public override string ToString() {
        // The drop-down shows this text: the culture's DisplayName passed through Translator.
        return Translator.Lang.GetDotNetGeneratedString(this.Language.DisplayName);
      }
    }
  }
}
