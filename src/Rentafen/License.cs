/*
 * Derives a machine-bound product number from the WMI baseboard properties, computes the expected
 * license key from that number, and compares it with a key stored under HKEY_LOCAL_MACHINE. The
 * constructor builds productNumber once from an MD5 hash of the baseboard property dump.
 * GetLicenseKey hashes that product number again and passes the hex digest through CompressHash
 * twice, then DigitizeHash, then InjectPrefix; a shared ref counter collects carries that become
 * the key's leading letter. ReadLicenseInformation or ApplyKey fill licensedTo and licenseKey, so
 * one of them must run before IsLicenseValid compares the computed key with the stored one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Management;
using Microsoft.Win32;
using System.Globalization;

namespace Rentafen
{
    public class License
    {
        private string productNumber = "";
        private string licenseKey = "-";
        private string licensedTo = "-";
        /// <summary>
        /// Starts at 8, and IsLicenseValid resets it to 8; no code in this class sets any other
        /// value.
        /// </summary>
        private int limitContacts = 8;

        public string ProductNumber
        {
            get { return productNumber; }
        }
        public string LicenseKey
        {
            get { return licenseKey; }
        }
        public string LicensedTo
        {
            get { return licensedTo; }
        }
        public int ContactLimit
        {
            get { return limitContacts; }
        }

        public License()
        {
            string result = "";
            int tenth = 0;
            char tenthchar = 'a';
            productNumber = "";
            try
            {
                // Connects to the local machine's root\cimv2 WMI namespace, addressed by the
                // machine's own name.
                ManagementScope wc = new ManagementScope("\\\\" + System.Environment.MachineName + "\\root\\cimv2");
                wc.Connect();
                ManagementObject sda = new ManagementObject(wc, new ManagementPath("Win32_BaseBoard.Tag=\"Base Board\""), new ObjectGetOptions());
                foreach (PropertyData pd in sda.Properties)
                {
                    // Each property is written as its name padded to 25 characters followed by its
                    // value, with no separator between properties; the whole concatenation is the
                    // hash input.
                    result += string.Format("{0,-25}{1}", pd.Name, Convert.ToString(pd.Value));
                }
            }
            catch (Exception) { }
            // With no baseboard data, a fixed input is used, so every such machine gets the same
            // product number.
            if (result.Length == 0)
            {
                result = "fjdlkfrue9fd0dfskjfds4384230dfsdfs";
            }
            // The MD5 digest is 32 lowercase hex characters; only the first 13 are used below.
            string Hash = CreateHash(result);
            // Two hex digits sum to 0..30, mod 25 gives 0..24, and adding 65 gives 'A'..'Y', so
            // 'Z' never appears. For example, 'f' plus 'a' is 15 + 10 = 25, which becomes 0 and
            // then 'A'.
            tenth = int.Parse(Hash[0].ToString(), NumberStyles.HexNumber);
            tenth += int.Parse(Hash[1].ToString(), NumberStyles.HexNumber);
            tenth %= 25;
            tenthchar = (char)(65 + tenth);
            productNumber += tenthchar.ToString();
            tenth = int.Parse(Hash[2].ToString(), NumberStyles.HexNumber);
            tenth += int.Parse(Hash[3].ToString(), NumberStyles.HexNumber);
            tenth %= 25;
            tenthchar = (char)(65 + tenth);
            productNumber += tenthchar.ToString();
            tenth = int.Parse(Hash[4].ToString(), NumberStyles.HexNumber);
            tenth += int.Parse(Hash[5].ToString(), NumberStyles.HexNumber);
            tenth %= 25;
            tenthchar = (char)(65 + tenth);
            productNumber += tenthchar.ToString();
            productNumber += "-";
            // Each digit group takes one hex digit mod 10; for example, 'c' (12) becomes 2.
            tenth = int.Parse(Hash[6].ToString(), NumberStyles.HexNumber);
            tenth %= 10;
            productNumber += tenth.ToString();
            tenth = int.Parse(Hash[7].ToString(), NumberStyles.HexNumber);
            tenth %= 10;
            productNumber += tenth.ToString();
            tenth = int.Parse(Hash[8].ToString(), NumberStyles.HexNumber);
            tenth %= 10;
            productNumber += tenth.ToString();
            tenth = int.Parse(Hash[9].ToString(), NumberStyles.HexNumber);
            tenth %= 10;
            productNumber += tenth.ToString();
            tenth = int.Parse(Hash[10].ToString(), NumberStyles.HexNumber);
            tenth %= 10;
            productNumber += tenth.ToString();
            productNumber += "-";
            tenth = int.Parse(Hash[11].ToString(), NumberStyles.HexNumber);
            tenth += int.Parse(Hash[12].ToString(), NumberStyles.HexNumber);
            tenth %= 25;
            // The result always has 11 characters in the shape of three letters, a dash, five
            // digits, a dash and one letter, such as "ABC-12345-D".
            tenthchar = (char)(65 + tenth); productNumber += tenthchar.ToString();
        }
        public string GetLicenseKey()
        {
            int tenth = 0;
            string licenseKey = "";
            string productNumber = "";
            productNumber = this.ProductNumber;
            // Any other length returns an empty string. Index 9 is removed before index 3 because
            // removing index 3 first would shift the second dash to index 8. For example,
            // "ABC-12345-D" becomes "abc12345d".
            if (productNumber.Length == 11)
            {
                productNumber = productNumber.Remove(9, 1);
                productNumber = productNumber.Remove(3, 1);
                productNumber = productNumber.ToLower();
                // The 32 hex characters shrink to 16, then 8, stay 8 as decimal digits, and gain
                // one prefix letter, giving a 9-character key.
                string result = CreateHash(productNumber);
                // tenth accumulates carries from both compress passes and the digitize pass;
                // InjectPrefix turns that total into the leading letter.
                result = CompressHash(result, ref tenth);
                result = CompressHash(result, ref tenth);
                result = DigitizeHash(result, ref tenth);
                result = InjectPrefix(result, ref tenth);
                licenseKey = result;
            }
            return licenseKey;
        }
        /// <summary>
        /// Writes the name and key under HKLM\SOFTWARE\Seldaren\Rentafen, creating the two subkeys
        /// when they are absent. Returns true only when both values were written.
        /// </summary>
        public bool ApplyKey(string name, string key)
        {
            bool bool_retval = false;
            RegistryKey SoftwareRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
            if (SoftwareRegKey != null)
            {
                RegistryKey SeldarenRegKey = SoftwareRegKey.OpenSubKey("Seldaren", true);
                if (SeldarenRegKey == null)
                {
                    SeldarenRegKey = SoftwareRegKey.CreateSubKey("Seldaren");
                }
                if (SeldarenRegKey != null)
                {
                    RegistryKey RentafenRegKey = SeldarenRegKey.OpenSubKey("Rentafen", true);
                    if (RentafenRegKey == null)
                    {
                        RentafenRegKey = SeldarenRegKey.CreateSubKey("Rentafen");
                    }
                    if (RentafenRegKey != null)
                    {
                        RentafenRegKey.SetValue("licensedto", name);
                        RentafenRegKey.SetValue("licensekey", key);
                        // The in-memory fields change only after both registry writes, so a failed
                        // open leaves them as they were.
                        this.licensedTo = name;
                        this.licenseKey = key;
                        RentafenRegKey.Close();
                        bool_retval = true;
                    }
                    SeldarenRegKey.Close();
                }
                SoftwareRegKey.Close();
            }
            return bool_retval;
        }
        /// <summary>
        /// Opens read-only. If any key in the chain is missing, the fields keep their current
        /// values; a missing value reads as "-".
        /// </summary>
        public void ReadLicenseInformation()
        {
            RegistryKey SoftwareRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE", false);
            if (SoftwareRegKey != null)
            {
                RegistryKey SeldarenRegKey = SoftwareRegKey.OpenSubKey("Seldaren", false);
                if (SeldarenRegKey != null)
                {
                    RegistryKey RentafenRegKey = SeldarenRegKey.OpenSubKey("Rentafen", false);
                    if (RentafenRegKey != null)
                    {
                        licensedTo = (string)RentafenRegKey.GetValue("licensedto", "-");
                        licenseKey = (string)RentafenRegKey.GetValue("licensekey", "-");
                    }
                    SeldarenRegKey.Close();
                }
                SoftwareRegKey.Close();
            }
        }
        public bool IsLicenseValid()
        {
            bool bool_retval = false;
            limitContacts = 8;
            string props = GetLicenseKey();
            // The comparison ignores case. The default "-" can never equal a 9-character computed
            // key.
            if (string.Compare(props, licenseKey, true) == 0)
            {
                bool_retval = true;
            }
            return bool_retval;
        }
        /// <summary>
        /// Hashes the text's Encoding.Default bytes with MD5 and renders each byte as two lowercase
        /// hex digits.
        /// </summary>
        private string CreateHash(string text)
        {
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] psw_array = md5.ComputeHash(Encoding.Default.GetBytes(text));
            StringBuilder psw_hash = new StringBuilder();
            for (int i = 0; i < psw_array.Length; i++)
            {
                psw_hash.Append(psw_array[i].ToString("x2"));
            }
            return psw_hash.ToString();
        }
        /// <summary>
        /// Each pair of hex digits is summed and incremented, giving 1..31. The quotient by 15 is
        /// added to tenth, and the remainder (0..14) is written as one uppercase hex digit, never
        /// 'F'. For example, "f9" gives 15 + 9 + 1 = 25, so tenth grows by 1 and the output is "A".
        /// Empty or odd-length input returns "" and leaves tenth unchanged.
        /// </summary>
        private string CompressHash(string hash, ref int tenth)
        {
            string retval = "";
            string h = hash;
            if (h.Length > 0 && (h.Length % 2 == 0))
            {
                for (int i = 0; i < h.Length; i += 2)
                {
                    int number = 0;
                    number = int.Parse(h[i].ToString(), NumberStyles.HexNumber) + int.Parse(h[i + 1].ToString(), NumberStyles.HexNumber);
                    number++;
                    tenth += (number / 15);
                    number %= 15;
                    retval += number.ToString("X");
                }
            }
            return retval;
        }
        /// <summary>
        /// Each hex digit is split into a carry (its value / 10, so 0 or 1) added to tenth and a
        /// decimal digit (its value % 10). For example, 'E' (14) adds 1 to tenth and emits "4". The
        /// output length equals the input length.
        /// </summary>
        private string DigitizeHash(string hash, ref int tenth)
        {
            string retval = "";
            string h = hash;
            if (h.Length > 0 && (h.Length % 2 == 0))
            {
                for (int i = 0; i < h.Length; i++)
                {
                    int number = 0;
                    number = int.Parse(h[i].ToString(), NumberStyles.HexNumber);
                    tenth += (number / 10);
                    number %= 10;
                    retval += number.ToString();
                }
            }
            return retval;
        }
        private string InjectPrefix(string hash, ref int tenth)
        {
            // tenth mod 25 plus 65 yields 'A'..'Y'. The caller's tenth is overwritten with that
            // character code.
            tenth %= 25;
            tenth += 65;
            char tc = (char)tenth;
            string prefix = tc.ToString();
            hash = hash.Insert(0, prefix);
            return hash;
        }
    }
}
