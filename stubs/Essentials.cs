// Stand-in for Xamarin.Essentials: LOCATION ("latitude,longitude") is the phone's location and
// grants its use; the browser prints the address.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public enum PermissionStatus
	{
		Unknown, Denied, Disabled, Granted, Restricted
	}

	public static class Permissions
	{
		public class LocationWhenInUse
		{
		}

		public static Task<PermissionStatus> CheckStatusAsync<T>()
		{
			return Task.FromResult(Environment.GetEnvironmentVariable("LOCATION") == null ? PermissionStatus.Denied : PermissionStatus.Granted);
		}

		/// <summary>
		/// Ignores T and shows no prompt, only rechecking LOCATION, unlike Xamarin.Essentials,
		/// which asks the user.
		/// </summary>
		public static Task<PermissionStatus> RequestAsync<T>()
		{
			return CheckStatusAsync<T>();
		}
	}

	public class Location
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public static class Geolocation
	{
		public static Task<Location> GetLastKnownLocationAsync()
		{
			var location = Environment.GetEnvironmentVariable("LOCATION").Split(',');
			return Task.FromResult(new Location { Latitude = double.Parse(location[0], CultureInfo.InvariantCulture), Longitude = double.Parse(location[1], CultureInfo.InvariantCulture) });
		}
	}

	public static class Launcher
	{
		public static Task OpenAsync(Uri uri)
		{
			Console.WriteLine("browser: " + uri);
			return Task.CompletedTask;
		}
	}
}
