/*
 * Reads serial and identifier strings through WMI queries and classes, keeping each result in a
 * static field guarded by a ready flag, so each lookup runs only on the first call and later calls
 * return the stored text. The two drive readers make two passes. First they filter one query's
 * objects by property values and collect an identifier from each object that passes. Then they
 * scan a second query's objects for one whose tag property equals a collected identifier, and take
 * its serial property. The query code runs inside catch-all blocks, so failures give empty or
 * fallback text rather than exceptions.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	using StringTable = StringTable.StringTable;

	internal sealed partial class AesCipher
	{
		/// <summary>
		/// Returns a serial from the first pass if any drive has a usable one, otherwise tries the
		/// second pass, and returns "" when neither finds one. The ready flag is set before any
		/// query runs, so a failed or empty attempt is never retried; later calls return whatever
		/// cachedSerial holds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadPrimarySerial()
		{
			if (cachedTextReady03)
			{
				return cachedSerial;
			}
			cachedTextReady03 = true;
			try
			{
				ArrayList candidates = new ArrayList();
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(StringTable.ev2i4POxV(3158));
				ManagementObjectCollection.ManagementObjectEnumerator drives = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(GetSearchResults(searcher));
				try
				{
					while (MoveNextItem(drives))
					{
						ManagementObject drive = (ManagementObject)GetCurrentItem(drives);
						// Drives lacking either the identifier property or the type property are
						// skipped. The next two tests also skip drives whose type value equals
						// either of two string-table values.
						if (drive[StringTable.ev2i4POxV(3220)] == null || drive[StringTable.ev2i4POxV(3106)] == null)
						{
							continue;
						}
						if (!IsNotEqual(GetItemByName(drive, StringTable.ev2i4POxV(3106)).ToString(), StringTable.ev2i4POxV(3136)))
						{
							continue;
						}
						if (!IsNotEqual(drive[StringTable.ev2i4POxV(3106)].ToString(), StringTable.ev2i4POxV(3146)))
						{
							continue;
						}
						// A drive is also skipped when a further property is present and equals
						// another table value.
						if (GetItemByName(drive, StringTable.ev2i4POxV(3062)) != null && IsEqual(GetItemByName(drive, StringTable.ev2i4POxV(3062)).ToString(), StringTable.ev2i4POxV(3240)))
						{
							continue;
						}
						object serial = GetItemByName(drive, StringTable.ev2i4POxV(3274));
						// A serial counts only when it is non-null, is not blank after trimming,
						// and does not start with the character ToCharValue(31) returns. The first
						// drive that qualifies ends the search, so enumeration order decides the
						// result.
						if (serial != null && !IsEqual(TrimText(serial.ToString()), string.Empty) && GetCharAt(serial.ToString(), 0) != ToCharValue(31))
						{
							cachedSerial = (string)TrimText(serial.ToString());
							return cachedSerial;
						}
						// A drive without a usable serial leaves its identifier as a candidate for
						// the second pass; for example, drives X and Y with blank serials give
						// candidates [X, Y].
						AddToList(candidates, GetItemByName(drive, StringTable.ev2i4POxV(3220)).ToString());
					}
				}
				finally
				{
					if (drives != null)
					{
						DisposeObject(drives);
					}
				}
				// The second query's collection is enumerated afresh for every candidate, so each
				// candidate is compared against all of its objects.
				searcher = new ManagementObjectSearcher(StringTable.ev2i4POxV(3302));
				ManagementObjectCollection media = (ManagementObjectCollection)GetSearchResults(searcher);
				IEnumerator candidateEnumerator = (IEnumerator)GetListEnumerator(candidates);
				try
				{
					while (MoveNextListItem(candidateEnumerator))
					{
						string candidate = (string)GetListCurrent(candidateEnumerator);
						ManagementObjectCollection.ManagementObjectEnumerator mediaEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(media);
						try
						{
							while (MoveNextItem(mediaEnumerator))
							{
								ManagementObject medium = (ManagementObject)(object)mediaEnumerator.Current;
								if (GetItemByName(medium, StringTable.ev2i4POxV(3372)) == null)
								{
									continue;
								}
								string tag = GetItemByName(medium, StringTable.ev2i4POxV(3372)).ToString();
								if (!IsEqual(tag, candidate))
								{
									continue;
								}
								if (medium[StringTable.ev2i4POxV(3274)] == null)
								{
									continue;
								}
								object serial = GetItemByName(medium, StringTable.ev2i4POxV(3274));
								// Once a matching object is found, a null, empty or
								// ToCharValue(31)-led serial breaks the inner loop and moves on to
								// the next candidate. For example, if candidate X matches an
								// object with an empty serial, Y is tried next.
								if (serial == null)
								{
									break;
								}
								if (IsEqual(serial.ToString(), string.Empty))
								{
									break;
								}
								if (GetCharAt(serial.ToString(), 0) == ToCharValue(31))
								{
									break;
								}
								// Unlike the first pass, this serial is trimmed and then has every
								// occurrence of a string-table value removed before it is cached.
								// The empty test above uses the untrimmed text, so a
								// whitespace-only serial is cached as "".
								cachedSerial = (string)ReplaceText(TrimText(serial.ToString()), StringTable.ev2i4POxV(2424), "");
								return cachedSerial;
							}
						}
						finally
						{
							if (mediaEnumerator != null)
							{
								DisposeObject(mediaEnumerator);
							}
						}
					}
				}
				finally
				{
					// The ArrayList enumerator is disposed only when it implements IDisposable.
					IDisposable disposable = (object)candidateEnumerator as IDisposable;
					if (disposable != null)
					{
						DisposeObject(disposable);
					}
				}
			}
			catch
			{
				// Because the flag is already set, every later call returns this "".
				cachedSerial = "";
			}
			// Reached when no candidate produced a serial or a query threw; this call then returns
			// "".
			return "";
		}

		/// <summary>
		/// Caches ReadManagerProperty's result in its own field. If that call throws, a
		/// string-table fallback is stored instead, and the stored value is returned on every later
		/// call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadCachedValue()
		{
			if (cachedTextReady04)
			{
				return cachedText04;
			}
			cachedTextReady04 = true;
			try
			{
				cachedText04 = (string)ReadManagerProperty();
			}
			catch
			{
				cachedText04 = StringTable.ev2i4POxV(3382);
			}
			return cachedText04;
		}

		/// <summary>
		/// Runs the same two-pass drive lookup as ReadPrimarySerial, with three differences: the
		/// first pass only collects identifiers and never returns a serial, the extra property
		/// filter is absent, and the matched serial is only trimmed. On success the result goes to
		/// cachedText05, which later calls return.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadBoardSerial()
		{
			if (cachedTextReady05)
			{
				return cachedText05;
			}
			cachedTextReady05 = true;
			try
			{
				ArrayList candidates = new ArrayList();
				ManagementObjectCollection.ManagementObjectEnumerator drives = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(GetSearchCollection(new ManagementObjectSearcher(StringTable.ev2i4POxV(3158))));
				try
				{
					while (MoveNextItem(drives))
					{
						ManagementObject drive = (ManagementObject)GetCurrentItem(drives);
						if (GetItemByName(drive, StringTable.ev2i4POxV(3220)) == null)
						{
							continue;
						}
						if (drive[StringTable.ev2i4POxV(3106)] == null)
						{
							continue;
						}
						if (!IsNotEqual(GetItemByName(drive, StringTable.ev2i4POxV(3106)).ToString(), StringTable.ev2i4POxV(3136)))
						{
							continue;
						}
						if (!IsNotEqual(GetItemByName(drive, StringTable.ev2i4POxV(3106)).ToString(), StringTable.ev2i4POxV(3146)))
						{
							continue;
						}
						AddToList(candidates, GetItemByName(drive, StringTable.ev2i4POxV(3220)).ToString());
					}
				}
				finally
				{
					if (drives != null)
					{
						DisposeObject(drives);
					}
				}
				ManagementObjectCollection media = (ManagementObjectCollection)GetSearchCollection(new ManagementObjectSearcher(StringTable.ev2i4POxV(3302)));
				IEnumerator candidateEnumerator = (IEnumerator)GetListEnumerator(candidates);
				try
				{
					while (candidateEnumerator.MoveNext())
					{
						string candidate = (string)GetListCurrent(candidateEnumerator);
						ManagementObjectCollection.ManagementObjectEnumerator mediaEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(media);
						try
						{
							while (MoveNextItem(mediaEnumerator))
							{
								ManagementObject medium = (ManagementObject)GetCurrentItem(mediaEnumerator);
								if (GetItemByName(medium, StringTable.ev2i4POxV(3372)) == null)
								{
									continue;
								}
								if (!IsEqual(medium[StringTable.ev2i4POxV(3372)].ToString(), candidate))
								{
									continue;
								}
								if (GetItemByName(medium, StringTable.ev2i4POxV(3274)) == null)
								{
									continue;
								}
								object serial = GetItemByName(medium, StringTable.ev2i4POxV(3274));
								// As in ReadPrimarySerial, an unusable serial on the matching
								// object moves on to the next candidate.
								if (serial == null)
								{
									break;
								}
								if (IsEqual(serial.ToString(), string.Empty))
								{
									break;
								}
								if (GetCharAt(serial.ToString(), 0) == ToCharValue(31))
								{
									break;
								}
								cachedText05 = (string)TrimText(serial.ToString());
								return cachedText05;
							}
						}
						finally
						{
							if (mediaEnumerator != null)
							{
								DisposeObject(mediaEnumerator);
							}
						}
					}
				}
				finally
				{
					IDisposable disposable = (object)candidateEnumerator as IDisposable;
					if (disposable != null)
					{
						DisposeObject(disposable);
					}
				}
			}
			catch
			{
				// With the flag already set, later calls return this "".
				cachedText05 = "";
			}
			return "";
		}

		/// <summary>
		/// Returns the first non-empty value of one property across a class's instances, or
		/// string.Empty if none has one. The flag is set after the attempt even when it throws, so
		/// the class is queried only once; an exception before the assignment leaves cachedClassId
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadClassProperty()
		{
			if (!cachedTextReady06)
			{
				try
				{
					string text = string.Empty;
					ManagementClass managementClass = new ManagementClass(StringTable.ev2i4POxV(1672));
					ManagementObjectCollection instances = managementClass.GetInstances();
					ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
					try
					{
						while (MoveNextItem(managementObjectEnumerator))
						{
							ManagementObject instance = (ManagementObject)GetCurrentItem(managementObjectEnumerator);
							if (!IsEqual(text, string.Empty))
							{
								continue;
							}
							try
							{
								// The per-instance catch swallows failures such as a missing
								// property or a null value, so one bad instance does not end the
								// scan.
								text = GetPropertyValue(((PropertyDataCollection)GetProperties(instance))[StringTable.ev2i4POxV(2964)]).ToString();
								// A non-empty value ends the loop; an empty one is reset so the
								// scan goes on to the next instance.
								if (GetLength(text) != 0)
								{
									break;
								}
								text = string.Empty;
							}
							catch
							{
							}
						}
					}
					finally
					{
						if (managementObjectEnumerator != null)
						{
							DisposeObject(managementObjectEnumerator);
						}
					}
					cachedClassId = text;
				}
				catch
				{
				}
				cachedTextReady06 = true;
			}
			return cachedClassId;
		}

		/// <summary>
		/// Uses the same first-non-empty scan as ReadClassProperty, over another class and reading
		/// the property the drive readers use for serials. The result is stored and the flag is set
		/// even when the query throws, so an early exception leaves "".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadManagerProperty()
		{
			if (!cachedTextReady07)
			{
				string text = string.Empty;
				try
				{
					if (IsEqual(text, string.Empty))
					{
						ManagementClass managementClass = new ManagementClass(StringTable.ev2i4POxV(3416));
						ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
						ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
						try
						{
							while (MoveNextItem(managementObjectEnumerator))
							{
								ManagementObject instance = (ManagementObject)(object)managementObjectEnumerator.Current;
								if (!IsEqual(text, string.Empty))
								{
									continue;
								}
								try
								{
									string value = GetPropertyValue(GetPropertyByName(GetProperties(instance), StringTable.ev2i4POxV(3274))).ToString();
									text = value;
									if (GetLength(text) != 0)
									{
										break;
									}
									text = string.Empty;
								}
								catch
								{
								}
							}
						}
						finally
						{
							if (managementObjectEnumerator != null)
							{
								DisposeObject(managementObjectEnumerator);
							}
						}
					}
				}
				catch
				{
				}
				cachedManagerId = text;
				cachedTextReady07 = true;
			}
			if (IsEqual(cachedManagerId, string.Empty))
			{
				cachedManagerId = "";
			}
			return cachedManagerId;
		}
	}
}
