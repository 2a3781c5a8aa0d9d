// Stand-in for the obfuscation runtime's type-handle factory: resolves a metadata token in this
// library's own module.
using System;

namespace RuntimeSupport
{
	internal static class TypeHandleFactory
	{
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			return typeof(TypeHandleFactory).Module.ResolveType(token).TypeHandle;
		}
	}
}
