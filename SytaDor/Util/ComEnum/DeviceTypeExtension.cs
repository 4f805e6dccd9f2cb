/*
 * Builds a lookup from device type name to value once, when the class is first used, and maps
 * device types to localized text.
 */
using System;
using System.Collections.Generic;

namespace SytaDor.Util.ComEnum {
	public static class DeviceTypeExtension {
		public static Dictionary<string, DeviceTypeEnum> CacheDict;

		static DeviceTypeExtension() {
			CacheDict = new Dictionary<string, DeviceTypeEnum>();
			// Keys come from ToString, so two members sharing one numeric value would produce the
			// same key, and Add would then throw during type initialization.
			foreach(DeviceTypeEnum item in Enum.GetValues(typeof(DeviceTypeEnum))) {
				CacheDict.Add(item.ToString(), item);
			}
		}

		/// <summary>
		/// Unknown device types are described with the same text as DRARIZA.
		/// </summary>
		public static string Description(this DeviceTypeEnum dt) {
			string des = string.Empty;

			switch(dt) {
				case DeviceTypeEnum.DRARIZA:
					des = Translator.Lang.GetString("@DeviceType_KEY_1");
					break;
				case DeviceTypeEnum.TORRIRIX:
					des = Translator.Lang.GetString("@DeviceType_KEY_2");
					break;
				case DeviceTypeEnum.XRT:
					des = Translator.Lang.GetString("@DeviceType_KEY_3");
					break;
				default:
					des = Translator.Lang.GetString("@DeviceType_KEY_1");
					break;
			}

			return des;
		}
	}
}
