/*
 * Declares the shared store that components receive by injection: the data lists, the current
 * selections, lookups, save calls and the step that resets the current selections.
 */
namespace USCharacterSupport
{
	public interface iUSDB
	{
		List<Character> AllCharacters { get; }
		List<Faction> AllFactions { get; }
		List<Debt> AllDebts { get; }
		List<Rumor> Rumors { get; }
		List<FactionAction> FactionActions { get; }

		Circles CurrentCircle { get; set; }
		Faction CurrentFaction { get; set; }
		Character CurrentCharacter { get; set; }

		List<Character> GetMembersOfFaction(Faction faction);
		Faction GetFaction(Guid id);

		Task StoreCharacter(Character character);
		Task StoreDebt(Debt debt);
		Task DeleteDebt(Debt debt);
		Task StoreRumor(Rumor rumor);

		void FixRellationships();
	}
}
