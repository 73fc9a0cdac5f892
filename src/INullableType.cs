namespace LANTAVIA.Libraries.Core
{
	/// <summary>
	/// null-able type that supports delayed creation
	/// </summary>
	public interface INullableType
	{
		/// <summary>
		/// Returns bool; meaning of the result is implementation-defined.
		/// </summary>
		bool Construct();
		void Destruct();

		/// <summary>
		/// True while no value currently exists.
		/// </summary>
		bool IsNull { get; }
	}
}
