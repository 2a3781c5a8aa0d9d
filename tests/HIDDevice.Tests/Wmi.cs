using System;
using System.IO;

namespace HIDDevice.Tests
{
	/// <summary>
	/// The WMI_DATA file that the hardware readers see. They cache their results for the whole
	/// process, so every test that reads hardware uses this one file.
	/// </summary>
	static class Wmi
	{
		public static readonly string DataFile = Write(
			"[" + M(1362) + "]\n" + M(2844) + "=Board Maker\n" + M(2872) + "=Board Product\n" +
			"[" + M(1564) + "]\n" + M(2844) + "=BIOS-1\n" + M(3574) + "=CPU-1\n" + M(3274) + "=MAC-1\n" +
			"[" + M(1672) + "]\n" + M(2844) + "=Class Maker\n" + M(38) + "=Class Model\n" + M(2964) + "=CLASS-1\n" +
			"[" + M(3158) + "]\n" + M(3220) + "=DISK0\n" + M(3106) + "=Fixed\n" + M(3274) + "=  SERIAL-D  \n" +
			"[" + M(3458) + "]\n" + M(3528) + "=True\n" + M(3550) + "=SYS-1\n");

		public static string M(int id)
		{
			return StringTable.StringTable.GetString(id);
		}

		public static string Write(string text)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			return path;
		}

		public static void Use()
		{
			Environment.SetEnvironmentVariable("WMI_DATA", DataFile);
		}
	}
}
