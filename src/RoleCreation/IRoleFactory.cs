/*
 * Defines a contract for building a role from a RoleOrder and a RoleLoader.
 */
using System.Collections;

namespace RoleCreation
{
	public interface IRoleFactory
	{
		/// <summary>
		/// Returns an IEnumerator so the caller can advance the build one MoveNext call at a time.
		/// </summary>
		IEnumerator Build(RoleOrder order, RoleLoader loader);
	}
}
