/*
 * Three nested helpers live here: a store that parses a flat list of parameter tokens into
 * first-wins key/value pairs, a signature checker that holds a KeyProtector plus thin wrappers
 * over streams, strings, Base64 and key XML, and a table-driven CRC-32. The CRC table must be
 * built by BuildTable, directly or through the Hash* methods, before ComputeHash2 will run. The
 * text helpers GetAsciiBytes, BytesToDecimalString and GetEncodedBytes all route through
 * ComputeHash2, so they need the table too. The signature check forwards to
 * KeyProtector.VerifyHash and turns any exception into false.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace HardwareInfo
{
internal
sealed
partial
class
AesCipher
{
internal
sealed
partial
class
KeyValueStore
{
/// <summary>
/// Maps each parsed key to its string value; the first value stored for a key is kept and later
/// ones are ignored.
/// </summary>
private
Hashtable
entries;
#region Constructors

[MethodImpl(MethodImplOptions.NoInlining)]
public
KeyValueStore(string[]
parameters) {
entries = new Hashtable();
Regex splitter = new Regex(StringTable.StringTable.GetString(4606), RegexOptions.Compiled);
Regex remover = new Regex(StringTable.StringTable.GetString(4638), RegexOptions.Compiled);
string key = null;
// Each token is split into at most three parts, and key holds a name still waiting for its value.
// A one-part token supplies that value, a two-part token starts a new name from parts[1], and a
// three-part token carries name and value together. So a two-part token naming k followed by a
// one-part token v stores k with the cleaned-up v.
foreach (string parameter in parameters) {
string[] parts = (string[])SplitWithRegex(splitter, parameter, 3);
switch (parts.Length) {
case 1:
// A lone value arriving with no pending name is dropped.
if (key != null) {
if (!ContainsKey(entries, key)) {
parts[0] = (string)ReplaceWithRegex(remover, parts[0], StringTable.StringTable.GetString(4676));
AddEntry(entries, key, parts[0]);
}
key = null;
}
break;
case 2:
// A new name arriving while another is pending gives the pending one a fixed default value from
// the string table.
if (key != null && !ContainsKey(entries, key)) {
AddEntry(entries, key, StringTable.StringTable.GetString(4684));
}
key = parts[1];
break;
case 3:
if (key != null && !ContainsKey(entries, key)) {
AddEntry(entries, key, StringTable.StringTable.GetString(4684));
}
key = parts[1];
if (!ContainsKey(entries, key)) {
parts[2] = (string)ReplaceWithRegex(remover, parts[2], StringTable.StringTable.GetString(4676));
AddEntry(entries, key, parts[2]);
}
key = null;
break;
}
}
// A name still pending after the last token also gets the default value.
if (key != null && !ContainsKey(entries, key)) {
AddEntry(entries, key, StringTable.StringTable.GetString(4684));
}
}
#endregion

#region Implementation

[MethodImpl(MethodImplOptions.NoInlining)]
public
string
GetValue(string key) {
// The Hashtable indexer returns null for a missing key, so unknown keys yield null instead of
// throwing.
return (string)entries[key];
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object
SplitWithRegex(object s, object strP, int num) {
// At most num pieces are returned, and the rest of the input stays in the last piece.
return ((Regex)s).Split((string)strP, num);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
bool
ContainsKey(object s, object key) {
return ((Hashtable)s).Contains(key);
}
#endregion
}



internal
sealed
partial
class
SignatureVerifier {

#region Constructors

[MethodImpl(MethodImplOptions.NoInlining)]
public
SignatureVerifier(KeyProtector
info) {
// These fields get non-null defaults before the try, so they hold values even when setup fails.
buffer = new byte[0];
keyContainer = "";
// Any exception, including the null-argument one, is swallowed. failed is cleared only after
// SetScheme returns, so a null info leaves it unchanged.
try {
if (info == null) {
throw new ArgumentNullException(StringTable.StringTable.GetString(4426));
}
SetScheme(info);
failed = false;
} catch {
}
}
#endregion

#region Implementation

[MethodImpl(MethodImplOptions.NoInlining)]
public
KeyProtector
GetScheme()
{
// Lazily creates a default KeyProtector on the first request when none was set. A failure during
// creation is swallowed and null is returned.
try {
if (keyProtector == null) {
keyProtector = new KeyProtector();
}
} catch {
}
return keyProtector;
}

[MethodImpl(MethodImplOptions.NoInlining)]
public
void
SetScheme(KeyProtector
Value) {
keyProtector = Value;
}

[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
bool
Verify(KeyProtector
info, byte[] hash, byte[] signature) {
try {
// Any exception from malformed keys or arrays is reported as an invalid signature.
return VerifyWithScheme(info, hash, signature);
} catch {
return false;
}
}


/// <summary>
/// Like the helpers below, this casts its boxed arguments and forwards to one framework call, so a
/// wrong argument type surfaces as InvalidCastException.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
void
FillRandom (object s, object buffer) {
((RandomNumberGenerator)s).GetBytes((byte[])buffer);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
long GetStreamLength (object value) {
return ((Stream)value).Length;
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object GetBaseStream (object value) {
return ((BinaryReader)value).BaseStream;
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object ReadBytes2 (object value, int count) {
return ((BinaryReader)value).ReadBytes(count);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
void CloseReader (object s) {
((BinaryReader)s).Close();
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
void CloseStream(object s) {
((Stream)s).Close();
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object ReadLine2(object s) {
return ((TextReader)s).ReadLine();
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object DecodeBase64 (object s) {
return Convert.FromBase64String((string)s);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
void ImportXmlKey(object s, object xmlString) {
((AsymmetricAlgorithm)s).FromXmlString((string)xmlString);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
int GetLength (object value) {
return ((string)value).Length;
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object ExportXmlKey(object s, bool includePrivateParameters) {
return ((AsymmetricAlgorithm)s).ToXmlString(includePrivateParameters);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
void DisposeObject (object s) {
((IDisposable)s).Dispose();
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object TrimText(object s) {
return ((string)s).Trim();
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object ToCharBuffer (object value) {
return ((string)value).ToCharArray();
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object SubstringOf (object s, int startIndex, int length) {
return ((string)s).Substring(startIndex, length);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
byte ParseByte(object value) {
return Convert.ToByte((string)value);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object SplitText (object s, object separator) {
return ((string)s).Split((char[])separator);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
void WriteText(object s, object value) {
((TextWriter)s).Write((string)value);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object EncodeBase64 (object s) {
return Convert.ToBase64String((byte[])s);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object ConcatText (object str0, object strP, object str1) {
return string.Concat((string)str0, (string)strP, (string)str1);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object OpenFile(object path, FileMode mode, FileAccess access, FileShare share) {
return File.Open((string)path, mode, access, share);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
int ReadStream(object s, object buffer, int offset, int count) {
return ((Stream)s).Read((byte[])buffer, offset, count);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
bool
VerifyWithScheme (object s, object hash, object signature) {
// Returns KeyProtector.VerifyHash's answer for the given hash and signature.
return ((KeyProtector)s).VerifyHash((byte[])hash, (byte[])signature);
}
#endregion
}



internal
sealed
class
Crc32
{
/// <summary>
/// Private constructor, so the class is used only through its static members.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private
Crc32() {
}

/// <summary>
/// Holds one CRC remainder for each of the 256 byte values. The static constructor allocates it,
/// but every entry stays zero until BuildTable fills it.
/// </summary>
static uint[] crcTable;

static uint polynomial = 0xedb88320u;

/// <summary>
/// Set once the table is filled and never reset, which makes the build one-time.
/// </summary>
static bool tableReady;

[MethodImpl(MethodImplOptions.NoInlining)]
static Crc32 () {
crcTable = new uint [256];
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static bool IsTableReady () {
return tableReady;
}

[CLSCompliant(false)]
public static uint Polynomial {
[MethodImpl(MethodImplOptions.NoInlining)]
get {
return polynomial;
}
}

[MethodImpl(MethodImplOptions.NoInlining)]
[CLSCompliant(false)]
public static void BuildTable (uint e) {
// Only the first call takes effect; later calls, even with a different polynomial, return without
// changing polynomial or table.
if (tableReady) {
return;
}
polynomial = e;
// Each entry is the reflected CRC of its index: eight right shifts, xoring in the polynomial
// whenever the dropped bit is 1. With 0xEDB88320, index 128 becomes 1 after seven shifts, and the
// eighth step gives 0xEDB88320.
for (uint index = 0u; index < 256u; index++) {
uint entry = index;
for (uint bit = 8u; bit > 0u; bit--) {
if ((entry & 1u) == 0u) {
entry >>= 1;
} else {
entry = entry >> 1 ^ polynomial;
}
}
crcTable [index] = entry;
}
tableReady = true;
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static void HashInt32 (int value) {
// The round trip reinterprets the int's bits as a uint, so -1 becomes 0xFFFFFFFF, which is then
// used as the polynomial.
byte[] bytes = (byte[])Int32ToBytes (value);
uint uint_ = BytesToUInt32 (bytes, 0);
HashUInt32 (uint_);
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static void HashInt64 (long value) {
// Only the low 32 bits are kept; the high half of the long is discarded.
uint uint_ = (uint)(value & 4294967295L);
HashUInt32 (uint_);
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static void HashPolynomial () {
HashUInt32 (0xedb88320u);
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static byte[] ComputeHash2 (byte[] data) {
if (!tableReady) {
throw new InvalidOperationException(StringTable.StringTable.GetString(4436));
}
uint length = (uint)data.Length;
// The register starts with all bits set, and each byte picks a table entry by its xor with the
// register's low byte. Empty input leaves 0xFFFFFFFF, which the final xor turns into 0, returned
// as four zero bytes.
uint crc = 0xffffffffu;
for (uint index = 0u; index < length; index++) {
crc = (crc >> 8) ^ crcTable [(data [index] ^ crc) & 0xffu];
}
// BitConverter writes the four bytes in the machine's byte order.
return (byte[])UInt32ToBytes (crc ^ 0xffffffffu);
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static byte[] GetAsciiBytes (string s) {
// Returns the four-byte CRC of the ASCII bytes, not the ASCII bytes themselves, because
// EncodeBoxed routes through GetEncodedBytes.
return (byte[])EncodeBoxed (s, Encoding.ASCII);
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static string BytesToDecimalString (string s) {
string text = "";
// Formats each of the four CRC bytes with a format string from the string table and appends them,
// so the result's length depends on that format.
byte[] bytes = (byte[])EncodeBoxed (s, GetAsciiEncoding ());
for (int index = 0; index < bytes.Length; index++) {
text += bytes [index].ToString (StringTable.StringTable.GetString(2996));
}
return text;
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static byte[] GetEncodedBytes (string s, Encoding enc) {
return ComputeHash2 ((byte[])EncodeText (enc, s));
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object
Int32ToBytes (int
value) {
return BitConverter.GetBytes(value);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
uint
BytesToUInt32 (object value, int index) {
return BitConverter.ToUInt32((byte[])value, index);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
void
HashUInt32 (uint value) {
// Passes the value on as the polynomial, which only matters before the table has been built.
BuildTable(value);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object
UInt32ToBytes (uint
value) {
return BitConverter.GetBytes(value);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object
EncodeBoxed (object s, object enc) {
// Goes through GetEncodedBytes, so the result is the CRC bytes of the encoded text.
return GetEncodedBytes((string)s, (Encoding)enc);
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object
GetAsciiEncoding()
{
return Encoding.ASCII;
}


[MethodImpl(MethodImplOptions.NoInlining)]
internal
static
object
EncodeText (object enc, object s) {
return ((Encoding)enc).GetBytes((string)s);
}
}
}
}
