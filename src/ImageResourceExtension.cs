/*
 * XAML markup extension that loads its Source, given as element content, as an image embedded in
 * this assembly.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dradatro
{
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
