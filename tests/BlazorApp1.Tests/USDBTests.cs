/*
 * Round-trips the real store through bUnit's JSInterop. One test saves, feeds the saved JSON to a
 * fresh store as the localStorage value and reloads it; the other reloads with nothing stored.
 */
using Bunit;
using USCharacterSupport;
using Xunit;

namespace BlazorApp1.Tests
{
	public class USDBTests : AppTestContext
	{
		[Fact]
		public async Task AReloadBringsBackCharactersAndDebtsPointingAtThem()
		{
			Faction faction = new Faction { ID = Guid.NewGuid(), Name = "Los Vigilantes", Circle = Circles.Night };
			DB.AllFactions.Add(faction);
			Character ana = new Character { ID = Guid.NewGuid(), Name = "Ana", FactionID = faction.ID, Circle = Circles.Night };
			Character bruno = new Character { ID = Guid.NewGuid(), Name = "Bruno", FactionID = faction.ID, Circle = Circles.Night };
			DB.AllCharacters.AddRange(new[] { ana, bruno });
			Debt debt = new Debt(DB) { Amount = 2, PayingID = ana.ID, ReceivingID = bruno.ID };
			DB.AllDebts.Add(debt);
			// StoreDebt saves every list, so the characters and the faction are written too.
			await DB.StoreDebt(debt);
			// The getItem result is set up for the key USDB, the one the store saves under.
			JSInterop.Setup<string>("localStorage.getItem", "USDB").SetResult(LastSavedJson());

			USDB reloaded = new USDB(JSInterop.JSRuntime);
			await reloaded.Load();

			Assert.Equal(new[] { "Ana", "Bruno" }, reloaded.AllCharacters.Select(x => x.Name));
			Debt back = reloaded.AllDebts.Single();
			Assert.Equal(2, back.Amount);
			// Same, not just equal: the loaded debt must resolve to the reloaded character
			// instances.
			Assert.Same(reloaded.AllCharacters[0], back.Paying);
			Assert.Same(reloaded.AllCharacters[1], back.Receiving);
			Assert.Same(reloaded.AllCharacters[0], reloaded.CurrentCharacter);
			Assert.Same(reloaded.AllFactions[0], reloaded.CurrentFaction);
			Assert.Equal(Circles.Night, reloaded.CurrentCircle);
		}

		[Fact]
		public async Task NothingSavedLeavesTheListsEmptyAndNothingSelected()
		{
			// A null localStorage value makes Load return before touching anything.
			JSInterop.Setup<string>("localStorage.getItem", "USDB").SetResult(null);

			await DB.Load();

			Assert.Empty(DB.AllCharacters);
			Assert.Null(DB.CurrentCharacter);
			Assert.Null(DB.CurrentFaction);
		}
	}
}
