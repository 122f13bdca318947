namespace DataTable
{
	/// <summary>
	/// A unit's handle on a tower. Made from a TowerBase; a missing or destroyed tower gives null, as
	/// Unity's own null test of the TowerBase does.
	/// </summary>
	public class TowerModel
	{
		public readonly TowerBase tower;
		
		private TowerModel(TowerBase tower)
		{
			this.tower = tower;
		}
		
		public static implicit operator TowerModel(TowerBase tower)
		{
			return tower ? new TowerModel(tower) : null;
		}
	}
}
