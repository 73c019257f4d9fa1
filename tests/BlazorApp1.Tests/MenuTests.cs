/*
 * Checks the menu's big buttons through clicks on a rendered MainPage: downloading everything and
 * uploading it back, the rumours screen and the faction-turn screen. Results are then read from
 * the store's lists and its last save.
 */
using Bunit;
using BlazorApp1.Pages;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using USCharacterSupport;
using Xunit;

namespace BlazorApp1.Tests
{
	public class MenuTests : AppTestContext
	{
		[Fact]
		public void DownloadedFileLoadsEverythingBack()
		{
			Faction vigilantes = AddFaction("Los Vigilantes", Circles.Mortalis);
			Faction vampiros = AddFaction("Vampiros", Circles.Night);
			Character ana = AddCharacter("Ana", vigilantes);
			Character bruno = AddCharacter("Bruno", vigilantes);
			AddCharacter("Drácula", vampiros).IsNPC = true;
			DB.AllDebts.Add(new Debt(DB) { Amount = 2, PayingID = ana.ID, ReceivingID = bruno.ID });
			DB.Rumors.Add(new Rumor { Text = "El alcalde es un vampiro" });
			DB.FactionActions.Add(new FactionAction());
			var page = Render<MainPage>();

			page.FindAll(".MenuBigButton").Single(x => x.TextContent == "Descargar todo").Click();
			// The download goes out as one DownloadJson call carrying a file name and a stream
			// reference. The test reads the stream's bytes back as UTF-8 text.
			var download = JSInterop.Invocations.Single(x => x.Identifier == "DownloadJson");
			string json = System.Text.Encoding.UTF8.GetString(((MemoryStream)((DotNetStreamReference)download.Arguments[1]).Stream).ToArray());
			Assert.Equal("Everything.json", download.Arguments[0]);
			foreach (string name in new[] { "Los Vigilantes", "Vampiros", "Ana", "Bruno", "Drácula", "El alcalde es un vampiro" })
				Assert.Contains(name, System.Text.RegularExpressions.Regex.Unescape(json));

			// FactionActions is not cleared, so the later Single check also expects the upload not
			// to add a second entry.
			DB.AllCharacters.Clear();
			DB.AllFactions.Clear();
			DB.AllDebts.Clear();
			DB.Rumors.Clear();
			page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText(json, "Everything.json"));

			// Only Ana and Bruno are listed, not Drácula of the Night circle.
			Assert.Equal(new[] { "Ana", "Bruno" }, page.FindAll(".MenuCharacterItem").Select(x => x.TextContent));
			// The debt names resolve only if the uploaded debts are linked back to the store.
			Assert.Equal(("Ana", "Bruno", 2), (DB.AllDebts.Single().Paying.Name, DB.AllDebts.Single().Receiving.Name, DB.AllDebts.Single().Amount));
			Assert.Equal("El alcalde es un vampiro", DB.Rumors.Single().Text);
			Assert.Single(DB.FactionActions);
			page.FindAll(".MenuTopRowItem").Single(x => x.TextContent == "N").Click();
			// Drácula is the only Night character, so this opens him.
			page.Find(".MenuCharacterItem").Click();
			Assert.Contains("Objetivo Final", page.Markup);
		}

		[Fact]
		public void RumoursScreenAddsAndEditsRumours()
		{
			var page = Render<MainPage>();
			page.FindAll(".MenuBigButton").Single(x => x.TextContent.Trim() == "Rumores").Click();

			page.Find(".AddRumorButton").Click();
			page.Find(".AddRumorButton").Click();
			// Edits the second of the two blank rumours, so the saved order must be the blank one
			// first and the text second.
			page.FindAll(".EntryBody textarea")[1].Change("El alcalde es un vampiro");
			page.FindAll(".EntryBody img")[1].Click();

			Assert.Contains("El alcalde es un vampiro", page.FindAll(".EntryBody span")[1].TextContent);
			Assert.Equal(new[] { "", "El alcalde es un vampiro" }, System.Text.Json.JsonSerializer.Deserialize<FullDataPack>(LastSavedJson()).Rumors.Select(x => x.Text));
		}

		[Fact]
		public void FactionTurnListsFactionsByCircleAndShowsThePickedOnesMoves()
		{
			AddFaction("Policía", Circles.Power).Status = FactionStatuses.Decaying;
			AddFaction("Vampiros", Circles.Night).Status = FactionStatuses.Stagnant;
			AddFaction("Los Vigilantes", Circles.Mortalis).CurrentlyWorkingOn = "Vigilan el puerto";
			var page = Render<MainPage>();
			page.FindAll(".MenuBigButton").Single(x => x.TextContent == "Turno de facciones").Click();

			var factions = page.FindAll(".ClicableFaction");
			// The order follows the circles, Mortalis, Night, Power, not the order in which the
			// factions were added.
			Assert.Equal(new[] { "Los Vigilantes", "Vampiros", "Policía" }, factions.Select(x => x.TextContent.Trim()));
			// Substring(8) drops a fixed eight-character prefix of each icon path. The icons track
			// each faction's status.
			Assert.Equal(new[] { "CircleIcon_Up.png", "CircleIcon_equal.png", "CircleIcon_Down.png" }, factions.Select(x => x.QuerySelector("img").GetAttribute("src").Substring(8)));
			Assert.Equal("opacity: 0.5;", factions[1].GetAttribute("style"));

			factions[0].Click();
			Assert.Contains("Vigilan el puerto", page.Find(".ps-2").TextContent);
			Assert.Equal(new Faction().GenericFactionMovements.Count, page.FindAll(".Move .MoveTitle").Count);

			// Opens the faction list again and picks Policía, which must then head the
			// picked-faction area.
			page.Find(".AvailableFactionsContainer img").Click();
			page.FindAll(".ClicableFaction")[2].Click();
			Assert.StartsWith("Policía", page.Find(".AvailableFactionsContainer .SubTitle").TextContent);
		}
	}
}
