using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		// Each hardware reader caches its result for the whole process behind its ready flag.
		private static bool cachedTextReady01;

		private static string cachedLeafName = "";

		private static bool altLeafNameResolved;

		private static string NhGeds2uPA = "";

		private static bool cachedTextReady03;

		private static string cachedSerial = "";

		private static bool cachedTextReady04;

		private static string cachedText04 = "";

		private static bool cachedTextReady05;

		private static string cachedText05 = "";

		private static bool cachedTextReady06;

		private static string cachedClassId = "";

		private static bool cachedTextReady07;

		private static string cachedManagerId = "";

		private static bool cachedTextReady08;

		private static string cachedSerialNumber = "";

		private static bool cachedTextReady09;

		private static string cachedText09 = "";

		private static bool cachedTextReady10;

		private static string cachedRegistryValue = "";

		private static bool cachedTextReady11;

		private static string cachedJoinedIdentifiers = "";

		private static bool boardSerialNumberCached;

		private static string cachedBoardSerialNumber = "";

		private static bool cachedTextReady13;

		private static string cachedProcessorSignature = "";

		private static bool cachedTextReady14;

		private static string cachedDiskSerialNumber = "";

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEqual(object e, object o)
		{
			// Strings are compared by value, and two nulls are equal; a non-string argument throws
			// InvalidCastException.
			return (string)e == (string)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNotEqual(object e, object o)
		{
			return (string)e != (string)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemByName(object e, object o)
		{
			// Asking for a property the object lacks throws ManagementException.
			return ((ManagementObject)e)[(string)o];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static char GetCharAt(object e, int o)
		{
			// Throws IndexOutOfRangeException for an index outside the string.
			return ((string)e)[o];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static char ToCharValue(int e)
		{
			// Throws OverflowException for a value outside 0 to 65535.
			return Convert.ToChar(e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReplaceText(object e, object o, object z)
		{
			// Replaces every occurrence; an empty search string throws ArgumentException, and a
			// null one throws ArgumentNullException.
			return ((string)e).Replace((string)o, (string)z);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object TrimText(object e)
		{
			// Removes white space from both ends only.
			return ((string)e).Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object e)
		{
			((IDisposable)e).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCollectionEnumerator(object e)
		{
			return ((ManagementObjectCollection)e).GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSearchResults(object e)
		{
			// GetSearchResults and GetSearchCollection make the same call; each call runs the
			// query again.
			return ((ManagementObjectSearcher)e).Get();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSearchCollection(object e)
		{
			return ((ManagementObjectSearcher)e).Get();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveNextItem(object e)
		{
			return ((ManagementObjectCollection.ManagementObjectEnumerator)e).MoveNext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentItem(object e)
		{
			return ((ManagementObjectCollection.ManagementObjectEnumerator)e).Current;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AddToList(object e, object o)
		{
			// Returns the index at which the item was added.
			return ((ArrayList)e).Add(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListEnumerator(object e)
		{
			return ((ArrayList)e).GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListCurrent(object e)
		{
			return ((IEnumerator)e).Current;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveNextListItem(object e)
		{
			return ((IEnumerator)e).MoveNext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPropertyValue(object e)
		{
			// The value may be null when the property is not set on this machine.
			return ((PropertyData)e).Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProperties(object e)
		{
			return ((ManagementObject)e).Properties;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPropertyByName(object e, object o)
		{
			return ((PropertyDataCollection)e)[(string)o];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object e)
		{
			return ((string)e).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetManagementInstances(object e)
		{
			return ((ManagementClass)e).GetInstances();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int IndexOfText(object e, object o)
		{
			// The search uses the current culture, gives -1 when the text is absent and 0 for an
			// empty search string.
			return ((string)e).IndexOf((string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToUpperText(object e)
		{
			// Uses the current culture's casing rules.
			return ((string)e).ToUpper();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SplitText(object e, object o)
		{
			// Empty parts are kept, so two adjacent separators give an empty string between them.
			return ((string)e).Split((char[])o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThree(object e, object o, object z)
		{
			return string.Concat((string)e, (string)o, (string)z);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEncodedBytes(object e, object o)
		{
			return ((Encoding)e).GetBytes((string)o);
		}

		/// <summary>
		/// An MD5 digest: 16 bytes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHashedValue(object e)
		{
			// Always 16 bytes whatever the input length; for example, the 4 UTF-16 bytes of "AB"
			// give 16.
			return new MD5CryptoServiceProvider().ComputeHash((byte[])e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUnicodeEncoding()
		{
			// UTF-16 little-endian, two bytes per char for most text, so "AB" encodes as 4 bytes.
			return Encoding.Unicode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseMachineKeyStore(bool e)
		{
			// This is a process-wide setting: it affects every RSACryptoServiceProvider created
			// afterwards without CspParameters, KeyProtector's included.
			RSACryptoServiceProvider.UseMachineKeyStore = e;
		}

		/// <summary>
		/// A key already set keeps its position and takes the new value and comment.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ConfigureEntry(object e, object o, object z, object aa)
		{
			((AesCipher.ConfigEntry2)e).Initialize((string)o, (string)z, (string)aa);
		}

		/// <summary>
		/// A section with the same name is replaced in its place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddItem(object e, object o)
		{
			((AesCipher.ConfigSection)e).AddEntry((AesCipher.ConfigEntry2)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBufferedValue(object e)
		{
			return ((AesCipher.ActivationContext)e).GetResult();
		}
	}
}
