/*
 * Base for the app's bUnit tests. Each test gets its own store registered as the iUSDB service,
 * plus helpers that add data straight to its lists, drive the edit widgets as a user would and
 * read back the last save.
 */
using System.Net;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using USCharacterSupport;

namespace BlazorApp1.Tests
{
	//the real USDB, with bUnit's JSInterop standing in for the browser's localStorage
	public abstract class AppTestContext : BunitContext
	{
		protected readonly USDB DB;

		protected AppTestContext()
		{
			// Loose mode answers unplanned JS calls such as localStorage.setItem with defaults
			// instead of failing, and still records them for LastSavedJson.
			JSInterop.Mode = JSRuntimeMode.Loose;
			DB = new USDB(JSInterop.JSRuntime);
			Services.AddSingleton<iUSDB>(DB);
			// Any request through this client gets a 404 response, so requests made through it
			// never leave the test.
			Services.AddSingleton(new HttpClient(new NotFoundHandler()) { BaseAddress = new Uri("http://localhost/") });
		}

		protected Faction AddFaction(string name, Circles circle)
		{
			Faction faction = new Faction { ID = Guid.NewGuid(), Name = name, Circle = circle };
			DB.AllFactions.Add(faction);
			return faction;
		}

		protected Character AddCharacter(string name, Faction faction)
		{
			// The character takes its faction's circle. Neither helper saves anything.
			Character character = new Character { ID = Guid.NewGuid(), Name = name, FactionID = faction.ID, Circle = faction.Circle };
			DB.AllCharacters.Add(character);
			return character;
		}

		//as a user edits an EditableLabel: click its text, type, confirm with the tick
		protected static void EditLabel<TPage>(IRenderedComponent<TPage> page, string selector, string value) where TPage : Microsoft.AspNetCore.Components.IComponent
		{
			page.Find(selector + " span").Click();
			page.Find(selector + " textarea").Change(value);
			page.Find(selector + " img").Click();
		}

		//as a user edits an EditableInt: click its number, type, confirm with the tick
		protected static void EditInt<TPage>(IRenderedComponent<TPage> page, int index, int value) where TPage : Microsoft.AspNetCore.Components.IComponent
		{
			page.FindAll("input.SimpleImput")[index].ParentElement.ParentElement.Click();
			page.FindAll("input.SimpleImput")[index].Change(value.ToString());
			page.FindAll("input.SimpleImput")[index].NextElementSibling.Click();
		}

		protected string LastSavedJson()
		{
			// Arguments[1] is the JSON and Arguments[0] the key. Throws if nothing has been saved
			// yet.
			return (string)JSInterop.Invocations.Last(x => x.Identifier == "localStorage.setItem").Arguments[1];
		}

		private class NotFoundHandler : HttpMessageHandler
		{
			protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound));
			}
		}
	}
}
