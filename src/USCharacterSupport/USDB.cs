/*
 * Every Store or Delete call serializes all five lists, whatever item it is given. Load appends
 * the stored data to the lists, links each debt back to this store and then picks the current
 * character, faction and circle.
 */
using System.Text.Json;
using Microsoft.JSInterop;

namespace USCharacterSupport
{
	//keeps everything in memory and saves it whole in the browser's localStorage
	public class USDB : iUSDB
	{
		private const string StorageKey = "USDB";

		private readonly IJSRuntime JS;

		public USDB(IJSRuntime js)
		{
			JS = js;
		}

		public List<Character> AllCharacters { get; } = new List<Character>();
		public List<Faction> AllFactions { get; } = new List<Faction>();
		public List<Debt> AllDebts { get; } = new List<Debt>();
		public List<Rumor> Rumors { get; } = new List<Rumor>();
		public List<FactionAction> FactionActions { get; } = new List<FactionAction>();

		public Circles CurrentCircle { get; set; }
		public Faction CurrentFaction { get; set; }
		public Character CurrentCharacter { get; set; }

		public List<Character> GetMembersOfFaction(Faction faction)
		{
			return AllCharacters.FindAll(x => x.FactionID == faction.ID);
		}

		public Faction GetFaction(Guid id)
		{
			return AllFactions.Find(x => x.ID == id);
		}

		public Task StoreCharacter(Character character) { return Save(); }
		public Task StoreDebt(Debt debt) { return Save(); }
		/// <summary>
		/// The caller must remove the debt from AllDebts first, since this only saves the lists as
		/// they stand.
		/// </summary>
		public Task DeleteDebt(Debt debt) { return Save(); }
		public Task StoreRumor(Rumor rumor) { return Save(); }

		private async Task Save()
		{
			FullDataPack pack = new FullDataPack
			{
				Characters = AllCharacters,
				Factions = AllFactions,
				Debts = AllDebts,
				Rumors = Rumors,
				FactionActions = FactionActions
			};
			await JS.InvokeVoidAsync("localStorage.setItem", StorageKey, JsonSerializer.Serialize(pack));
		}

		public async Task Load()
		{
			string json = await JS.InvokeAsync<string>("localStorage.getItem", StorageKey);
			// With nothing stored (null or empty), the lists and the current selections stay
			// untouched.
			if (string.IsNullOrEmpty(json))
				return;

			FullDataPack pack = JsonSerializer.Deserialize<FullDataPack>(json);
			AllCharacters.AddRange(pack.Characters);
			AllFactions.AddRange(pack.Factions);
			foreach (Debt d in pack.Debts)
			{
				// Deserialized debts come without the store link. Without it, Paying and Receiving
				// would resolve to a placeholder instead of the loaded characters.
				d.DB = this;
				AllDebts.Add(d);
			}
			Rumors.AddRange(pack.Rumors);
			FactionActions.AddRange(pack.FactionActions);
			FixRellationships();
		}

		public void FixRellationships()
		{
			CurrentCharacter = AllCharacters.FirstOrDefault();
			// Example: with Ana first in a Night faction, the faction is hers and the circle is
			// Night. With no characters, the first faction and its circle are used. With neither,
			// the circle is Mortalis.
			CurrentFaction = CurrentCharacter != null ? GetFaction(CurrentCharacter.FactionID) : AllFactions.FirstOrDefault();
			CurrentCircle = CurrentFaction?.Circle ?? CurrentCharacter?.Circle ?? Circles.Mortalis;
		}
	}
}
