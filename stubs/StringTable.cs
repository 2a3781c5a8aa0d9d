// Stand-in for the obfuscation runtime's hidden string table. The texts stay hidden: every look-up
// gives the marker that the first commit already shows for an id, never a decoded string.
using System.Security.Cryptography;

namespace StringTable
{
	internal static class StringTable
	{
		internal static string GetString(int id)
		{
			return "Gt6bJqG2BC1YnMHv4v.ev2i4POxV(" + id + ")";
		}

		internal static string Get(int id)
		{
			return GetString(id);
		}

		internal static string ev2i4POxV(int id)
		{
			return GetString(id);
		}

		/// <summary>
		/// An MD5 digest: 16 bytes.
		/// </summary>
		internal static byte[] ComputeDigest(byte[] data)
		{
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(data);
			}
		}
	}
}
