/*
 * Stores a name and an unsigned id in private fields, exposed through read-write properties; a new
 * instance starts with an empty name and id zero.
 */
namespace Rentafen
{
    internal class ContactList
    {
        #region Class Properties

        public string Name { set { name = value; } get { return (name); } }
        public uint Id { set { id = value; } get { return (id); } }

        #endregion Class Properties

        #region Class Variables

        private string name = "";
        private uint id = 0;

        #endregion Class Variables

        #region Class Methods

        public ContactList()
        {
        }

        #endregion Class Methods
    }
}
