using System;

namespace Protocols.Pipelines
{
	/// <summary>
	/// Bits combine, so Required plus Rollback is 3. Zero means neither flag is set.
	/// </summary>
	[Flags]
	public enum ProcessFlags : byte
	{
		/// <summary>
		/// Itself is required or not.
		/// </summary>
		Required = 1 << 0,
		
		/// <summary>
		/// Rollback when later steps failed.
		/// </summary>
		Rollback = 1 << 1,
	}
}
