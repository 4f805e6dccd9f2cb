using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GalroNex.General;
using GalroNex.Language;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// Settings go to a file under the temp folder, so the test never reads or writes the real
        /// user's settings.
        /// </summary>
        private class TempUserSettings : CurrentUserSettings
        {
            public static readonly string File = Path.Combine(Path.GetTempPath(), "GalroNexTests", "UserSettings.config");

            public override string CurrentUserSettingsPath
            {
                get { return File; }
            }
        }

        [Fact]
        public void TheChosenLanguageIsSavedAndAppliedAtTheNextStart()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // Deleting the file first means the first Load finds no saved choice, and the "es"
                // culture set next must survive it. File.Delete does nothing when the file is
                // absent.
                System.IO.File.Delete(TempUserSettings.File);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("es");
                CurrentUserSettings settings = new TempUserSettings();
                settings.Load();
                Assert.Equal("es", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);

                // The user picks English in the form and saves.
                using (LanguageSelectorForm form = new LanguageSelectorForm(settings.LangSelMgr))
                {
                    form.Show();
                    LanguageSelectionControl control = Field<LanguageSelectionControl>(form, "langSelControl");
                    ComboBox languages = Field<ComboBox>(control, "cmbLanguage");
                    Assert.Equal(2, languages.Items.Count);
                    Assert.False(Field<Button>(control, "btnSave").Enabled);
                    // Index 0 is the entry that the next start reads back as "en".
                    languages.SelectedIndex = 0;
                    Field<Button>(control, "btnSave").PerformClick();
                }

                // The next start reads the choice before the first form and applies it.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("es");
                CurrentUserSettings next = new TempUserSettings();
                next.Load();
                Assert.Equal("en", next.SelectedLanguageCode);
                Assert.Equal("en", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            }
            finally
            {
                // Both cultures are reset to the UI culture taken at the start, so later tests on
                // this thread don't run in the saved language.
                Thread.CurrentThread.CurrentUICulture = before;
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
