/*
 * Builds the MauiApp with App as its root and registers two bundled font files under aliases.
 */
using Microsoft.Extensions.Logging;

namespace Predalnik;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.ConfigureFonts(fonts =>
			{
				// The second argument is the alias that styles and controls use to refer to the
				// font.
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
			});

		return builder.Build();
	}
}
