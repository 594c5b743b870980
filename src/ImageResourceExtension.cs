using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dradatro
{
	// {local:ImageResource name}: an image embedded in this assembly.
	[ContentProperty(nameof(Source))]
	public class ImageResourceExtension : IMarkupExtension
	{
		public string Source { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			return ImageSource.FromResource(Source, GetType().Assembly);
		}
	}
}
