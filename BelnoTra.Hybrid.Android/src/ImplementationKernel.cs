/*
 * A settable global Ninject kernel, null until something assigns it.
 */
using Ninject;

namespace BelnoTra.Hybrid
{
	public static class ImplementationKernel
	{
		public static IKernel Kernel { get; set; }
	}
}
