/*
 * Holds one contact's text fields, each starting empty rather than null, plus custom name/value
 * fields kept in two parallel lists in the order they were added.
 */
using System.Collections.Generic;

namespace Contact
{
    /// <summary>
    /// One contact: names, sex, e-mails and phones ('|' separated), address, note, picture file
    /// name, hash and the custom fields in the order they were added.
    /// </summary>
    public class ContactInfo
    {
        #region Class Properties

        public string FirstName { set { firstName = value; } get { return (firstName); } }
        public string MiddleName { set { middleName = value; } get { return (middleName); } }
        public string LastName { set { lastName = value; } get { return (lastName); } }
        public string Email { set { email = value; } get { return (email); } }
        public string Phone { set { phone = value; } get { return (phone); } }
        public string Address { set { address = value; } get { return (address); } }
        public string Note { set { note = value; } get { return (note); } }
        public string Picture { set { picture = value; } get { return (picture); } }
        public string Hash { set { hash = value; } get { return (hash); } }
        public bool Male { set { male = value; } get { return (male); } }
        /// <summary>
        /// Form1.AddContact sets this to one above the largest id in use: ids 3 and 7 give 8, and
        /// no ids give 0.
        /// </summary>
        public uint Id { set { id = value; } get { return (id); } }
        /// <summary>
        /// Both lists grow together in AddField, so this also counts the values.
        /// </summary>
        public int FieldCount { get { return (fieldNames.Count); } }

        #endregion Class Properties

        #region Class Variables

        private string firstName = "";
        private string middleName = "";
        private string lastName = "";
        private string email = "";
        private string phone = "";
        private string address = "";
        private string note = "";
        private string picture = "";
        private string hash = "";
        private bool male = false;
        private uint id = 0;
        /// <summary>
        /// Index i here and in fieldValues holds one field; duplicate names stay as separate
        /// entries.
        /// </summary>
        private List<string> fieldNames = new List<string>();
        private List<string> fieldValues = new List<string>();

        #endregion Class Variables

        #region Class Methods

        public ContactInfo()
        {
        }

        /// <summary>
        /// Adding to both lists together keeps each name at the same index as its value.
        /// </summary>
        public void AddField(string name, string value)
        {
            fieldNames.Add(name);
            fieldValues.Add(value);
        }

        /// <summary>
        /// Reads both lists at one index; an index below zero, or at FieldCount or above, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void GetField(int index, ref string name, ref string value)
        {
            name = fieldNames[index];
            value = fieldValues[index];
        }

        #endregion Class Methods
    }
}
