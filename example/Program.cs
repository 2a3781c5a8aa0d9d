// Example: prints this machine's hardware ID, then what the licence record named on the command
// line says. It opens no dialog, so it ends by itself.
using System;
using HardwareInfo;

namespace HIDDevice.Example
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: HIDDevice.Example.exe LICENCE-FILE");
				return 2;
			}
			AesCipher.DigestHelper.Warmup();
			Console.WriteLine("Hardware ID: " + AesCipher.BuildHardwareId(true, true, true, true));

			AesCipher.DigestHelper licence = new AesCipher.DigestHelper();
			licence.LoadFromPath(args[0]);
			Console.WriteLine("Registered:  " + licence.IsRegistered);
			Console.WriteLine("Expires:     " + licence.ExpiryDate.ToString("yyyy-MM-dd"));
			Console.WriteLine("Limit kind:  " + licence.Tier);
			Console.WriteLine("Users:       " + licence.MaxUsers);
			Console.WriteLine("Title file:  " + licence.Title);
			return 0;
		}
	}
}
