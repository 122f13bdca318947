namespace DataTable
{
	/// <summary>
	/// A unit's handle on a core. Made from a CoreBase; a missing or destroyed core gives null, as
	/// Unity's own null test of the CoreBase does.
	/// </summary>
	public class CoreModel
	{
		public readonly CoreBase core;
		
		private CoreModel(CoreBase core)
		{
			this.core = core;
		}
		
		public static implicit operator CoreModel(CoreBase core)
		{
			return core ? new CoreModel(core) : null;
		}
	}
}
