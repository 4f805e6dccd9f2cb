/*
 * Keeps named settings, each with a value, a privacy level and a version, in one dictionary
 * guarded by a reader-writer lock. Set raises PropertyChanged only when a value really differs.
 * GetKeysAndValues exports entries with their privacy prefixed to the key and can mask user-hidden
 * values. SetValues takes such string pairs back, drops blank hidden values and hands the rest to
 * DoSetValue, which does nothing here. FillInNullValuesFrom then restores masked or null values
 * from an older config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Trident.Threading;
using System.Threading;
using System.Xml.Serialization;
using Trident.Streams;
using System.Xml.Schema;

namespace Trident.Config
{
	public partial class GenericConfigBase : EncodeDecodeBase, INotifyPropertyChanged, IXmlSerializable, Streamable
	{
		protected enum Privacies
		{
			[Description("None")]
			None,
			[Description("HiddenFromUsers")]
			HiddenFromUsers,
			[Description("HiddenFromXML")]
			HiddenFromXML
		}

		/// <summary>
		/// Placeholder for a masked HiddenFromUsers value; DoOverrideNullValue treats a value whose
		/// text equals it as unset.
		/// </summary>
		private const string HIDDEN = "Ø";

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public LockWrapper<ReaderWriterLockSlim> RwDataLock { get { return rwDataLock; } }

		public virtual List<ushort> GetUsedUdpPorts()
		{
			List<ushort> usedTcpPorts = new List<ushort>();
			return usedTcpPorts;
		}

		public virtual List<ushort> GetUsedTcpPorts()
		{
			List<ushort> usedTcpPorts = new List<ushort>();
			return usedTcpPorts;
		}

		#region Accessors
		protected object Get(string index)
		{
			Setting s;
			object result;
			using (ReadLock rl = new ReadLock(rwDataLock))
			{
				s = null;
				preferences.TryGetValue(index, out s);
				result = s == null ? s : s.Value;
			}
			return result;
		}

		/// <summary>
		/// A missing key gives default(T); a stored value of another type makes the cast throw
		/// InvalidCastException.
		/// </summary>
		protected T Get<T>(string index)
		{
			Setting s;
			T result;
			using (ReadLock rl = new ReadLock(rwDataLock))
			{
				preferences.TryGetValue(index, out s);
				result = s != null ? (T)s.Value : default(T);
			}
			return result;
		}

		/// <summary>
		/// The upgradeable lock lets the comparison run beside readers and is upgraded to a write
		/// lock only on a change. priv and version apply only to a new key; an existing Setting
		/// keeps its own. PropertyChanged is raised while the write lock is held.
		/// </summary>
		protected void Set<T>(string key, T val, Privacies priv = Privacies.None, int version = 1)
		{
			try
			{
				using (UpgradeableReadLock url = new UpgradeableReadLock(rwDataLock))
				{
					Setting s;
					preferences.TryGetValue(key, out s);
					if (s == null || CheckPropertyChanged(key, s.Value, ref val))
					{
						using (WriteLock rwl = new WriteLock(rwDataLock))
						{
							if (s != null)
								s.Value = val;
							else
								preferences[key] = new Setting(val, priv, version);

							RaisePropertyChanged(key);
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Two nulls count as unchanged and one null as changed; otherwise the stored value is cast
		/// to T and compared with Equals.
		/// </summary>
		private bool CheckPropertyChanged<T>(string index, object oldValue, ref T newValue)
		{
			if (oldValue == null && newValue == null)
				return false;

			if (oldValue == null || newValue == null || !((T)oldValue).Equals(newValue))
				return true;

			return false;
		}
		#endregion

		public void GetKeysAndValues(out LinkedList<string> keys, out LinkedList<object> values, bool doBlankPrivateValues)
		{
			using (ReadLock rl = new ReadLock(rwDataLock))
			{
				keys = new LinkedList<string>();
				values = new LinkedList<object>();
				foreach (var kvp in preferences)
				{
					// The key becomes the privacy's Description text, a colon and the name, for
					// example HiddenFromUsers:name, which SetValues splits again.
					var key = TridentConvert.DescriptionAttr(kvp.Value.Privacy) + ":" + kvp.Key;
					keys.AddLast(key);
					var value = kvp.Value.Value;
					if (doBlankPrivateValues && kvp.Value.Privacy == Privacies.HiddenFromUsers)
					{
						// Arrays are masked element by element: null or blank elements stay empty,
						// others become HIDDEN, and the result is a string array.
						if (value is Array)
						{
							var ar = (Array)value;
							var newValue = new string[ar.Length];
							int i = 0;
							foreach (var y in ar)
							{
								if (y == null || y.ToString() == string.Empty)
									newValue[i] = string.Empty;
								else
									newValue[i] = HIDDEN;

								++i;
							}
							value = newValue;
						}
						else
						{
							if (value != null && value.ToString() != string.Empty)
								value = HIDDEN;
							else
								value = string.Empty;
						}
					}
					values.AddLast(value);
				}
			}
		}

		public void SetValues(Dictionary<string, string> newArgs)
		{
			using (UpgradeableReadLock rl = new UpgradeableReadLock(rwDataLock))
			{
				foreach (var kvp in newArgs)
				{
					// Only the first two colon-separated parts count: the prefix gives the
					// privacy, the second part the key; a key without a prefix uses the privacy
					// already stored for it.
					var oldKey = kvp.Key.Split(':');

					bool set = true;
					string key;
					if (oldKey.Length > 1)
					{
						key = oldKey[1];
						var priv = TridentConvert.ConvertToEnum<Privacies>(oldKey[0], false);
						if (priv == Privacies.HiddenFromUsers)
						{
							// A blank value for a user-hidden setting is skipped so an unfilled
							// field does not wipe the stored value.
							if (kvp.Value == null || kvp.Value.ToString() == string.Empty)
								set = false;
						}
					}
					else
					{
						key = oldKey[0];
						Setting s;
						preferences.TryGetValue(oldKey[0], out s);
						if (s != null && s.Privacy == Privacies.HiddenFromUsers)
						{
							// If the value is blank, ignore it.
							if (kvp.Value == null || kvp.Value.ToString() == string.Empty)
								set = false;
						}
					}

					if (set)
					{
						using (WriteLock wl = new WriteLock(rwDataLock))
						{
							DoSetValue(key, kvp.Value);
						}
					}
				}
			}
		}

		protected virtual void DoSetValue(string key, string value)
		{
		}

		public virtual void CopyFrom(GenericConfigBase newArgs)
		{
			using (WriteLock writeLock = new WriteLock(rwDataLock))
			{
				foreach (var kvp in newArgs.preferences)
					Set(kvp.Key, kvp.Value.Value, kvp.Value.Privacy, kvp.Value.Version);
			}
		}

		public T CopyTo<T>() where T : GenericConfigBase, new()
		{
			T newArgs = new T();

			using (ReadLock rl = new ReadLock(rwDataLock))
			{
				foreach (var kvp in preferences)
				{
					// Only keys a new T already has are filled, and the Setting objects are shared
					// rather than copied, so a later Set on an existing key in either config shows
					// in both.
					if (newArgs.preferences.ContainsKey(kvp.Key))
					{
						newArgs.preferences[kvp.Key] = kvp.Value;
					}
				}
			}

			return newArgs;
		}

		public void FillInNullValuesFrom(GenericConfigBase oldArgs)
		{
			using (WriteLock wl = new WriteLock(rwDataLock))
			{
				foreach (var kvp in oldArgs.preferences)
				{
					Setting s;
					preferences.TryGetValue(kvp.Key, out s);
					// Only settings whose privacy in oldArgs is not None are restored, and no
					// PropertyChanged is raised.
					if (s != null && kvp.Value.Privacy != Privacies.None)
					{
						s.Value = DoOverrideNullValue(kvp.Key, kvp.Value.Value, s.Value);
					}
				}
			}
		}

		protected virtual object DoOverrideNullValue(string key, object oldArg, object newArg)
		{
			object newValue = newArg;

			if (newArg == null || newArg.ToString() == HIDDEN)
				newValue = oldArg;

			return newValue;
		}
	}
}
