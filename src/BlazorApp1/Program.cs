/*
 * Boots the WebAssembly app on #app with one shared iUSDB and loads its data before any rendering
 * starts.
 */
using BlazorApp1.Pages;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using USCharacterSupport;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<MainPage>("#app");

builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddSingleton<iUSDB, USDB>();

var host = builder.Build();
// Load is reached through the concrete USDB type.
await ((USDB)host.Services.GetRequiredService<iUSDB>()).Load();
await host.RunAsync();
