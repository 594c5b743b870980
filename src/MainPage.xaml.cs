/*
 * Shows a web page in a WebView behind a splash screen with a bouncing-ball intro. restart reads
 * the last known location if permission is already granted, points the WebView at a URL carrying
 * the coordinates, and plays the animation. PageLoaded and Animating are shared with
 * webView_Navigated: while Animating is true that handler leaves the splash alone, and restart
 * reveals the page itself once the intro ends, if the load succeeded.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

using Xamarin.Forms;

namespace dradatro
{
	public partial class MainPage : ContentPage
	{
		public bool PageLoaded = false;
		public bool Animating = false;

		Resources _resources;
		public string AppName = "clubladder";

		public MainPage()
		{
			InitializeComponent();

			_resources = new Resources();
		}

		protected override bool OnBackButtonPressed()
		{
			// Back steps through WebView history first; returning false leaves the back press to
			// the system.
			if (webView.CanGoBack)
			{
				webView.GoBack();
				return true;
			}
			else
			{
				return false;
			}
		}


		void webView_Navigating(object sender, WebNavigatingEventArgs e)
		{
			var uri = new Uri(e.Url);
			// Only hosts containing "playfinder" or "dradatro" stay in the WebView. Any other
			// navigation is cancelled and passed to the system browser.
			if (!uri.Host.Contains("playfinder") && !uri.Host.Contains("dradatro"))
			{
				try
				{
					Launcher.OpenAsync(uri);
				}
				catch (Exception) { }

				e.Cancel = true;
			}
		}

		public async void webView_Navigated(object sender, WebNavigatedEventArgs e)
		{
			// Recorded even while animating, so restart can check the result when its intro
			// finishes.
			PageLoaded = e.Result == WebNavigationResult.Success;

			if (!PageLoaded && !Animating)
			{
				splash.IsVisible = true;
				splash.FadeTo(1, 300);
				await webView.FadeTo(0, 300);
				restartButton.Opacity = 1;
			}
			else if (!Animating)
			{
				splash.FadeTo(0, 300);
				await webView.FadeTo(1, 300);
				splash.IsVisible = false;
			}
		}

		public string getResource(string tag)
		{
			var language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

			// The tag itself is returned only when it is absent from _resources; otherwise the
			// current two-letter UI language is tried, then "en".
			string returnString = tag;
			Resource resource;
			if (_resources.TryGetValue(tag, out resource))
			{
				if (!resource.TryGetValue(language, out returnString))
					resource.TryGetValue("en", out returnString);
			}
			return returnString;
		}

		public async void restartButton_Clicked(object sender, EventArgs e)
		{
			await restart();
		}

		public async Task<PermissionStatus> restart()
		{
			// Set first so a navigation finishing during the intro does not start its own fade.
			Animating = true;
			PageLoaded = false;

			//Get location if available
			var longitude = 0.0;
			var latitude = 0.0;

			var locationPermissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
			if (locationPermissionStatus == PermissionStatus.Granted)
			{
				var location = await Geolocation.GetLastKnownLocationAsync();
				if (location != null)
				{
					longitude = location.Longitude;
					latitude = location.Latitude;
				}
			}

			//Intro animation
			restartButton.Opacity = 0;
			ball.TranslationY = -600;
			shadow.Opacity = 0;

			message.Scale = 0;
			message.Opacity = 1;

			splash.IsVisible = true;
			splash.Opacity = 1;
			webView.Opacity = 0;

			//Loading webview
			if (latitude != 0)
			{
				// A latitude of zero counts as no location, so this message appears only when one
				// was read.
				message.Text = getResource("findClubs");
				await message.ScaleTo(1, 300, Easing.SinIn);
			}


			// Invariant culture keeps the decimal point as '.', e.g. 51.5 rather than 51,5.
			webView.Source = String.Format(System.Globalization.CultureInfo.InvariantCulture, "https://playfinder.example/welcome?app={0}&latitude={1}&longitude={2}", AppName, latitude, longitude);




			var animate = ball.TranslateTo(0, 0, 2000, Easing.BounceOut);

			while (!animate.IsCompleted)
			{
				// TranslationY rises from -600 to 0, so opacity goes from 1/61 through 0.5 at -10
				// to 1, polled every 50 ms.
				shadow.Opacity = 1 / (1 - (ball.TranslationY / 10));
				await Task.Delay(50);
			}
			shadow.Opacity = 1;

			if (latitude != 0)
			{
				await message.ScaleTo(0, 300, Easing.SinOut);
			}

			message.Text = "let's play";
			await message.ScaleTo(1, 300, Easing.SinIn);


			await Task.Delay(1500);

			Animating = false;

			if (PageLoaded)
			{
				animate = splash.FadeTo(0, 300);
				await webView.FadeTo(1, 300);
				splash.IsVisible = false;
			}
			else
			{
				restartButton.Opacity = 1;
			}


			return locationPermissionStatus;
		}

	}

}
