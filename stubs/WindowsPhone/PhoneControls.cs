// Stand-in for the phone's page and frame (Microsoft.Phone.Controls) and Silverlight's navigation
// (System.Windows.Navigation): a page is created from the XAML file that a uri names, kept on the
// frame's back stack and shown one at a time.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation
    {
        Portrait,
        LandscapeLeft,
        LandscapeRight
    }

    public enum SupportedPageOrientation
    {
        Portrait,
        Landscape,
        PortraitOrLandscape
    }

    public class OrientationChangedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationPage : ContentControl
    {
        private PageOrientation orientation;
        internal bool WasLoaded;

        public ApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        /// <summary>
        /// Set as the phone turns; raises OrientationChanged when it changes.
        /// </summary>
        public PageOrientation Orientation
        {
            get { return orientation; }
            set
            {
                if (orientation == value)
                    return;
                orientation = value;
                // The args carry no orientation in this stub, unlike the phone's, so handlers must
                // read the page's Orientation.
                OrientationChanged?.Invoke(this, new OrientationChangedEventArgs());
            }
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> pages = new Stack<PhoneApplicationPage>();

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack => pages.Count > 1;

        /// <summary>
        /// Creates the page of the XAML file that the uri names (its x:Class, from the app's
        /// assembly), pushes it and shows it.
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                Assembly assembly = Application.Current.GetType().Assembly;
                string type = (string)XamlLoader.Read(assembly, source.OriginalString).Attribute(XamlLoader.X + "Class");
                page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(type, true), BindingFlags.Public | BindingFlags.Instance | BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                // Rethrows at once in this stub, after a NavigationFailed whose args carry
                // nothing, whereas the phone navigates asynchronously and reports failure through
                // that event.
                throw;
            }
            page.NavigationService = new NavigationService(this);
            pages.Push(page);
            Show(page);
            return true;
        }

        public void GoBack()
        {
            pages.Pop();
            Show(pages.Peek());
        }

        private void Show(PhoneApplicationPage page)
        {
            Content = page;
            var args = new NavigationEventArgs();
            page.NavigatedTo(args);
            Navigated?.Invoke(this, args);
            // Loaded is raised only the first time a page is shown here, not again when GoBack
            // returns to it as on the phone.
            if (!page.WasLoaded)
            {
                page.WasLoaded = true;
                page.RaiseLoaded();
            }
        }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}
