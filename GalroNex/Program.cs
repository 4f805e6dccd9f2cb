using System;
using System.Windows.Forms;
using GalroNex.General;
using SytaDor.Util;
using SytaDor.Util.ComEnum;

namespace GalroNex
{
    static class Program
    {
        /// <summary>
        /// The user's settings, loaded before the first form so the chosen language is applied.
        /// </summary>
        public static CurrentUserSettings UserSettings { get; private set; }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppIdentifier.Instance.AppType = DeviceTypeEnum.DRARIZA;

            UserSettings = new GalroNexUserSettings();
            UserSettings.Load();

            Application.Run(new FrmMain());
        }
    }
}
