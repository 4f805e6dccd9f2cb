/*
 * Holds the settings dictionary and its lock, and turns the settings into a binary form. Each
 * entry is written as its key and a string made by ConvertToString. Decode and Read collect the
 * key and value strings first and pass them to SetValues. Incoming values therefore go through
 * DoSetValue and the rule that skips blank hidden values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Threading;
using Trident.Streams;
using Trident.Threading;

namespace Trident.Config
{
	public partial class GenericConfigBase : INotifyPropertyChanged, IXmlSerializable, Streamable
	{
		/// <summary>
		/// Recursion is enabled because Decode, Read and CopyFrom hold the write lock while
		/// SetValues or Set take the lock again.
		/// </summary>
		[NonSerialized]
		private readonly LockWrapper<ReaderWriterLockSlim> rwDataLock = new LockWrapper<ReaderWriterLockSlim>(new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion), "BaseArgs_rwDataLock");
		private readonly Dictionary<string, Setting> preferences = new Dictionary<string, Setting>();

		private class Setting
		{
			public Setting(object val, Privacies priv = Privacies.None, int version = 1)
			{
				Value = val;
				Privacy = priv;
				Version = version;
			}
			public Privacies Privacy { get; private set; }
			public object Value { get; set; }
			public int Version { get; private set; }
		}

		#region Encode/Decode/Read/Write

		public override void Encode(System.IO.Stream s, int appVersion)
		{
			using (ReadLock rl = new ReadLock(rwDataLock))
			{
				base.Encode(s, appVersion);
				// The entry count comes first so Decode knows how many key and value pairs follow.
				ByteShift.PutUint32(preferences.Count, s);
				foreach (var kvp in preferences)
				{
					var setting = kvp.Value;

					ByteShift.PutString(kvp.Key, s);
					var value = ConvertToString(kvp.Key, setting.Value);
					// From version 20 on, values use the variable-length string form; Decode picks
					// the same form from the Version read by base.Decode.
					if (appVersion <= 19)
						ByteShift.PutString(value, s);
					else
						ByteShift.PutVariableString(value, s);
				}
			}
		}

		public virtual void Write(DataStream stream)
		{
			using (ReadLock rl = new ReadLock(rwDataLock))
			{
				// Unlike Encode, this form has no version header and no version branch.
				stream.write(preferences.Count);
				foreach (var kvp in preferences)
				{
					var setting = kvp.Value;

					stream.write(kvp.Key);
					var value = ConvertToString(kvp.Key, setting.Value);
					stream.write(value);
				}
			}
		}

		protected virtual string ConvertToString(string key, object value)
		{
			String returnVal = string.Empty;
			Array ar = value as Array;
			if (ar != null)
			{
				// Arrays become the bracketed, quoted list built by EncodeArray, for example
				// ["1","2"].
				returnVal = EncodeArray(ar);
			}
			else
			{
				// A null value is written as an empty string.
				returnVal = value == null ? string.Empty : value.ToString();
			}
			return returnVal;
		}

		public override void Decode(Stream s)
		{
			using (WriteLock wl = new WriteLock(rwDataLock))
			{
				base.Decode(s);
				int pListCount = ByteShift.GetUint32(s);
				Dictionary<string, string> newArgs = new Dictionary<string, string>();
				for (int i = 0; i < pListCount; i++)
				{
					string key = ByteShift.GetString(s);
					string value = Version <= 19 ? ByteShift.GetString(s) : ByteShift.GetVariableString(s);
					newArgs[key] = value;
				}

				SetValues(newArgs);
			}
		}

		public virtual void Read(DataStream stream)
		{
			using (WriteLock wl = new WriteLock(rwDataLock))
			{
				int pListCount;
				stream.read(out pListCount);

				var newArgs = new Dictionary<string, string>();
				for (int i = 0; i < pListCount; i++)
				{
					string key;
					string value;
					stream.read(out key);
					stream.read(out value);
					newArgs[key] = value;
				}

				SetValues(newArgs);
			}
		}
		#endregion
	}
}
