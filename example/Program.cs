// Stand-in for the phone and its WebView: takes lines (an address, "back", "retry") and prints
// the screen once it settles.
using System;
using System.Collections.Generic;
using System.Threading;
using dradatro;
using Xamarin.Forms;

Forms.Init();
var app = new App();
var page = (MainPage)app.MainPage;
var webView = page.FindByName<WebView>("webView");
var controller = (IWebViewController)webView;
var splash = page.FindByName<View>("splash");
var message = page.FindByName<Label>("message");
var restartButton = page.FindByName<Button>("restartButton");
var history = new Stack<string>();

void load(string url)
{
	// Mimics a WebView navigation: a Navigating handler may cancel it; otherwise the address joins
	// the history and Navigated reports Success, or Failure whenever OFFLINE is set.
	var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url);
	controller.SendNavigating(navigating);
	if (navigating.Cancel)
		return;
	history.Push(url);
	// A page to go back to exists only below the current one; for example, after loading a then b
	// the count is 2, so CanGoBack is true.
	controller.CanGoBack = history.Count > 1;
	var result = Environment.GetEnvironmentVariable("OFFLINE") == null ? WebNavigationResult.Success : WebNavigationResult.Failure;
	Console.WriteLine($"webview: {url} {result}");
	controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, url, result));
}

// The app navigates by setting Source, so each change is played as a page load.
webView.PropertyChanged += (sender, e) =>
{
	if (e.PropertyName == "Source")
		load(((UrlWebViewSource)webView.Source).Url);
};
controller.GoBackRequested += (sender, e) =>
{
	// Drops the current page and then pops the previous one, because load pushes it again; for
	// example, [a, b] becomes [] and then [a].
	history.Pop();
	load(history.Pop());
};
message.PropertyChanged += (sender, e) =>
{
	if (e.PropertyName == "Text")
		Console.WriteLine("message: " + message.Text);
};

var line = "";
app.SendStart();
do
{
	// When the page leaves back unhandled, the program ends, as the phone would close the app.
	if (line == "back" && !page.SendBackButtonPressed())
		return;
	if (line == "retry")
		restartButton.SendClicked();
	if (line.Contains("://"))
		load(line);
	// Waits for animations to end and, while the splash is up, for the restart button to fade in
	// fully.
	while (page.Animating || splash.IsVisible && restartButton.Opacity < 1)
		Thread.Sleep(50);
	Console.WriteLine(splash.IsVisible ? "splash: " + restartButton.Text : "page: " + history.Peek());
}
while ((line = Console.ReadLine()) != null);
