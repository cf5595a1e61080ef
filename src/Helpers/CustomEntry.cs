/*
 * Declares an Entry subclass that adds no members, so it behaves exactly as Entry.
 */
using Xamarin.Forms;

namespace Brinebex.CoopApp.Helpers
{
    public class CustomEntry : Entry
    {
    }
}
