/*
 * Exposes one shared resource manager, built from this assembly, for localized string lookups.
 */
using System.Reflection;
using SytaDor.Localization;

namespace SytaDor {
	public static class Translator {
		public static ProjResourceMgr Lang = new ProjResourceMgr(Assembly.GetAssembly(typeof(Translator)));
	}
}
