/*
 * Maps a contact's sex and which of email, phone and address it has to one of sixteen image
 * indexes: 0 to 7 for male and 8 to 15 otherwise.
 */
namespace Rentafen
{
    internal class Helper
    {
        #region Class Methods

        public Helper()
        {
        }

        /// <summary>
        /// Within each group the offset is 0 for none, 1 email, 2 phone, 3 address, 4 email and
        /// phone, 5 email and address, 6 phone and address, 7 all three. Example: not male, with
        /// email and address, gives 8 + 5 = 13.
        /// </summary>
        public int GetImageIndex(bool male, bool email, bool phone, bool address)
        {
            int index = 0;

            if (male)
            {
                index = 0;
                if (!email && !phone && !address)
                    index = 0;
                else if (email && !phone && !address)
                    index = 1;
                else if (!email && phone && !address)
                    index = 2;
                else if (!email && !phone && address)
                    index = 3;
                else if (email && phone && !address)
                    index = 4;
                else if (email && !phone && address)
                    index = 5;
                else if (!email && phone && address)
                    index = 6;
                else if (email && phone && address)
                    index = 7;
            }
            else
            {
                // The branches cover every combination, so this starting value is the result only
                // for the no-data case.
                index = 8;
                if (!email && !phone && !address)
                    index = 8;
                else if (email && !phone && !address)
                    index = 9;
                else if (!email && phone && !address)
                    index = 10;
                else if (!email && !phone && address)
                    index = 11;
                else if (email && phone && !address)
                    index = 12;
                else if (email && !phone && address)
                    index = 13;
                else if (!email && phone && address)
                    index = 14;
                else if (email && phone && address)
                    index = 15;
            }

            return (index);
        }

        #endregion Class Methods
    }
}
