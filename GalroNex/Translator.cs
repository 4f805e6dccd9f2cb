/*
 * Exposes one shared localized string resource manager built from this assembly.
 */
using System.Reflection;
using SytaDor.Localization;

namespace GalroNex
{
    public static class Translator
    {
        public static ProjResourceMgr Lang = new ProjResourceMgr(Assembly.GetAssembly(typeof(Translator)));
    }
}
