/*
 * Starts the app with a single window that holds MainPage.
 */
namespace Predalnik;

public class App : Application
{
    protected override Window CreateWindow(IActivationState activationState)
    {
        return new Window(new MainPage());
    }
}
