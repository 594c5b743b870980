/*
 * Xunit tests that drive MainPage on the stubbed platform and play the WebView themselves: each
 * Source change is recorded in _loads and answered with a Navigated event, which fails while
 * _offline is set. Settle polls until enough loads have happened, animations have stopped and any
 * splash shows its retry button fully. Tests change the culture and the LOCATION variable, which
 * is state shared across the whole process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using dradatro;
using Xamarin.Forms;
using Xunit;

public class AppTests
{
	/// <summary>
	/// Runs before the first test instance is built, so the MainPage made by the field initialiser
	/// already finds the stubbed platform.
	/// </summary>
	static AppTests()
	{
		Forms.Init();
	}

	/// <summary>
	/// Tests that never call Start use this page, whose app never starts.
	/// </summary>
	MainPage _page = new MainPage();
	bool _offline;
	readonly List<string> _loads = new List<string>();

	IWebViewController WebView => _page.FindByName<WebView>("webView");

	bool SplashShown => _page.FindByName<View>("splash").IsVisible;

	bool RetryShown => SplashShown && _page.FindByName<View>("restartButton").Opacity == 1;

	void Loaded(string url)
	{
		_loads.Add(url);
		WebView.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, url, _offline ? WebNavigationResult.Failure : WebNavigationResult.Success));
	}

	void Start()
	{
		var app = new App();
		_page = (MainPage)app.MainPage;
		_page.FindByName<WebView>("webView").PropertyChanged += (sender, e) =>
		{
			if (e.PropertyName == "Source")
				Loaded(((UrlWebViewSource)((WebView)sender).Source).Url);
		};
		app.SendStart();
	}

	async Task Settle(int loads = 1)
	{
		// 400 rounds of 50 ms cap the wait at 20 seconds; a timeout returns quietly and leaves the
		// failure to the asserts.
		for (var i = 0; i < 400 && (_loads.Count < loads || _page.Animating || SplashShown && !RetryShown); i++)
			await Task.Delay(50);
	}

	[Fact]
	public async Task StartShowsWelcomePage()
	{
		Start();
		await Settle();
		Assert.False(SplashShown);
		Assert.Contains("/welcome?app=clubladder&", Assert.Single(_loads));
	}

	[Fact]
	public async Task ClubsNearbyOnceLocationIsGranted()
	{
		// Dutch culture, so the message must come from the "nl" translation.
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("nl");
		var messages = new List<string>();
		Start();
		var message = _page.FindByName<Label>("message");
		message.PropertyChanged += (sender, e) => messages.Add(message.Text);
		// granted when the app asks
		Environment.SetEnvironmentVariable("LOCATION", "51.5072,-0.1276");
		await Settle(2);
		Environment.SetEnvironmentVariable("LOCATION", null);
		Assert.False(SplashShown);
		Assert.EndsWith("&latitude=51.5072&longitude=-0.1276", _loads[1]);
		Assert.Contains("clubs in de buurt", messages);
	}

	[Fact]
	public async Task NoConnectionShowsRetry()
	{
		Start();
		await Settle();
		_offline = true;
		// Replays the first address as failed, as a lost connection would report it.
		Loaded(_loads[0]);
		await Settle();
		Assert.True(RetryShown);
		_page.FindByName<Button>("restartButton").SendClicked();
		// Retry loads again while still offline, so a third load fails and the retry button
		// returns.
		await Settle(3);
		Assert.True(RetryShown);
		Assert.Equal(3, _loads.Count);
		_offline = false;
		Loaded(_loads[0]);
		// A fixed half-second wait gives the splash time to hide after the successful load.
		await Task.Delay(500);
		Assert.False(SplashShown);
	}

	[Theory]
	[InlineData("https://maps.example/", true)]
	[InlineData("https://www.playfinder.example/", false)]
	[InlineData("https://dradatro.example/", false)]
	public void LinksElsewhereLeaveTheWebView(string url, bool cancelled)
	{
		var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url);
		WebView.SendNavigating(navigating);
		Assert.Equal(cancelled, navigating.Cancel);
	}

	[Fact]
	public void BackGoesBackInTheWebView()
	{
		var backs = 0;
		WebView.GoBackRequested += (sender, e) => backs++;
		// CanGoBack decides whether the page handles back itself by raising GoBackRequested (true)
		// or leaves it to the system (false).
		WebView.CanGoBack = true;
		Assert.True(_page.SendBackButtonPressed());
		Assert.Equal(1, backs);
		WebView.CanGoBack = false;
		Assert.False(_page.SendBackButtonPressed());
	}

	[Fact]
	public void TextsByLanguage()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("nl");
		Assert.Equal("clubs in de buurt", _page.getResource("findClubs"));
		// An unknown key comes back as itself, and a language with no translation, such as
		// Japanese, falls back to English.
		Assert.Equal("unknown", _page.getResource("unknown"));
		CultureInfo.CurrentUICulture = new CultureInfo("ja");
		Assert.Equal("clubs nearby", _page.getResource("findClubs"));
	}
}
