// Stand-in for the phone shell (Microsoft.Phone.Shell): the application bar, the app's lifecycle
// service and the start-screen tile. The phone host delivers the taps and raises the lifecycle events.
using System;
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public bool IsVisible { get; set; }
        public bool IsMenuEnabled { get; set; }
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
        public List<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        /// <summary>
        /// Called by the phone host when a person taps the item.
        /// </summary>
        public void Tap()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        /// <summary>
        /// The icon is not drawn here.
        /// </summary>
        public ApplicationBarIconButton(Uri iconUri)
        {
        }
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
#pragma warning disable CS0067 // the phone host neither sends the app to the background nor brings it back
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore CS0067

        /// <summary>
        /// Called by the phone host when it starts the app.
        /// </summary>
        public void Launch()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        /// <summary>
        /// Called by the phone host when the app is closed.
        /// </summary>
        public void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public class StandardTileData
    {
        public string Title { get; set; }
        public Uri BackgroundImage { get; set; }
        public string BackContent { get; set; }
        public string BackTitle { get; set; }
    }

    public class ShellTile
    {
        private static readonly ShellTile primary = new ShellTile();

        /// <summary>
        /// The app's primary tile, which a phone always has.
        /// </summary>
        public static IEnumerable<ShellTile> ActiveTiles => new[] { primary };

        public StandardTileData Data { get; private set; } = new StandardTileData();

        public void Update(StandardTileData data)
        {
            Data = data;
        }

        public override string ToString() => "tile: " + Data.Title + " [" + Data.BackgroundImage + "], back: " + Data.BackContent + ", " + Data.BackTitle;
    }
}
