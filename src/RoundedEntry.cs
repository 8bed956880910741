/*
 * Subclasses the Xamarin.Forms Entry without adding members, and its constructor does nothing
 * extra.
 */
using Xamarin.Forms;

namespace learnmgmt
{
    public class RoundedEntry : Entry
    {
        public RoundedEntry()
        {
        }
    }
}
