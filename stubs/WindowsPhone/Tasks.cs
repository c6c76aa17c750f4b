// Stand-in for the phone's launchers (Microsoft.Phone.Tasks): no browser runs here, so Show writes
// the address that the browser would open.
using System;

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("browser: " + Uri);
        }
    }
}
