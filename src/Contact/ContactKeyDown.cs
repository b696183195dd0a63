using System.Windows.Forms;

namespace Contact
{
    /// <summary>
    /// Raised by ContactControl for every key pressed on the card.
    /// </summary>
    public delegate void ContactKeyDown(Keys key);
}
