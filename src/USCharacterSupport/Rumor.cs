/*
 * Small records for rumors and faction actions, and FullDataPack, which groups every list of the
 * data set into one object.
 */
namespace USCharacterSupport
{
	public class Rumor
	{
		public string Text { get; set; } = "";
	}

	/// <summary>
	/// FactionAction declares no members, so its instances carry no data.
	/// </summary>
	public class FactionAction
	{
	}

	public class FullDataPack
	{
		public List<Character> Characters { get; set; } = new List<Character>();
		public List<Faction> Factions { get; set; } = new List<Faction>();
		public List<Debt> Debts { get; set; } = new List<Debt>();
		public List<Rumor> Rumors { get; set; } = new List<Rumor>();
		public List<FactionAction> FactionActions { get; set; } = new List<FactionAction>();
	}
}
