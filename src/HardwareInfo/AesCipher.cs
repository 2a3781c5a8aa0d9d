/*
 * Derives a machine identifier from hardware values read through WMI, and reads a cached text
 * value from WMI instances. BuildHardwareId hashes each selected value's encoded text, keeps two
 * bytes of each hash as a formatted group followed by a separator from the string table, and ends
 * with two bytes from a hash of the whole string. Every group after a disabled one, and the
 * closing group, therefore depend on all text built before them. ReadWmiPathLeaf and
 * ReadWmiPathLeafRetry each query the same WMI class once and take the first instance whose value
 * passes a set of filters. They keep the text after its last backslash and cache it in a static
 * field.
 */
using System.Management;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		/// <summary>
		/// Groups are appended in a fixed order: first, second, third, fourth, then a closing pair.
		/// A disabled second, third or fourth value is still replaced by a group derived from a
		/// hash of the text so far, so the group count does not change with those flags.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string BuildHardwareId(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
		{
			string result = "";
			SetUseMachineKeyStore(true);
			if (includeFirst)
			{
				byte[] array = (byte[])GetHashedValue(GetEncodedBytes(GetUnicodeEncoding(), ReadClassProperty()));
				// Enabled values use bytes 3 and 11 of their hash, so GetHashedValue must return
				// at least 12 bytes or the indexing throws.
				result += array[3].ToString(StringTable.StringTable.GetString(2996));
				result += array[11].ToString(StringTable.StringTable.GetString(2996));
				result += StringTable.StringTable.GetString(2990);
			}
			else
			{
				// With the first value disabled, the result starts as one fixed table string with
				// no separator after it, and the following groups hash that string.
				result = StringTable.StringTable.GetString(3004);
			}
			if (includeSecond)
			{
				byte[] array2 = (byte[])GetHashedValue(GetEncodedBytes(GetUnicodeEncoding(), GetJoinedIdentifiers()));
				result += array2[3].ToString(StringTable.StringTable.GetString(2996));
				result += array2[11].ToString(StringTable.StringTable.GetString(2996));
				result += StringTable.StringTable.GetString(2990);
			}
			else
			{
				// This uses ComputeDigest rather than GetHashedValue and reads bytes 15 and 7, so
				// that digest must be at least 16 bytes long.
				byte[] array3 = StringTable.StringTable.ComputeDigest((byte[])GetEncodedBytes(GetUnicodeEncoding(), result));
				result += array3[15].ToString(StringTable.StringTable.GetString(2996));
				result += array3[7].ToString(StringTable.StringTable.GetString(2996));
				result += StringTable.StringTable.GetString(2990);
			}
			if (includeThird)
			{
				byte[] array4 = (byte[])GetHashedValue(GetEncodedBytes(GetUnicodeEncoding(), GetDiskDriveSerial()));
				result += array4[3].ToString(StringTable.StringTable.GetString(2996));
				result += array4[11].ToString(StringTable.StringTable.GetString(2996));
				result += StringTable.StringTable.GetString(2990);
			}
			else
			{
				// The hashed text includes any group appended just above. With the second and
				// third values both disabled, the third group is derived from the second.
				byte[] array5 = StringTable.StringTable.ComputeDigest((byte[])GetEncodedBytes(GetUnicodeEncoding(), result));
				result += array5[2].ToString(StringTable.StringTable.GetString(2996));
				result += array5[14].ToString(StringTable.StringTable.GetString(2996));
				result += StringTable.StringTable.GetString(2990);
			}
			if (includeFourth)
			{
				byte[] array6 = (byte[])GetHashedValue(GetEncodedBytes(GetUnicodeEncoding(), GetSystemSerialNumber()));
				result += array6[3].ToString(StringTable.StringTable.GetString(2996));
				result += array6[11].ToString(StringTable.StringTable.GetString(2996));
				result += StringTable.StringTable.GetString(2990);
			}
			else
			{
				// This disabled case goes back to GetHashedValue and reads bytes 1 and 9 instead
				// of 3 and 11.
				byte[] array7 = (byte[])GetHashedValue(GetEncodedBytes(GetUnicodeEncoding(), result));
				result += array7[1].ToString(StringTable.StringTable.GetString(2996));
				result += array7[9].ToString(StringTable.StringTable.GetString(2996));
				result += StringTable.StringTable.GetString(2990);
			}
			// The closing pair has no separator after it, and a change in any earlier group
			// changes these two bytes.
			byte[] array8 = (byte[])GetHashedValue(GetEncodedBytes(GetUnicodeEncoding(), result));
			result += array8[1].ToString(StringTable.StringTable.GetString(2996));
			result += array8[9].ToString(StringTable.StringTable.GetString(2996));
			return result;
		}

		/// <summary>
		/// This scans all instances of one WMI class and returns the first accepted value, reduced
		/// to its last backslash segment. It returns an empty string when no instance qualifies or
		/// the query fails.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string ReadWmiPathLeaf()
		{
			if (!AesCipher.cachedTextReady01)
			{
				// The flag is set before the query runs, so the scan happens at most once. Later
				// calls return cachedLeafName whatever the first outcome was.
				AesCipher.cachedTextReady01 = true;
				try
				{
					string text = string.Empty;
					ManagementClass managementClass = new ManagementClass(StringTable.StringTable.GetString(2062));
					ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
					using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = managementObjectCollection.GetEnumerator())
					{
						while (managementObjectEnumerator.MoveNext())
						{
							ManagementObject ManangementObj = (ManagementObject)managementObjectEnumerator.Current;
							// An exception from one instance is swallowed, so the scan moves on to
							// the next instance.
							try
							{
								// Once a value survives the filters, later instances are skipped.
								// A cleared value lets the next instance be tried.
								if (IsEqual(text, string.Empty))
								{
									if (GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3018)) != null
										&& GetPropertyValue(GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3018))) != null)
									{
										text = GetPropertyValue(GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3018))).ToString();
										// A value that contains the table string is rejected.
										if (GetLength(text) > 0 && IndexOfText(text, StringTable.StringTable.GetString(3044)) >= 0)
										{
											text = "";
										}
										// A second property is upper-cased before the substring
										// test, so that check ignores letter case.
										if (GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3062)) != null
											&& GetPropertyValue(GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3062))) != null
											&& IndexOfText(ToUpperText(GetPropertyValue(GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3062))).ToString()), StringTable.StringTable.GetString(3084)) >= 0)
										{
											text = "";
										}
										if (GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3106)) != null
											&& GetPropertyValue(GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3106))) != null)
										{
											// This property must not exactly equal either of two
											// table strings. Unlike the checks above, these
											// comparisons are whole-string matches.
											if (IsEqual(GetPropertyValue(((PropertyDataCollection)GetProperties(ManangementObj))[StringTable.StringTable.GetString(3106)]).ToString(), StringTable.StringTable.GetString(3136)))
											{
												text = "";
											}
											if (IsEqual(((PropertyDataCollection)GetProperties(ManangementObj))[StringTable.StringTable.GetString(3106)].Value.ToString(), StringTable.StringTable.GetString(3146)))
											{
												text = "";
											}
										}
										if (GetLength(text) == 0)
										{
											text = string.Empty;
										}
									}
								}
							}
							catch
							{
							}
						}
					}
					if (IsEqual(text, string.Empty))
					{
						text = "";
					}
					AesCipher.cachedLeafName = text;
					if (GetLength(AesCipher.cachedLeafName) > 0)
					{
						// For example, "A\B\C" keeps "C". A value without a backslash is kept
						// whole.
						string[] array = (string[])SplitText(AesCipher.cachedLeafName, new char[]
						{
							'\\'
						});
						AesCipher.cachedLeafName = array[array.Length - 1];
					}
				}
				catch
				{
					// A failure of the query itself, outside the per-instance handler, caches an
					// empty string.
					AesCipher.cachedLeafName = "";
				}
			}
			return AesCipher.cachedLeafName;
		}

		/// <summary>
		/// This has the same scan as ReadWmiPathLeaf, minus the upper-cased substring check on the
		/// second property. It uses its own flag and field, so its result is computed and cached
		/// separately.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string ReadWmiPathLeafRetry()
		{
			if (!AesCipher.altLeafNameResolved)
			{
				// Like the other method, this sets its flag before querying, so a failed query is
				// never repeated.
				AesCipher.altLeafNameResolved = true;
				try
				{
					string text = string.Empty;
					ManagementClass managementClass = new ManagementClass(StringTable.StringTable.GetString(2062));
					ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
					using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = managementObjectCollection.GetEnumerator())
					{
						while (managementObjectEnumerator.MoveNext())
						{
							ManagementObject ManangementObj = (ManagementObject)managementObjectEnumerator.Current;
							try
							{
								if (IsEqual(text, string.Empty))
								{
									if (GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3018)) != null
										&& GetPropertyValue(GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3018))) != null)
									{
										text = GetPropertyValue(GetPropertyByName(ManangementObj.Properties, StringTable.StringTable.GetString(3018))).ToString();
										if (GetLength(text) > 0 && IndexOfText(text, StringTable.StringTable.GetString(3044)) >= 0)
										{
											text = "";
										}
										if (((PropertyDataCollection)GetProperties(ManangementObj))[StringTable.StringTable.GetString(3106)] != null
											&& ((PropertyDataCollection)GetProperties(ManangementObj))[StringTable.StringTable.GetString(3106)].Value != null)
										{
											if (IsEqual(GetPropertyValue(((PropertyDataCollection)GetProperties(ManangementObj))[StringTable.StringTable.GetString(3106)]).ToString(), StringTable.StringTable.GetString(3136)))
											{
												text = "";
											}
											if (IsEqual(GetPropertyValue(GetPropertyByName(GetProperties(ManangementObj), StringTable.StringTable.GetString(3106))).ToString(), StringTable.StringTable.GetString(3146)))
											{
												text = "";
											}
										}
										if (GetLength(text) == 0)
										{
											text = string.Empty;
										}
									}
								}
							}
							catch
							{
							}
						}
					}
					if (IsEqual(text, string.Empty))
					{
						text = "";
					}
					// NhGeds2uPA holds the full accepted value until the split below trims it.
					AesCipher.NhGeds2uPA = text;
					if (GetLength(AesCipher.NhGeds2uPA) > 0)
					{
						string[] array = (string[])SplitText(AesCipher.NhGeds2uPA, new char[]
						{
							'\\'
						});
						AesCipher.NhGeds2uPA = array[array.Length - 1];
					}
				}
				catch
				{
					// Any failure outside the per-instance handler leaves an empty cached value.
					AesCipher.NhGeds2uPA = "";
				}
			}
			return AesCipher.NhGeds2uPA;
		}
	}
}
