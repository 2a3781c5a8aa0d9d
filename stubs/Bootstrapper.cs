// Stand-in for the obfuscation runtime's start-up hook. The real one prepares its hidden store;
// this stand-in has none to prepare, so both calls do nothing.
namespace Bootstrapper
{
	internal static class Bootstrapper
	{
		internal static void Initialize()
		{
		}

		internal static void juO0RKNzkeCbt()
		{
		}
	}
}
