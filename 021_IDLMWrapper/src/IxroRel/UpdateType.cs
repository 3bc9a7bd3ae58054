/*
 * Defines a two-value enumeration that distinguishes adding from updating.
 */
namespace IxroRel
{
	public enum UpdateType
	{
		/// <summary>
		/// Add is first, so it is the default value zero.
		/// </summary>
		Add,
		Update
	}
}
