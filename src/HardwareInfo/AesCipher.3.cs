/*
 * Reads hardware identifiers through WMI and keeps them in static fields so later calls reuse the
 * first result. Each WMI reader opens a management class, walks its instances with an enumerator
 * and takes the first usable value of a named property. Exceptions per instance and for the whole
 * query are swallowed, so a failure yields an empty string. The composite getters join two or
 * three of these values with the StringTable entry 2990 as a separator. Most getters set their
 * ready flag once an attempt ends; those without a try block set it only if their reader returns.
 */
namespace HardwareInfo {
	using System;
	using System.Management;
	
	
	internal sealed partial class AesCipher {

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetSystemSerialNumber() {
			// Runs only on the first call. The flag is set at the end even when the query throws,
			// so a failed lookup is never retried and cachedSerialNumber keeps its earlier value.
			if (!cachedTextReady08) {
				try {
					string text = string.Empty;
					ManagementClass managementClass = new ManagementClass(StringTable.StringTable
						.GetString(3458));
					ManagementObjectCollection managementObjects = (ManagementObjectCollection)GetManagementInstances(managementClass);
					ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjects);
					try {
						while (MoveNextItem(managementObjectEnumerator)) {
							ManagementObject managementObject = (ManagementObject)GetCurrentItem(managementObjectEnumerator);
							// The check sits before the property read, so the first instance that
							// qualifies supplies the value and the loop stops at the next
							// instance.
							if (!IsEqual(text, string.Empty)) {
								break;
							}
							try {
								// An instance qualifies only if property 3528 exists and is true
								// and property 3550 is non-null. If 3528 holds something other
								// than a bool, the unboxing cast throws, the empty catch absorbs
								// it, and the scan moves to the next instance.
								if (GetItemByName(managementObject, StringTable.StringTable
									.GetString(3528)) != null
									&& (bool)GetItemByName(managementObject, StringTable.StringTable
										.GetString(3528))
									&& GetItemByName(managementObject, StringTable.StringTable
										.GetString(3550)) != null) {
									text = GetItemByName(managementObject, StringTable.StringTable
										.GetString(3550)).ToString();
									// The raw value goes through ReplaceText with entry 62 and an
									// empty replacement before it is stored.
									text = (string)ReplaceText(text, StringTable.StringTable
										.GetString(62), "");
								}
							} catch {
							}
						}
					} finally {
						// Runs even when the loop throws, so the WMI enumerator is released on
						// every path.
						if (managementObjectEnumerator != null) {
							DisposeObject(managementObjectEnumerator);
						}
					}
					// This line is reached only if creating the class and enumerating it succeed;
					// otherwise the field is left as it was.
					cachedSerialNumber = text;
				} catch {
				}
				cachedTextReady08 = true;
			}
			if (IsEqual(cachedSerialNumber, string.Empty)) {
				cachedSerialNumber = "";
			}
			return cachedSerialNumber;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetSystemUuid() {
			if (!cachedTextReady09) {
				try {
					// ReadWmiPathLeaf is tried first. The instance scan below is only a fallback
					// for when that returns an empty string.
					string text = (string)ReadWmiPathLeaf();
					if (GetLength(text) == 0) {
						text = string.Empty;
						ManagementClass managementClass = new ManagementClass(StringTable.StringTable
							.GetString(3458));
						ManagementObjectCollection managementObjects = (ManagementObjectCollection)GetManagementInstances(managementClass);
						ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjects);
						try {
							while (MoveNextItem(managementObjectEnumerator)) {
								ManagementObject managementObject = (ManagementObject)managementObjectEnumerator.Current;
								if (!IsEqual(text, string.Empty)) {
									break;
								}
								try {
									// The test matches the serial-number scan but also requires
									// the 3550 value to be non-empty as text. An empty value is
									// therefore skipped here instead of ending the search.
									if (GetItemByName(managementObject, StringTable.StringTable
										.GetString(3528)) != null
										&& (bool)managementObject[StringTable.StringTable.GetString(3528)]
										&& GetItemByName(managementObject, StringTable.StringTable
											.GetString(3550)) != null
										&& GetLength(GetItemByName(managementObject, StringTable.StringTable
											.GetString(3550)).ToString()) > 0) {
										// The value is upper-cased before the replacement, so
										// "ab-12" becomes "AB-12" and then goes through
										// ReplaceText with entry 62. Even from the same instance
										// and property, this result can differ in case from
										// GetSystemSerialNumber.
										text = GetItemByName(managementObject, StringTable.StringTable
											.GetString(3550)).ToString().ToUpper();
										text = (string)ReplaceText(text, StringTable.StringTable
											.GetString(62), "");
									}
								} catch {
								}
							}
						} finally {
							if (managementObjectEnumerator != null) {
								DisposeObject(managementObjectEnumerator);
							}
						}
					}
					cachedText09 = text;
				} catch {
				}
				cachedTextReady09 = true;
			}
			if (IsEqual(cachedText09, string.Empty)) {
				cachedText09 = "";
			}
			return cachedText09;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetRegistryValue() {
			if (!cachedTextReady10) {
				try {
					// No registry is read: the result is the BIOS reader's value, the separator,
					// then the processor signature. If BIOS returns "X1" and the processor returns
					// "P9", the result is "X1", the separator, then "P9". If both are empty, only
					// the separator remains, which is not empty, so the check below leaves it
					// unchanged.
					cachedRegistryValue = (string)ConcatThree(GetBiosSerialNumber(), StringTable.StringTable
						.GetString(2990), GetProcessorSignature());
				} catch {
				}
				cachedTextReady10 = true;
			}
			if (IsEqual(cachedRegistryValue, string.Empty)) {
				cachedRegistryValue = "";
			}
			return cachedRegistryValue;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetJoinedIdentifiers() {
			if (!cachedTextReady11) {
				try {
					// This is a five-part join of BIOS value, separator, processor signature,
					// separator and MAC value. GetBiosSerialNumber and GetMacAddress do not cache,
					// so the first call here issues fresh queries; the processor part comes from
					// the shared cache.
					string[] array = new string[5] {
						(string)GetBiosSerialNumber(),
						StringTable.StringTable.GetString(2990),
						GetProcessorSignature(),
						StringTable.StringTable.GetString(2990),
						(string)GetMacAddress()
					};
					cachedJoinedIdentifiers = string.Concat(array);
				} catch {
				}
				cachedTextReady11 = true;
			}
			if (IsEqual(cachedJoinedIdentifiers, string.Empty)) {
				cachedJoinedIdentifiers = "";
			}
			return cachedJoinedIdentifiers;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetBoardSerialNumber() {
			// There is no try block here. If ReadBoardSerial throws, the flag stays false and the
			// next call tries again.
			if (!boardSerialNumberCached) {
				cachedBoardSerialNumber = (string)ReadBoardSerial();
				boardSerialNumberCached = true;
			}
			return cachedBoardSerialNumber;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetProcessorId() {
			// Has no cache of its own; GetProcessorSignature stores its result. Each direct call
			// issues a new query.
			try {
				string text = string.Empty;
				ManagementClass managementClass = new ManagementClass(StringTable.StringTable
					.GetString(1564));
				ManagementObjectCollection managementObjects = (ManagementObjectCollection)GetManagementInstances(managementClass);
				using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjects)) {
					while (MoveNextItem(managementObjectEnumerator)) {
						ManagementObject managementObject = (ManagementObject)managementObjectEnumerator.Current;
						try {
							// Instances that lack property 3574, or whose value is null, are
							// skipped without touching text.
							if (GetPropertyByName(GetProperties(managementObject), StringTable.StringTable
								.GetString(3574)) == null) {
								continue;
							}
							if (GetPropertyValue(GetPropertyByName(managementObject.Properties, StringTable.StringTable
								.GetString(3574))) == null) {
								continue;
							}
							if (!IsEqual(text, string.Empty)) {
								continue;
							}
							text = GetPropertyValue(GetPropertyByName(managementObject.Properties, StringTable.StringTable
								.GetString(3574))).ToString();
							// Stops at the first non-empty value. An empty string resets text, and
							// the scan continues with the next instance.
							if (GetLength(text) != 0) {
								break;
							}
							text = string.Empty;
						} catch {
						}
					}
				}
				if (IsEqual(text, string.Empty)) {
					text = "";
				}
				return text;
			} catch {
				string result = "";
				return result;
			}
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetProcessorSignature() {
			if (!cachedTextReady13) {
				// Needs no try block because GetProcessorId catches everything. The flag is
				// therefore always set after the first call, and an empty result stays cached for
				// good.
				cachedProcessorSignature = (string)GetProcessorId();
				cachedTextReady13 = true;
			}
			return cachedProcessorSignature;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetBiosSerialNumber() {
			try {
				string text = string.Empty;
				// Uses the same class entry 1564 as GetProcessorId and GetMacAddress, each running
				// its own query. The three differ only in the property they read: 3574, 2844 or
				// 3274.
				ManagementClass managementClass = new ManagementClass(StringTable.StringTable
					.GetString(1564));
				ManagementObjectCollection managementObjects = (ManagementObjectCollection)GetManagementInstances(managementClass);
				using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjects)) {
					while (MoveNextItem(managementObjectEnumerator)) {
						ManagementObject managementObject = (ManagementObject)GetCurrentItem(managementObjectEnumerator);
						try {
							// Only null-valued properties are skipped here. An empty value resets
							// text and the scan goes on, so the first non-empty value from any
							// instance wins.
							if (IsEqual(text, string.Empty)
								&& GetPropertyByName(GetProperties(managementObject), StringTable.StringTable
									.GetString(2844)) != null
								&& GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringTable.StringTable
									.GetString(2844))) != null) {
								text = GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringTable.StringTable
									.GetString(2844))).ToString();
								if (GetLength(text) != 0) {
									break;
								}
								text = string.Empty;
							}
						} catch {
						}
					}
				}
				if (IsEqual(text, string.Empty)) {
					text = "";
				}
				return text;
			} catch {
				string result = "";
				return result;
			}
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetDiskDriveSerial() {
			if (!cachedTextReady14) {
				// Nothing here catches exceptions. If ReadPrimarySerial throws, the flag stays
				// false and the next call reads again; any returned value, even an empty one, is
				// kept.
				cachedDiskSerialNumber = (string)ReadPrimarySerial();
				cachedTextReady14 = true;
			}
			return cachedDiskSerialNumber;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetMacAddress() {
			try {
				string text = string.Empty;
				ManagementClass managementClass = new ManagementClass(StringTable.StringTable
					.GetString(1564));
				ManagementObjectCollection managementObjects = (ManagementObjectCollection)GetManagementInstances(managementClass);
				using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjects)) {
					while (MoveNextItem(managementObjectEnumerator)) {
						ManagementObject managementObject = (ManagementObject)GetCurrentItem(managementObjectEnumerator);
						try {
							// Follows the same first-non-empty rule as the BIOS reader, applied to
							// property 3274.
							if (IsEqual(text, string.Empty)
								&& GetPropertyByName(managementObject.Properties, StringTable.StringTable
									.GetString(3274)) != null
								&& GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringTable.StringTable
									.GetString(3274))) != null) {
								text = GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringTable.StringTable
									.GetString(3274))).ToString();
								if (text.Length != 0) {
									break;
								}
								text = string.Empty;
							}
						} catch {
						}
					}
				}
				if (IsEqual(text, string.Empty)) {
					text = "";
				}
				return text;
			} catch {
				// Failures in the query itself give an empty string, like the other uncached
				// readers.
				string result = "";
				return result;
			}
		}
	}
}
