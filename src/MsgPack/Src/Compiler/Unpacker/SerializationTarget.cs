namespace MsgPack.Compiler
{
	/// <summary>
	///		The types of serialization local object.
	/// </summary>
	public enum VariableType
	{
		/// <summary>
		///		Local variable.
		/// </summary>
		Local,

		/// <summary>
		///		Argument on the entry point method.
		/// </summary>
		Arg
	}
}
