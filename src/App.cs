/*
 * Shows MainPage; on start, when restart does not report Granted, asks for location use and, if
 * granted, restarts once more.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace dradatro
{
	public class App : Application
	{
		public App()
		{
			MainPage = new MainPage();
		}

		protected override async void OnStart()
		{
			var page = (MainPage)MainPage;
			if (await page.restart() != PermissionStatus.Granted && await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted)
				await page.restart();
		}
	}
}
