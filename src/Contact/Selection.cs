using System.Drawing;

namespace Contact
{
    /// <summary>
    /// An item drawn on the contact card: its text, its rectangle for hit tests, its kind and an
    /// Id that stays the same for the same item while the contact does not change.
    /// </summary>
    public class Selection
    {
        public enum Type
        {
            Name,
            Email,
            Phone,
            Address,
            Note,
            FieldName,
            FieldValue
        }

        #region Class Properties

        public string Text { get { return (text); } }
        public Rectangle Rect { get { return (rect); } }
        public Type SelectionType { get { return (type); } }
        public int Id { get { return (id); } }

        #endregion Class Properties

        #region Class Variables

        private string text;
        private Rectangle rect;
        private Type type;
        private int id;

        #endregion Class Variables

        #region Class Methods

        public Selection(string text, Rectangle rect, Type type, int id)
        {
            this.text = text;
            this.rect = rect;
            this.type = type;
            this.id = id;
        }

        #endregion Class Methods
    }
}
